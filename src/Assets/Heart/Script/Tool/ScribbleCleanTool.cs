/*
 * Erases painted strokes by dragging. On drag start it switches every initialised painter canvas
 * into erase mode with this tool's pen and scale. Each drag update turns the dragged transform
 * into a screen point and feeds it to the canvases and to the optional completion checker. The
 * completion event fires once until ResetStatus clears the flag. Starting a drag also turns off
 * any active scribble tool.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;


public class ScribbleCleanTool : BaseTool
{
	[Header("Scribble Clean Tool")]
	public ParticleSystem draggingParticle;
	public RenderTexturePainter[] painterCanvas;
	public Texture2D penTex;
	[Header("Complete Checker")]
	public PaintCompleteChecker check;
	public UnityEngine.Events.UnityEvent OnCheckComplete;
	bool m_SendComplete;
	public UnityEngine.Events.UnityEvent OnCheckProgress;

	public float penScale = 1f;
	public float completeRate = 0.9f;

	protected override void OnDragToolBegin (UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnDragToolBegin (drag, eventData);
		if (draggingParticle) {
			draggingParticle.Play ();
		}
		foreach (var item in painterCanvas) {
			if (item != null && item.isInited) {
				item.penTex = penTex != null ? penTex : item.penTex;
				item.brushScale = penScale;
				item.isErase = true;
			}
		}

		ScribbleTool.DisableCurrentScribbleTool ();
		m_OnToolStart.Invoke ();
	}

	protected override void OnDragTool (UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnDragTool (drag, eventData);
		// triggerPos, when set, replaces the drag target as the brush point.
		Transform target = m_drag.triggerPos != null ? m_drag.triggerPos : m_drag.dragTarget;
		Vector3 pos = Camera.main.WorldToScreenPoint (target.position);
		foreach (var item in painterCanvas) {
			if (item != null && item.isInited) {
				item.Drawing (pos);
			}
		}
		if (check) {
			check.Drawing (pos);
			OnCheckProgress.Invoke ();
			if (!m_SendComplete) {
				// The comparison is strict: with completeRate 0.9, completion fires on the first
				// update after progress goes above 0.9, and m_SendComplete blocks repeats.
				if (check.Progress > completeRate) {
					m_SendComplete = true;
					OnCheckComplete.Invoke ();
				}
			}
		}

	}

	protected override void OnDragToolEnd (UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnDragToolEnd (drag, eventData);
		foreach (var item in painterCanvas) {
			if (item != null && item.isInited) {
				item.EndDraw ();
				// Canvases go back to draw mode after each stroke, so the shared canvas is not
				// left erasing for a scribble tool.
				item.isErase = false;
			}
		}

		m_OnToolEnd.Invoke ();
		if (check) {
			check.EndDraw ();

		}
	}

	protected override void OnDragToolTweenOver (UGUIDrag drag)
	{
		base.OnDragToolTweenOver (drag);
		if (draggingParticle) {
			draggingParticle.Stop ();
		}
	}

	public override void ResetStatus ()
	{
		m_SendComplete = false;
	}

	public override void InitStatus ()
	{
		
	}

	void OnDisable ()
	{
		// Disabling the tool mid-drag runs the same end-of-stroke path with no event data.
		OnDragToolEnd (m_drag, null);
	}
}
