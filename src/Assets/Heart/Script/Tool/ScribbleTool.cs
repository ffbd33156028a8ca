/*
 * Paints onto one RenderTexturePainter in one of two modes. In MouseMove mode, clicking the tool
 * toggles it as the shared BaseTool.currentTool and shows a hand image. Update then reads the
 * mouse each frame, waits for more than 10 pixels of movement, and moves the hand and paints under
 * it. In DragPen mode, the UGUIDrag callbacks paint at the dragged transform instead. Both modes
 * feed the same points to an optional completion checker and fire OnCheckComplete once.
 * ResetStatus clears that flag and, unless keepStatus is set, fades out and disposes the canvas.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System;


public class ScribbleTool : BaseTool
{
	public enum ScribbleMode
	{
		MouseMove,
		DragPen
	}

	[Space]
	[Header("Scribble Tool")]
	public ScribbleMode scribbleMode = ScribbleMode.MouseMove;
	public RenderTexturePainter painterCanvas;
	public Image hand;
	public Texture2D penTex;
	public Texture2D sourceTex;
	public string sourceTexPath;
	[Header("Complete Checker")]
	public PaintCompleteChecker check;
	public UnityEngine.Events.UnityEvent OnCheckComplete;
	public UnityEngine.Events.UnityEvent OnCheckProgress;

	public float penScale = 1f;
	public float completeRate = 0.9f;
	bool m_SendComplete;
	/// <summary>
	/// Hand's local position, captured at Start in MouseMove mode; the hand goes back here each
	/// time the tool is selected.
	/// </summary>
	Vector3 m_cacheHandPos;
	Coroutine m_fadeOutCoroutine;

	#region các biến để s and control multitouch 
	/// <summary>
	/// Set once the held pointer is more than 10 pixels from m_mousePressPos. It gates painting and
	/// the looping drag sound, and is cleared on release.
	/// </summary>
	bool m_isMouseMoved;
	Vector3 m_mousePressPos;
	#endregion
	protected override void Start ()
	{
		base.Start ();
		if (scribbleMode == ScribbleMode.MouseMove) {
			m_cacheHandPos = hand.transform.localPosition;
		}
	}

	protected override void OnClickTool ()
	{
		base.OnClickTool ();
		if (scribbleMode == ScribbleMode.DragPen) {
			return;
		}

		// Any active scribble tool, this one included, has its animation reset before the toggle
		// below.
		if (BaseTool.currentTool != null && BaseTool.currentTool is ScribbleTool) {
			BaseTool.currentTool.ResetAnim ();
		}

		// Selecting a different tool takes over currentTool. Clicking the current tool again
		// deselects it and fades its hand out.
		if (this != BaseTool.currentTool) {
			PlayRotateAnim ();
			BaseTool.currentTool = this;
			// A directly assigned sourceTex wins over sourceTexPath, and sourceTexPath must
			// already be a key in BasePageManager.loadedTexture2D.
			if (sourceTex) {
				painterCanvas.sourceTexture = sourceTex;
			} else if (!string.IsNullOrEmpty (sourceTexPath)) {
				painterCanvas.sourceTexture = BasePageManager.loadedTexture2D [sourceTexPath];
			}
			// Brush settings are set before Init so the first initialisation uses them. They are
			// set again after it so a canvas that is already initialised picks up this tool's pen
			// and scale.
			if (!painterCanvas.isInited) {
				painterCanvas.brushScale = penScale;
				painterCanvas.penTex = penTex != null ? penTex : painterCanvas.penTex;
				painterCanvas.Init ();
			}
			painterCanvas.brushScale = penScale;
			painterCanvas.penTex = penTex != null ? penTex : painterCanvas.penTex;
			painterCanvas.isErase = false;
			hand.gameObject.SetActive (true);
			// The hand is moved last among its siblings so it draws on top. Update paints only
			// while the hand is last, so another hand raised above it stops this tool painting.
			hand.transform.SetAsLastSibling ();
			hand.DOKill (false);
			hand.transform.localPosition = m_cacheHandPos;
			// The hand starts fully transparent and fades in over 0.5 s.
			hand.color = new Color (1, 1, 1, 0);
			hand.DOFade (1, 0.5f);
		} else {
			BaseTool.currentTool = null;
			if (hand) {
				hand.DOKill (false);
				hand.DOFade (0, 0.5f).OnComplete (() => {
					hand.gameObject.SetActive (false);
				});
			}
		}
	}

	/// <summary>
	/// Deselects whichever ScribbleTool is current. It resets that tool's animation only in
	/// MouseMove mode and fades its hand out. It does nothing if the current tool is not a
	/// ScribbleTool.
	/// </summary>
	public static void DisableCurrentScribbleTool ()
	{
		if (currentTool != null && currentTool is ScribbleTool) {
			ScribbleTool scribbleTool = currentTool as ScribbleTool;
			if (scribbleTool.scribbleMode == ScribbleMode.MouseMove) {
				scribbleTool.ResetAnim ();
			}
			if (scribbleTool.hand) {
				scribbleTool.hand.DOKill (false);
				scribbleTool.hand.DOFade (0, 0.5f).OnComplete (() => {
					scribbleTool.hand.gameObject.SetActive (false);
				});
			}
			currentTool = null;
		}
	}

	protected IEnumerator FadeOutPaintCanvas ()
	{
		if (painterCanvas.isInited) {
			// i runs 0, 2, …, 98: fifty frames in which alpha goes from 1 down to 0.02, after
			// which the canvas is disposed.
			for (int i = 0; i < 100; i += 2) {
				painterCanvas.canvasAlpha = 1 - i * 0.01f;
				yield return new WaitForEndOfFrame ();
			}
			painterCanvas.Dispose ();
		}
	}

	public override void ResetStatus ()
	{
		if (!keepStatus) {
			// A running fade is stopped first, so only one fade coroutine works on the canvas at a
			// time.
			if (m_fadeOutCoroutine != null) {
				StopCoroutine (m_fadeOutCoroutine);
			}
			m_fadeOutCoroutine = StartCoroutine (FadeOutPaintCanvas ());
			m_SendComplete = false;
		}
		DisableCurrentScribbleTool ();
	}

	public override void InitStatus ()
	{
	}

	protected override void OnDragToolBegin(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnDragToolBegin(drag, eventData);
		if (scribbleMode == ScribbleMode.DragPen)
		{
			// DragPen mode takes currentTool on drag start instead of on click, because
			// OnClickTool returns early in this mode.
			BaseTool.currentTool = this;
			if (sourceTex)
			{
				painterCanvas.sourceTexture = sourceTex;
			}
			else if (!string.IsNullOrEmpty(sourceTexPath))
			{
				painterCanvas.sourceTexture = BasePageManager.loadedTexture2D[sourceTexPath];
			}
			if (!painterCanvas.isInited)
			{
				painterCanvas.brushScale = penScale;
				painterCanvas.penTex = penTex != null ? penTex : painterCanvas.penTex;
				painterCanvas.Init();
			}
			painterCanvas.brushScale = penScale;
			if (penTex)
				painterCanvas.penTex = penTex;
			painterCanvas.isErase = false;
		}
	}

	protected override void OnDragTool(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnDragTool(drag, eventData);

		if(scribbleMode == ScribbleMode.DragPen && m_drag)
		{
			Transform target = m_drag.triggerPos != null ? m_drag.triggerPos : m_drag.dragTarget;
			Vector3 pos = Camera.main.WorldToScreenPoint(target.position);
			painterCanvas.Drawing(pos);
			if (check)
			{
				check.Drawing(pos);
				OnCheckProgress.Invoke();
				if (!m_SendComplete)
				{
					if (check.Progress > completeRate)
					{
						m_SendComplete = true;
						OnCheckComplete.Invoke();
					}
				}
			}
		}
	}

	protected override void OnDragToolEnd(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnDragToolEnd(drag, eventData);
		if (scribbleMode == ScribbleMode.DragPen)
		{
			painterCanvas.EndDraw();
			m_OnToolEnd.Invoke();
			if (check)
			{
				check.EndDraw();
			}
		}
	}

	void Update ()
	{
		if (scribbleMode == ScribbleMode.DragPen) {
			return;
		}

		if (currentTool == this) {
			// The press position is recorded only when no moved stroke is in progress, so the
			// stroke keeps its first origin.
			if (Input.GetMouseButtonDown (0)) {
				if (!m_isMouseMoved) {
					m_mousePressPos = Input.mousePosition;
				}
				m_OnToolStart.Invoke ();
				if (startDragSound) {
					AudioManager.Instance.PlaySoundEffect (startDragSound);
				} else if (!string.IsNullOrEmpty (startDragSoundPath)) {
					AudioManager.Instance.PlaySoundEffect (startDragSoundPath);
				}
			} 

			if (Input.GetMouseButton (0)) {
				// Example: a press at (100,100) held at (106,108) is exactly 10 pixels away, which
				// is not over the limit, so painting waits for a frame that moves further.
				if (!m_isMouseMoved && Vector3.Distance (Input.mousePosition, m_mousePressPos) > 10) {
					m_isMouseMoved = true;
					if (dragingToolSound) {
						m_dragingToolSoundId = AudioManager.Instance.PlayMusic (dragingToolSound);
					} else if (!string.IsNullOrEmpty (dragingToolSoundPath)) {
						m_dragingToolSoundId = AudioManager.Instance.PlayMusic (dragingToolSoundPath);
					}
				}

				
				if (m_isMouseMoved) {
					Vector2 localPos;
					// With a hand, the mouse is mapped into the hand's parent rect and the point
					// painted is the hand's own screen position. Without a hand, or if the mapping
					// fails, the raw mouse position is painted.
					if (hand && RectTransformUtility.ScreenPointToLocalPointInRectangle (hand.transform.parent as RectTransform, Input.mousePosition, Camera.main, out localPos)) {
						if (hand.transform.GetSiblingIndex () == hand.transform.parent.childCount - 1) {
							hand.rectTransform.anchoredPosition = localPos;
							Vector3 pos = Camera.main.WorldToScreenPoint (hand.transform.position);
							painterCanvas.Drawing (pos);
							if (check) {
								check.Drawing (pos);
								OnCheckProgress.Invoke ();
								if (!m_SendComplete) {
									if (check.Progress > completeRate) {
										m_SendComplete = true;
										OnCheckComplete.Invoke ();
									}
								}
							}
						}
					} else {
						painterCanvas.Drawing (Input.mousePosition);
						if (check) {
							check.Drawing (Input.mousePosition);
							OnCheckProgress.Invoke ();
							if (!m_SendComplete) {
								if (check.Progress > completeRate) {
									m_SendComplete = true;
									OnCheckComplete.Invoke ();
								}
							}
						}
					}
				}
			} 

			// Release ends only a stroke that actually moved. A click with 10 pixels of travel or
			// less plays no end sound and does not call EndDraw.
			if (Input.GetMouseButtonUp (0) && m_isMouseMoved) {
				if (endDragSound) {
					AudioManager.Instance.PlaySoundEffect (endDragSound);
				} else if (!string.IsNullOrEmpty (endDragSoundPath)) {
					AudioManager.Instance.PlaySoundEffect (endDragSoundPath);
				}
				if (!string.IsNullOrEmpty (m_dragingToolSoundId)) {
					AudioManager.Instance.StopMusicByGUID (m_dragingToolSoundId);
					m_dragingToolSoundId = null;
				}
				m_isMouseMoved = false;
				painterCanvas.EndDraw ();
				if (check) {
					check.EndDraw ();
				}
				m_OnToolEnd.Invoke ();
			}
		}
	}

	/// <summary>
	/// Same selection toggle as OnClickTool but without the rotate animation, so it can be
	/// triggered from events.
	/// </summary>
	public void EnableMouseMove ()
	{
		base.OnClickTool ();
		if (scribbleMode == ScribbleMode.DragPen) {
			return;
		}

		if (BaseTool.currentTool != null && BaseTool.currentTool is ScribbleTool) {
			BaseTool.currentTool.ResetAnim ();
		}

		if (this != BaseTool.currentTool) {
			BaseTool.currentTool = this;
			if (sourceTex) {
				painterCanvas.sourceTexture = sourceTex;
			} else if (!string.IsNullOrEmpty (sourceTexPath)) {
				painterCanvas.sourceTexture = BasePageManager.loadedTexture2D [sourceTexPath];
			}
			if (!painterCanvas.isInited) {
				painterCanvas.brushScale = penScale;
				painterCanvas.penTex = penTex != null ? penTex : painterCanvas.penTex;
				painterCanvas.Init ();
			}
			painterCanvas.brushScale = penScale;
			painterCanvas.penTex = penTex != null ? penTex : painterCanvas.penTex;
			painterCanvas.isErase = false;
			hand.gameObject.SetActive (true);
			hand.transform.SetAsLastSibling ();
			hand.DOKill (false);
			hand.transform.localPosition = m_cacheHandPos;
			hand.color = new Color (1, 1, 1, 0);
			hand.DOFade (1, 0.5f);
		} else {
			BaseTool.currentTool = null;
			if (hand) {
				hand.DOKill (false);
				hand.DOFade (0, 0.5f).OnComplete (() => {
					hand.gameObject.SetActive (false);
				});
			}
		}
	}
}
