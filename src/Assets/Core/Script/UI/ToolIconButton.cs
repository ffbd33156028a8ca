/*
 * Adds a lock to an icon button until it is unlocked by a rewarded video or an in-app purchase.
 * Start asks UnlockManager whether the icon is unlocked. If it is not, Start lays a lock image
 * over the icon and disables any Toggle on it. A click on a locked icon opens the ad or the
 * purchase popup. A successful ad runs OnUnlock, which saves the unlock, removes the lock and
 * plays feedback. Once unlocked, clicks raise onClickEvent, either directly or through the Toggle
 * turning on.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

#pragma warning disable 0642
public class ToolIconButton : MonoBehaviour, IPointerClickHandler
{
	public enum LockType
	{
		None,
		Iap,
		Video
	}

	[Header("Unlock Setting")]
	public string id;
	public LockType lockType = LockType.None;
	public IapPopup.IapShopType iapShopType = IapPopup.IapShopType.Full_Decora;
	public Sprite iapUnlockSprite;

	public float lockImgScale = 1;
	public Sprite adUnlockSprite;
	public Material unlockMat;
	public Vector2 lockImgPos;

	Toggle m_tg;
	/// <summary>
	/// Last known Toggle state, compared in OnToggleChange so onClickEvent fires only on an
	/// off-to-on change.
	/// </summary>
	bool m_tg_default;
	Image m_lockImg;

    [Header("Call Funtions")]
    [SerializeField]
    UnityEvent m_onClick = new UnityEvent();

    public UnityEvent onClickEvent { get { return m_onClick; } }

	void Start ()
	{
		m_tg = GetComponent<Toggle> ();
		if (m_tg) {
			m_tg.onValueChanged.AddListener (OnToggleChange);
			m_tg_default = m_tg.isOn;
		}

		if (lockType != LockType.None) {
			var lockSp = lockType == LockType.Iap ? iapUnlockSprite : adUnlockSprite;
			if (!UnlockManager.instance.GetSideIconUnlockStatus (this)) {
				GameObject lockImgObj = new GameObject ("lockImg");
				m_lockImg = lockImgObj.AddComponent<Image> ();
				m_lockImg.raycastTarget = false;
				m_lockImg.sprite = lockSp;
				m_lockImg.material = unlockMat;
				m_lockImg.rectTransform.SetParent (transform);
				m_lockImg.transform.localPosition = new Vector3 (lockImgPos.x, lockImgPos.y, -0.01f);
				m_lockImg.transform.localScale = Vector3.one * lockImgScale;
				m_lockImg.SetNativeSize ();

				if (m_tg) {
					// With the Toggle disabled, a click on a locked icon can't switch it and is
					// handled only by OnPointerClick.
					m_tg.interactable = false;
				}
			}
		}
	}

	public void OnPointerClick (PointerEventData eventData)
	{
		if (m_lockImg != null && lockType != LockType.None) {
			// The sprite check also requires the lock image to show the sprite for this lock type.
			if (lockType == LockType.Video && m_lockImg.sprite == adUnlockSprite) {
				// A click that ends a drag, such as a scroll, opens nothing.
				if (!eventData.dragging) {
					ShowVideoAlert ();
				}
			} else if (lockType == LockType.Iap && m_lockImg.sprite == iapUnlockSprite) {
				if (!eventData.dragging) {
					ShowIapPopup ();
				}
			}
		} else {
			// A Toggle raises the event through OnToggleChange instead, so the event is not raised
			// twice.
			if (m_tg == null) {
				onClickEvent.Invoke ();
			}
		}
	}

	void ShowVideoAlert ()
	{
		// In the editor no ad is shown and the icon unlocks at once.
		if (Application.isEditor) {
			OnUnlock ();
		} else {
			PluginManager.Instance.ShowInterstitialRewardAd ((suc) => {
				if (suc)
					OnUnlock ();
			});
		}
	}

	void ShowIapPopup ()
	{
		var prefab = Resources.Load<Transform> ("IapPopup");
		var iapObj = Instantiate<Transform> (prefab);
		iapObj.transform.SetParent (GameObject.FindGameObjectWithTag ("Canvas").transform);
		iapObj.localScale = Vector3.one;
		iapObj.localPosition = Vector3.zero;
		iapObj.GetComponent<IapPopup> ().shopType = iapShopType;
	}

	void OnUnlock ()
	{
		Unlock (true);

		AudioManager.Instance.PlaySoundEffect ("UI/key_unlock", 1, 0);
		var parObj = Instantiate<Transform> (Resources.Load<Transform> ("IconParticle"));
		parObj.transform.SetParent (this.transform);
		parObj.transform.localScale = Vector3.one;
		parObj.transform.localPosition = Vector3.zero;
		Destroy (parObj.gameObject, 3);

		var seq = DOTween.Sequence ();
		// The target scale is read when the sequence is built, so a scale of 1 grows to 1.2 over
		// 0.2 seconds and then returns to 1.
		seq.Append (transform.DOScale (transform.localScale.x + 0.2f, 0.2f));
		seq.Append (transform.DOScale (transform.localScale.x, 0.2f));
		seq.Play ();
	}

	/// <summary>
	/// Passing false removes the lock without calling SaveSideIconUnlock.
	/// </summary>
	public void Unlock (bool save = true)
	{
		if (save) {
			UnlockManager.instance.SaveSideIconUnlock (this);
		}
		if (m_lockImg) {
			Destroy (m_lockImg.gameObject);
		}
		if (Application.isEditor) {
			PerformKit.performWithDelay (() => {
				if (m_tg) {
					m_tg.interactable = true;
				} 
			}, 1);
		} else {
			if (m_tg) {
				m_tg.interactable = true;
			} 
		}
		// Clearing the reference sends later clicks down the unlocked path in OnPointerClick.
		m_lockImg = null;
	}

	void OnToggleChange (bool flag)
	{
		// With a stored state of false, switching on raises the event. A repeated true or any
		// switch off does not.
		if (flag && m_tg_default != flag) {
			onClickEvent.Invoke ();
		}
		m_tg_default = flag;
	}

	public void ResetUnSelectedState ()
	{
		if (m_tg) {
			m_tg.isOn = false;
			m_tg_default = m_tg.isOn;
		}
	}
}
