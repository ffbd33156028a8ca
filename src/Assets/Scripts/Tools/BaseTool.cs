/*
 * A UI tool icon that can be tapped, dragged out through a UGUIDrag on the same object, or locked
 * behind a rewarded ad or an in-app purchase. Start caches the icon's pose and sprite, subscribes
 * to the UGUIDrag callbacks and applies the saved lock state. The drag callbacks then run in
 * order: begin swaps the sprite, shows tips and starts sounds; end hides tips and stops the
 * looping sound; the return tween's end restores the sprite. Raw pointer events go to an ancestor
 * PageView so a sideways swipe still scrolls the page. The m_isDragTool flag, shared by these
 * paths, makes the icon ignore raycasts while a drag is in progress.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class BaseTool : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IDragHandler, IEndDragHandler, IBeginDragHandler, ICanvasRaycastFilter
{
	public static BaseTool currentTool;
	public bool keepStatus;
	/// <summary>
	/// Filled in Start as "tool_" plus the GameObject name when left empty.
	/// </summary>
	public string id;
	/// <summary>
	/// Tools under the same parent with the same non-empty groupId share one lock: SetLocked on one
	/// member disables dragging on all of them, and the lock image goes on the shared parent.
	/// </summary>
	public string groupId;

	/// <summary>
	/// With None, Start never asks UnlockManager and the tool is never locked at startup.
	/// </summary>
	public LockType lockType;
	[Header("Unlock Settting")]
	public IapPopup.IapShopType iapShopType = IapPopup.IapShopType.Full_Level;
	public Sprite iapUnlockSprite;
	public Sprite adUnlockSprite;
	public Material unlockMat;
	/// <summary>
	/// Multiplies both the lock image's offset and its scale; for example lockImgPos (10, 20) with
	/// scale 2 gives localPosition (20, 40) and localScale 2.
	/// </summary>
	public float lockImgScale = 1;
	public Vector2 lockImgPos;

	[Header("Images")]
	public Image tool_default_Image;
	public Image tool_bottom_img;
	/// <summary>
	/// Shown while the tool is dragged. OnDragToolTweenOver puts back the sprite cached in Start.
	/// </summary>
	public Sprite tool_used_sprite;
	[Header("Anim")]
	public bool enableClickAnim = false;

	public float jumpHeight = 25;
	public float rotateAngle = 15;

	[Header("Edge Flip")]
	public bool canEdgeFlip = false;
	/// <summary>
	/// Distance in screen pixels from the left and right screen edges, used by FlipTool.
	/// </summary>
	public float edgeDistance = 20;

	public AudioClip clickToolSound;
	public AudioClip startDragSound;
	public AudioClip startDragVoice;
	public AudioClip dragingToolSound;
	public AudioClip endDragSound;

	/// <summary>
	/// Each path is used only when the matching AudioClip field above is empty.
	/// </summary>
	public string clickToolSoundPath;
	public string startDragSoundPath;
	public string startDragVoicePath;
	public string dragingToolSoundPath;
	public string endDragSoundPath;

	[Header("Tips")]
	public GameObject dragDestroyTip;
	public GameObject dragHideTip;

	public GameObject draggingTip;
	public Transform[] draggingTips;
	public Transform currentTip; //当前正在引导的物体

	[Header("Call Functions")]
	[SerializeField]
	protected UnityEvent m_OnToolPreStart = new UnityEvent();
	[SerializeField]
	protected UnityEvent m_OnToolStart = new UnityEvent();
	public UnityEvent onToolPreStart
	{
		get
		{
			return this.m_OnToolPreStart;
		}
	}
	public UnityEvent onToolStart
	{
		get
		{
			return this.m_OnToolStart;
		}
	}

	[SerializeField]
	protected UnityEvent m_OnToolEnd = new UnityEvent();
	public UnityEvent onToolEnd
	{
		get
		{
			return this.m_OnToolEnd;
		}
	}

	[SerializeField]
	protected UnityEvent m_OnToolClick = new UnityEvent();
	public UnityEvent onToolClick
	{
		get
		{
			return this.m_OnToolClick;
		}
	}

	[SerializeField]
	protected UnityEvent m_OnToolTouchDown = new UnityEvent();
	public UnityEvent onToolTouchDown
	{
		get
		{
			return this.m_OnToolTouchDown;
		}
	}

	/// <summary>
	/// Cached in Start so the used sprite can be swapped back after a drag.
	/// </summary>
	protected Sprite m_tool_default_sprite;

	protected UGUIDrag m_drag;
	public UGUIDrag drager
	{
		get
		{
			return this.m_drag;
		}
	}

	protected PageView m_pageView;
	/// <summary>
	/// These three are cached in Start only when tool_default_Image is set; the jump, rotate and
	/// reset animations tween back to them.
	/// </summary>
	protected Vector3 m_cacheToolScale;
	protected Vector3 m_cacheDefaultPos;
	protected Vector3 m_cacheDefaultRotate;

	/// <summary>
	/// The handle returned by AudioManager.PlayMusic for the looping drag sound; StopSounds needs
	/// it and clears it.
	/// </summary>
	protected string m_dragingToolSoundId; //拖拽时的音效Id

	protected Image m_lockImg;
	public Image lockImg
	{
		get { return m_lockImg; }
		set { m_lockImg = value; }
	}

	BaseTool m_groupTool;
	public BaseTool groupTool
	{
		set { m_groupTool = value; }
	}

	//cache
	protected bool m_isDragTool = false;

	[Header("Sound AudioClip")]
	public bool m_defaultSoundConfig = true;

	//recode play voice times
	int m_VoiceTime = 0;
	/// <summary>
	/// The cache is taken before any drag can start, because the drag callbacks and ResetAnim read
	/// these values.
	/// </summary>
	protected virtual void Start()
	{
		if (string.IsNullOrEmpty(id))
		{
			id = "tool_" + gameObject.name;
		}

		if(tool_default_Image)
		{
			m_cacheDefaultPos = tool_default_Image.rectTransform.anchoredPosition;
			m_cacheToolScale = tool_default_Image.transform.localScale;
			m_cacheDefaultRotate = tool_default_Image.transform.localEulerAngles;
			m_tool_default_sprite = tool_default_Image.sprite;
        }

        m_pageView = GetComponentInParent<PageView>();
        m_drag = GetComponent<UGUIDrag>();
        if (m_drag)
        {
			if (m_pageView)
				m_drag.DragValidCheckEvent += DragValidCheck; //in a page view only a swipe up pulls the tool out
			m_drag.OnBeginDragAction += OnDragToolBegin;
			m_drag.OnEndDragAction += OnDragToolEnd;
			m_drag.OnDragAction += OnDragTool;
			m_drag.OnTweenOverAction += OnDragToolTweenOver;
			m_drag.OnTweenStartAction += OnDragToolTweenStart;
        }

		//init tools locked status
		if (lockType != LockType.None && !UnlockManager.instance.GetToolUnlockStatus(this))
		{
			SetLocked();
        }

		ToolBaseTipHelper thlper = GetComponent<ToolBaseTipHelper>();
		if(thlper)
        {
			thlper.Init();
        }
    }

	/// <summary>
	/// In a group, only the member that called SetLocked holds m_lockImg. A member without one
	/// therefore checks its same-group siblings for an ad lock.
	/// </summary>
	public bool IsAdsUnlockType()
	{
		if(m_lockImg)
        {
			if (adUnlockSprite != null)
				return true;
		}
		else if(!string.IsNullOrEmpty(groupId))
        {
			BaseTool[] tools = transform.parent.GetComponentsInChildren<BaseTool>();
			foreach (BaseTool tool in tools)
			{
				if (tool != this && tool.groupId == groupId && tool.lockImg != null && tool.adUnlockSprite != null)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// In the editor the tool unlocks at once. On a device it unlocks only if the ad callback
	/// reports success.
	/// </summary>
	void ShowVideoAlert()
	{
		if (Application.isEditor)
		{
			OnUnlock();
			return;
        }

		PluginManager.Instance.ShowInterstitialRewardAd(suc =>
		{
			if (suc)
			{
				OnUnlock();
			}
		});
	}

	/// <summary>
	/// Creates the popup under the object tagged "Canvas" and tells it which shop type to open.
	/// </summary>
	void ShowIapPopup()
	{
		//show iap popup
		Transform popup = GameObject.Instantiate(Resources.Load<Transform>("IapPopup"));
		popup.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform);
		popup.localScale = Vector3.one;
		popup.localPosition = Vector3.zero;
		popup.GetComponent<IapPopup>().shopType = iapShopType;
	}

	/// <summary>
	/// Saves and applies the unlock, plays a sound, spawns a particle that is destroyed after 3 s,
	/// and pulses the scale.
	/// </summary>
	void OnUnlock()
	{
		Unlock();

		AudioManager.Instance.PlaySoundEffect("UI/KeyUnlock");

		//particle
		Transform particleT = GameObject.Instantiate(Resources.Load<Transform>("IconParticle"));
		particleT.transform.SetParent(transform);
		particleT.transform.localScale = Vector3.one;
		particleT.transform.localPosition = Vector3.zero;
		GameObject.Destroy(particleT.gameObject, 3f);

		Sequence sequence = DOTween.Sequence();
		// Both target scales are read when the sequence is built. From scale 1, the icon grows to
		// 1.2 over 0.2 s and then returns to 1.
		sequence.Append(transform.DOScale(transform.localScale.x + 0.2f, 0.2f));
		sequence.Append(transform.DOScale(transform.localScale.x, 0.2f));
		sequence.Play();
	}

	public void Unlock()
	{
		UnlockManager.instance.SaveToolUnlock(this);
		SetUnlocked();
	}

	/// <summary>
	/// The lock image is destroyed only when adUnlockSprite is set, matching the condition under
	/// which SetLocked creates it. Dragging is then re-enabled on this tool and on every same-group
	/// sibling.
	/// </summary>
	public void SetUnlocked()
	{
		if (adUnlockSprite != null && m_lockImg)
		{
			Destroy(m_lockImg.gameObject);
			m_lockImg = null;
		}

		if (m_drag)
		{
			m_drag.enabled = true;
		}

		if (!string.IsNullOrEmpty(groupId))
		{
			BaseTool[] tools = transform.parent.GetComponentsInChildren<BaseTool>();
			foreach (BaseTool tool in tools)
			{
				if (tool != this && tool.groupId == groupId)
				{
					UGUIDrag toolDrag = tool.GetComponent<UGUIDrag>();
					if (toolDrag)
					{
						toolDrag.enabled = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// The lock image is created only once (guarded by !m_lockImg). Its sprite is chosen by
	/// lockType, and it never takes raycasts, so taps still reach the tool's own OnPointerClick.
	/// </summary>
	public void SetLocked()
	{
		if (adUnlockSprite != null && !m_lockImg)
		{
			GameObject lockTool = new GameObject("lockImg");
			m_lockImg = lockTool.AddComponent<Image>();
			m_lockImg.raycastTarget = false;
			m_lockImg.sprite = lockType == LockType.Iap ? iapUnlockSprite : adUnlockSprite;
			if (string.IsNullOrEmpty(groupId))
			{
				m_lockImg.rectTransform.SetParent(transform);
			}
			else
			{
				// Grouped tools parent the lock to the shared parent, so one icon covers the whole
				// group.
				m_lockImg.rectTransform.SetParent(transform.parent);
			}
			m_lockImg.transform.localPosition = lockImgPos * lockImgScale;
			m_lockImg.transform.localScale = Vector3.one * lockImgScale;
			m_lockImg.SetNativeSize();
		}

		if (!string.IsNullOrEmpty(groupId))
		{
			BaseTool[] tools = transform.parent.GetComponentsInChildren<BaseTool>();
			foreach (BaseTool tool in tools)
			{
				if (tool != this && tool.groupId == groupId)
				{
					UGUIDrag toolDrag = tool.GetComponent<UGUIDrag>();
					if (toolDrag)
					{
						toolDrag.enabled = false;
					}

					// Each sibling records this tool as the one holding the group's lock.
					tool.groupTool = this;
				}
			}
		}

		if (m_drag)
		{
			m_drag.enabled = false;
		}
	}

	/// <summary>
	/// Accepts a pull-out only when the pointer is moving upward and the overall press-to-current
	/// direction lies within 60° of straight up. For example, press (0,0) to (0,10) gives
	/// atan2(-10, 0) = -90°, so the angle is 90 and the drag is valid. Press (0,0) to (10,0) gives
	/// an angle of -180, which is rejected and leaves the swipe to the page view.
	/// </summary>
	protected virtual bool DragValidCheck(PointerEventData eventData)
	{
		float angle = -Mathf.Atan2(eventData.pressPosition.y - eventData.position.y, eventData.pressPosition.x - eventData.position.x) * 180f / Mathf.PI;
		if (eventData.delta.y > 0 && angle > 30 && angle < 150 )
		{
			return true;
		}

		return false;
	}

	public virtual void ResetStatus()
	{

	}

	public virtual void InitStatus()
	{

	}

	/// <summary>
	/// Order matters: the pre-start event fires before any tip, sprite or sound change, and the
	/// start event fires after them.
	/// </summary>
	protected virtual void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
	{
		m_OnToolPreStart.Invoke();

		//hide drag destroy tip
		if (dragDestroyTip)
			GameObject.Destroy(dragDestroyTip);

		if (draggingTip)
			draggingTip.SetActive(true);

		if (dragHideTip)
			dragHideTip.SetActive(false);

		// With showOneTipOnce, one random arrow whose ArrowController is not finished is shown and
		// stored in currentTip. Otherwise every tip is shown and the finished arrows are hidden
		// again.
		if(draggingTips != null)
        {
			currentTip = null;
			List<Transform> tipList = new List<Transform>();
            foreach(Transform t in draggingTips)
            {
				if(showOneTipOnce)
                {
					if (t)
					{
						ArrowController arrow = t.GetComponent<ArrowController>();
						if (arrow && !arrow.finish)
							tipList.Add(t);
					}
                }
				else
                {
					if (t)
					{
						t.gameObject.SetActive(true);

						ArrowController arrow = t.GetComponent<ArrowController>();
						if (arrow && arrow.finish)
							t.gameObject.SetActive(false);
					}
				}
			}

			if(showOneTipOnce && tipList.Count > 0)
            {
				// The integer Random.Range excludes its upper bound, so the index is always within
				// tipList.
				int index = Random.Range(0,tipList.Count);
				Transform showTipTrans = tipList[index];
				if (showTipTrans)
					showTipTrans.gameObject.SetActive(true);

				currentTip = showTipTrans;
            }

			tipList.Clear();
        }

		if (tool_used_sprite)
		{
			tool_default_Image.sprite = tool_used_sprite;
			tool_default_Image.SetNativeSize();
		}

		if(tool_bottom_img)
        {
			// Stops any fade-in left over from the previous drag's tween-over before fading out.
			tool_bottom_img.DOKill();
			tool_bottom_img.DOFade(0, 0.5f);

		}

		m_isDragTool = true;

		// Priority is the clip, then the path, then the default pickup sound.
		if (startDragSound)
		{
			AudioManager.Instance.PlaySoundEffect(startDragSound);
		}
		else if (!string.IsNullOrEmpty(startDragSoundPath))
		{
			AudioManager.Instance.PlaySoundEffect(startDragSoundPath);
		}
		else
		{
			if(m_defaultSoundConfig) GameAudio.Instance.PlayToolPickup();
		}

		if (dragingToolSound)
		{
			// The sound loops until StopSounds uses the stored handle.
			m_dragingToolSoundId = AudioManager.Instance.PlayMusic(dragingToolSound, 1.0f, true);
		}
		else if (!string.IsNullOrEmpty(dragingToolSoundPath))
		{
			m_dragingToolSoundId = AudioManager.Instance.PlayMusic(dragingToolSoundPath, 1.0f, true);
		}

		if (startDragVoice)
		{
			AudioManager.Instance.PlayMusic(startDragVoice);
		}
		else if (!string.IsNullOrEmpty(startDragVoicePath))
		{
			AudioManager.Instance.PlayMusic(startDragVoicePath);
		}
		else if(m_defaultSoundConfig) 
			GameAudio.Instance.PlayToolDrop();

		m_VoiceTime += 1;
		// The voice therefore plays on the first two drags only. From the third drag on, the
		// default drop sound plays instead when m_defaultSoundConfig is true.
		if (m_VoiceTime >= 2) { startDragVoice = null; startDragVoicePath = null; }
		m_OnToolStart.Invoke();
		//tips自动消失
		if (hideDragginTipsTime > 0)
		{
			// Cancelling first restarts the timer, so repeated drags each get the full
			// hideDragginTipsTime.
			CancelInvoke("HideTips");
			Invoke("HideTips", hideDragginTipsTime);
		}
	}
	
	/// <summary>
	/// Invoked by name from OnDragToolBegin; the name string must match this method.
	/// </summary>
	void HideTips()
    {
		if (draggingTip)
			draggingTip.SetActive(false);

		if (draggingTips != null)
		{
			foreach (Transform t in draggingTips)
			{
				if (t)
					t.gameObject.SetActive(false);
			}
		}
	}

	public float hideDragginTipsTime = 3f; //拖拽工具后提示自动消失的时间
	public bool showOneTipOnce = true; //只显示一个箭头

	protected virtual void OnDragTool(UGUIDrag drag, PointerEventData eventData)
	{
		FlipTool();
	}

	/// <summary>
	/// Mirrors the icon while the pointer is within edgeDistance of the left edge and restores it
	/// near the right edge; between them the last state is kept. For example, with 20 px on a 1080
	/// px screen, x &lt; 20 flips and x &gt; 1060 restores. It reads Input.mousePosition, not the
	/// event position.
	/// </summary>
	protected virtual void FlipTool()
	{
		if(canEdgeFlip)
		{			
			if (Input.mousePosition.x < edgeDistance)
			{
				tool_default_Image.transform.localScale = new Vector3(-m_cacheToolScale.x, m_cacheToolScale.y, m_cacheToolScale.z);
			}
			else if(Input.mousePosition.x > Screen.width - edgeDistance)
			{
				tool_default_Image.transform.localScale = m_cacheToolScale;
			}
		}
	}

	protected virtual void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
	{
		HideDraggingTip();

		// With a page view the flag stays true until OnDragToolTweenOver, so raycasts stay blocked
		// while the tool flies back and the page snaps to its current page.
		m_isDragTool = true;
		if (m_pageView)
		{
			m_pageView.GotoPage(m_pageView.currentPage, true);
		}
		else
		{
			m_isDragTool = false;
		}

		m_OnToolEnd.Invoke();

		StopSounds();
	}

	public void HideDraggingTip()
    {
		if (draggingTip)
			draggingTip.SetActive(false);

		if (draggingTips != null)
		{
			foreach (Transform t in draggingTips)
			{
				if (t)
					t.gameObject.SetActive(false);
			}
		}
	}

	public void StopSounds()
	{
		if (!string.IsNullOrEmpty(m_dragingToolSoundId))
		{
			AudioManager.Instance.StopMusicByGUID(m_dragingToolSoundId);
			m_dragingToolSoundId = null;
		}
	}

	/// <summary>
	/// Plays the end sound when UGUIDrag starts its tween, again with the clip taking priority over
	/// the path.
	/// </summary>
	protected virtual void OnDragToolTweenStart(UGUIDrag drag)
	{
		if (endDragSound)
		{
			AudioManager.Instance.PlaySoundEffect(endDragSound);
		}
		else if (!string.IsNullOrEmpty(endDragSoundPath))
		{
			AudioManager.Instance.PlaySoundEffect(endDragSoundPath);
		}
	}

	/// <summary>
	/// Also clears m_isDragTool, which makes the icon accept raycasts again.
	/// </summary>
	protected virtual void OnDragToolTweenOver(UGUIDrag drag)
	{
		if (tool_used_sprite)
		{
			tool_default_Image.sprite = m_tool_default_sprite;
			tool_default_Image.SetNativeSize();
		}

		if (tool_bottom_img)
		{
			tool_bottom_img.DOFade(1f, 0.5f);
		}

		m_isDragTool = false;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		OnTouchDownTool();
	}

	/// <summary>
	/// A locked tool never runs its tap behaviour. A tap opens the ad or IAP flow only when
	/// lockType matches the lock sprite being shown, and not during a drag.
	/// </summary>
	public virtual void OnPointerClick(PointerEventData eventData)
	{
		if (m_lockImg != null && lockType != LockType.None)
		{
			if (lockType == LockType.Video && m_lockImg.sprite == adUnlockSprite)
			{
				//Load ad
				if (!eventData.dragging)
				{
					ShowVideoAlert();
				}
			}
			else if (lockType == LockType.Iap && m_lockImg.sprite == iapUnlockSprite)
			{
				//show iap popup
				if (!eventData.dragging)
				{
					ShowIapPopup();
				}
			}

			return;
		}

		// A drag still counts as a click when the last frame moved under 1.1 px and the pointer
		// lies under 12 px from the press point.
		if (!eventData.dragging || (eventData.delta.magnitude < 1.1f && Vector2.Distance(eventData.pressPosition, eventData.position) < 12))
		{
			if (m_drag && m_drag.enabled && enableClickAnim)
			{
				PlayJumpAnim();
			}

			if(clickToolSound)
			{
				AudioManager.Instance.PlayMusic(clickToolSound);
			}
			else if (!string.IsNullOrEmpty(clickToolSoundPath))
			{
				AudioManager.Instance.PlayMusic(clickToolSoundPath);
			}

			OnClickTool();
		}

		if (m_pageView)
		{
			// Lets the page view settle after a tap that may have nudged it.
			m_pageView.OnEndDrag(eventData);
		}
	}

	/// <summary>
	/// Ignored until OnBeginDrag sets m_isDown. The page view gets the drag only while UGUIDrag has
	/// not taken it, so a pull-out stops page scrolling.
	/// </summary>
	public virtual void OnDrag(PointerEventData eventData)
	{
		if (!m_isDown)
		{
			return;
		}

		m_isDragTool = false;

		if (!m_drag)
		{
			if (m_pageView)
			{
				m_pageView.OnDrag(eventData);
			}
			return;
		}

		if (!m_drag.isDragging)
		{
			if (m_pageView)
			{
				m_pageView.OnDrag(eventData);
			}
		}

		m_isDragTool = m_drag.isDragging;
	}

	protected bool m_isDown = false;

	public virtual void OnBeginDrag(PointerEventData eventData)
	{
		// Guards against a repeated begin without an end in between.
		if (m_isDown) { return; } else m_isDown = true;
		if (m_pageView)
		{
			m_pageView.OnBeginDrag(eventData);
		}
	}

	public virtual void OnEndDrag(PointerEventData eventData)
	{
		if (m_pageView)
		{
			// When the tool was dragged out, the page snaps back instead of finishing a swipe.
			if (m_isDragTool)
			{
				m_pageView.GotoPage(m_pageView.currentPage, true);
			}
			else
			{
				m_pageView.OnEndDrag(eventData);
			}
		}

		m_isDown = false;
	}

	protected virtual void OnClickTool()
	{
		m_OnToolClick.Invoke();
	}

	protected virtual void OnTouchDownTool()
	{
		m_OnToolTouchDown.Invoke();
	}

	/// <summary>
	/// Disabling this component and the drag keeps the EventSystem from sending them pointer events
	/// for the 0.4 s bounce. With jumpHeight 25 the icon rises 25, lands, rises 12.5 and lands;
	/// OnComplete then re-enables both.
	/// </summary>
	public virtual void PlayJumpAnim()
	{
		if (m_drag)
		{
			m_drag.enabled = false;
		}
		enabled = false;

		Sequence sequence = DOTween.Sequence();
		float posY = m_cacheDefaultPos.y;
		sequence.Append(tool_default_Image.rectTransform.DOLocalMoveY(posY + jumpHeight, 0.1f));
		sequence.Append(tool_default_Image.rectTransform.DOLocalMoveY(posY, 0.1f));
		sequence.Append(tool_default_Image.rectTransform.DOLocalMoveY(posY + jumpHeight / 2, 0.1f));
		sequence.Append(tool_default_Image.rectTransform.DOLocalMoveY(posY, 0.1f));
		sequence.OnComplete(() =>
		{
			if (m_drag)
			{
				m_drag.enabled = true;
			}
			enabled = true;
		});
		sequence.Play();

		if (tool_bottom_img)
		{
			Sequence fadeSeq = DOTween.Sequence();
			fadeSeq.Append(tool_bottom_img.DOFade(0.2f, 0.1f));
			fadeSeq.Append(tool_bottom_img.DOFade(1f, 0.1f));
			fadeSeq.Append(tool_bottom_img.DOFade(0.2f, 0.1f));
			fadeSeq.Append(tool_bottom_img.DOFade(1f, 0.1f));
			fadeSeq.Play();
		}
	}

	/// <summary>
	/// Lifts the icon, tilts it to +rotateAngle, then swings between ±rotateAngle forever. Only a
	/// DOKill, as in ResetAnim, ends the loop.
	/// </summary>
	public virtual void PlayRotateAnim()
	{
		tool_default_Image.rectTransform.DOKill();
		tool_default_Image.rectTransform.DOAnchorPosY(m_cacheDefaultPos.y + jumpHeight, 0.5f);
		tool_default_Image.transform.DOLocalRotate(new Vector3(0, 0, rotateAngle), 0.25f).OnComplete(() =>
		{
			tool_default_Image.transform.DOLocalRotate(new Vector3(0, 0, -rotateAngle), 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
		});

		if (tool_bottom_img)
		{
			tool_bottom_img.DOKill();
			tool_bottom_img.DOFade(0, 0.5f);
		}
	}

	/// <summary>
	/// Tweens position, rotation and scale back to the values cached in Start and fades the bottom
	/// image in.
	/// </summary>
	public virtual void ResetAnim()
	{
		if (tool_default_Image)
		{
			tool_default_Image.rectTransform.DOKill();
			tool_default_Image.rectTransform.DOAnchorPos(m_cacheDefaultPos, 0.5f);
			tool_default_Image.transform.DOLocalRotate(m_cacheDefaultRotate, 0.25f);
			tool_default_Image.transform.DOScale(m_cacheToolScale, 0.5f);
		}

		if (tool_bottom_img)
		{
			tool_bottom_img.DOKill();
			tool_bottom_img.DOFade(1, 0.5f);
		}
	}

	public virtual void SetTouchEnable(bool value)
	{
		// Requires a Graphic on the same GameObject.
		GetComponent<Graphic>().raycastTarget = value;
	}

	public bool GetTouchEnable()
	{
		return GetComponent<Graphic>().raycastTarget;
	}

	/// <summary>
	/// Disabling also clears m_isDown, so OnDrag ignores events until the next OnBeginDrag.
	/// Enabling clears m_isDragTool and turns raycasts back on, so the icon can be grabbed at once.
	/// </summary>
	public virtual void SetDragEnable(bool value)
	{
		if (!value)
		{
			if (m_drag)
			{
				m_drag.canDrag = false;
			}
			m_isDown = false;
		}
		else if (m_drag)
		{
			m_isDragTool = false;
			m_drag.canDrag = true;

			m_drag.GetComponent<Graphic>().raycastTarget = true;
		}
	}

	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
	{
		return !m_isDragTool;
	}

	/// <summary>
	/// Needs m_drag to be set. Dragging stays disabled afterwards until SetDragEnable(true) is
	/// called.
	/// </summary>
	public void CancelDrag()
	{
		if (m_drag.isDragging)
		{
			SetDragEnable(false);
			m_drag.BackPosition();
		}
	}

	public void BackPosition()
	{
		m_drag.BackPosition();

		ToolBaseTipHelper thlper = GetComponent<ToolBaseTipHelper>();
		if (thlper)
		{
			thlper.OnStop();
		}
	}

	/// <summary>
	/// Unlike the drag-begin path, this does not hide finished arrows when showOneTipOnce is false
	/// and does not set currentTip. It needs draggingTips to be non-null.
	/// </summary>
	public void ShowUnFinishTip(int loop = 1)
    {
		List<Transform> tipList = new List<Transform>();
		foreach (Transform t in draggingTips)
		{
			if (showOneTipOnce)
			{
				if (t)
				{
					ArrowController arrow = t.GetComponent<ArrowController>();
					if (arrow && !arrow.finish)
						tipList.Add(t);
				}
			}
			else
			{
				if (t)
					t.gameObject.SetActive(true);
			}
		}

		if (showOneTipOnce && tipList.Count > 0)
		{
			int index = Random.Range(0, tipList.Count);
			Transform showTipTrans = tipList[index];
			if (showTipTrans)
				showTipTrans.gameObject.SetActive(true);
		}

		tipList.Clear();
	}

	/// <summary>
	/// Removing DragValidCheck is harmless when it was never added because no PageView was found.
	/// </summary>
	protected virtual void OnDestroy()
	{
		if (m_drag)
		{
			m_drag.DragValidCheckEvent -= DragValidCheck;
			m_drag.OnBeginDragAction -= OnDragToolBegin;
			m_drag.OnEndDragAction -= OnDragToolEnd;
			m_drag.OnDragAction -= OnDragTool;
			m_drag.OnTweenOverAction -= OnDragToolTweenOver;
			m_drag.OnTweenStartAction -= OnDragToolTweenStart;
		}
	}

	public enum LockType
	{
		None,
		Iap,
		Video,
	}
}
