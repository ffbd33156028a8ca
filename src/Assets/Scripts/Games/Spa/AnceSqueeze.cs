/*
 * Detects a single-pointer drag: a press stores the start position, and while held, moving farther
 * than minDistance sets finish, plays a voice clip and raises OnSqueezeFinish. Frames with two or
 * more touches are ignored.
 */
using System;
using UnityEngine;

public class AnceSqueeze : MonoBehaviour
{
	public bool finish;

	public float minDistance = 10f;

	private float preX;

	private float preY;

	private Vector3 prePos;

	private bool m_isDown;

	private bool playSound;

	public event Action OnSqueezeFinish;

	private void Update()
	{
		if (Input.touchCount < 2)
		{
			if (Input.GetMouseButtonDown(0))
			{
				OnTouchDown();
			}
			if (Input.GetMouseButton(0))
			{
				OnTouchMove();
			}
			if (Input.GetMouseButtonUp(0))
			{
				OnTouchUp();
			}
		}
	}

	private void OnTouchDown()
	{
		m_isDown = true;
		prePos = Input.mousePosition;
	}

	private void OnTouchMove()
	{
		// Distance is measured from the press point, not the last frame, and finish blocks repeat
		// firing until Reset; playSound is never cleared, so the clip plays once per component.
		if (m_isDown && Vector3.Distance(prePos, Input.mousePosition) > minDistance && !finish)
		{
			finish = true;
			if (!playSound)
			{
				AudioManager.Instance.PlaySoundEffect("vo/belle/16 - Ouch!", 1f, 0f);
				playSound = true;
			}
			if (this.OnSqueezeFinish != null)
			{
				this.OnSqueezeFinish();
			}
		}
	}

	private void OnTouchUp()
	{
		m_isDown = false;
	}

	public void Reset()
	{
		finish = false;
	}

	public void SetFinishDelegete(Action callback)
	{
		// Assignment replaces any earlier handlers rather than adding to them.
		this.OnSqueezeFinish = null;
		this.OnSqueezeFinish = callback;
	}
}
