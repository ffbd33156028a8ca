/*
 * Gives a UI element press feedback. On pointer down it invokes onTouchDown, plays a squash or
 * scale tween on target and optionally plays a sound. On click it plays a sound and invokes
 * onTouchClick. Both handlers are gated by CheckEnable, which refuses input when this component is
 * disabled or when a Button or Toggle found on target is disabled or not interactable.
 */
using DG.Tweening;

[UnityEngine.DisallowMultipleComponent]
public class UITouchScale : UnityEngine.MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IPointerClickHandler, UnityEngine.EventSystems.IEventSystemHandler
{
	public UnityEngine.Transform target;

	public bool onlyScale;

	public float changeScale = 0.14f;

	public float during = 0.5f;

	public bool animable = true;

	public UnityEngine.Vector3 baseScale = UnityEngine.Vector3.one;

	private UnityEngine.UI.Button m_btn;

	private UnityEngine.UI.Toggle m_Toggle;

	public UnityEngine.Events.UnityEvent onTouchDown;

	public UnityEngine.Events.UnityEvent onTouchClick;

	public bool downPlaySound;

	public bool m_defaultSoundConfig = true;

	public string clickSound = string.Empty;

	private void Start()
	{
		if (!this.target)
		{
			this.target = base.transform;
		}
		// These are looked up on target, not on this object, and only once, so a Button or Toggle
		// added later is not checked.
		this.m_btn = this.target.GetComponent<UnityEngine.UI.Button>();
		this.m_Toggle = this.target.GetComponent<UnityEngine.UI.Toggle>();
	}

	public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
	{
		if (this.CheckEnable())
		{
			this.onTouchDown.Invoke();
			if (this.animable)
			{
				this.Anim();
			}
			// With downPlaySound set, clickSound plays on press, and OnPointerClick then skips it
			// so it is not heard twice.
			if (this.downPlaySound && !string.IsNullOrEmpty(this.clickSound))
			{
				AudioManager.Instance.PlaySoundEffect(this.clickSound, 1f, 0f);
			}
		}
	}

	public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
	{
		if (this.CheckEnable())
		{
			if (!this.downPlaySound && !string.IsNullOrEmpty(this.clickSound))
			{
				AudioManager.Instance.PlaySoundEffect(this.clickSound, 1f, 0f);
			}
			else if (this.m_defaultSoundConfig && string.IsNullOrEmpty(this.clickSound))
			{
				GameAudio.Instance.PlayTouchButton();
			}
			this.onTouchClick.Invoke();
		}
	}

	private bool CheckEnable()
	{
		if (!base.enabled)
		{
			return false;
		}
		if (this.m_Toggle != null)
		{
			if (!this.m_Toggle.IsInteractable() || !this.m_Toggle.enabled)
			{
				return false;
			}
		}
		if (this.m_btn != null && (!this.m_btn.IsInteractable() || !this.m_btn.enabled))
		{
			return false;
		}
		return true;
	}

	public void Anim()
	{
		if (this.onlyScale)
		{
			DG.Tweening.Sequence sequence = DG.Tweening.DOTween.Sequence();
			// With baseScale 1, changeScale 0.14 and during 0.5, the target grows to 1.14 in 0.25
			// s and returns in 0.25 s. This first step also scales z, while the return sets z to
			// 1.
			sequence.Append(this.target.DOScale(this.baseScale * (1f + this.changeScale), this.during / 2f));
			sequence.Append(this.target.DOScale(new UnityEngine.Vector3(this.baseScale.x, this.baseScale.y, 1f), this.during / 2f));
			sequence.Play<DG.Tweening.Sequence>();
		}
		else
		{
			DG.Tweening.Sequence sequence = DG.Tweening.DOTween.Sequence();
			// When x and y share a sign, x widens while y narrows, then the reverse. When one axis
			// is negative (mirrored), both axes move together instead. Each step takes during/4
			// and the settle takes during/3, so with 0.5 the whole tween lasts about 0.42 s.
			if (this.baseScale.x * this.baseScale.y > 0f)
			{
				sequence.Append(this.target.DOScale(new UnityEngine.Vector3(this.baseScale.x + this.changeScale, this.baseScale.y - this.changeScale, 1f), this.during / 4f));
				sequence.Append(this.target.DOScale(new UnityEngine.Vector3(this.baseScale.x - this.changeScale, this.baseScale.y + this.changeScale, 1f), this.during / 4f));
			}
			else
			{
				sequence.Append(this.target.DOScale(new UnityEngine.Vector3(this.baseScale.x - this.changeScale, this.baseScale.y - this.changeScale, 1f), this.during / 4f));
				sequence.Append(this.target.DOScale(new UnityEngine.Vector3(this.baseScale.x + this.changeScale, this.baseScale.y + this.changeScale, 1f), this.during / 4f));
			}
			sequence.Append(this.target.DOScale(new UnityEngine.Vector3(this.baseScale.x, this.baseScale.y, 1f), this.during / 3f));
			sequence.Play<DG.Tweening.Sequence>();
		}
	}
}
