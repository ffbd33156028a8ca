using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// The ticks on the tools whose step is done: one a tool, counted for the level's end.
public class TickController
{
	private static TickController m_instance;

	private HashSet<Transform> m_ticked = new HashSet<Transform>();
	private int m_round;

	public static TickController Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new TickController();
			}
			return m_instance;
		}
	}

	public int count { get { return m_ticked.Count; } }

	// a new count begins (a new level, or the next view of one)
	public int round { get { return m_round; } }

	public void AddTo(Transform tool)
	{
		if (!m_ticked.Add(tool))
		{
			return;
		}
		Transform tick = tool.Find("FinishTick");
		if (tick == null)
		{
			GameObject go = new GameObject("FinishTick");
			Image image = go.AddComponent<Image>();
			image.sprite = Resources.Load<Sprite>("UI/tick");
			image.raycastTarget = false;
			image.SetNativeSize();
			tick = go.transform;
			tick.SetParent(tool, false);
			tick.localPosition = new Vector3(40, -40, 0);
		}
		tick.gameObject.SetActive(true);
		tick.localScale = Vector3.zero;
		tick.DOScale(1, 0.3f).SetEase(Ease.OutBack);
		GameAudio.Instance.PlayToolTick();
	}

	public void ResetCount()
	{
		m_ticked.Clear();
		m_round++;
	}
}
