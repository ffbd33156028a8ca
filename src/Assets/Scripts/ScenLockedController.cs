/*
 * Covers a locked scene with an overlay until the unlock for unlockId arrives. Start stretches the
 * rect over its parent, sets the static Instance, saves the button scales, opens an IapPopup of
 * type Full_Level and subscribes Remove to "event_unlock_level". If that popup closes while the
 * item is still locked, a dimming mask fades in with the lock and map buttons and a pulse on the
 * lock button, and tapping the lock opens the popup again. A video unlock marks the status and
 * calls Remove, as does the message. Remove shrinks and fades the overlay, invokes removed and
 * destroys the object.
 */
using System;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//场景锁定控制器
public class ScenLockedController : MonoBehaviour
{

	/// <summary>
	/// Set in Start and cleared in Remove's fade completion.
	/// </summary>
	public static ScenLockedController Instance;
	/// <summary>
	/// Must be set before Start runs, because ShowVideoAlert uses it there.
	/// </summary>
	[HideInInspector]
	public string unlockId;
	public Image mask;
	public Transform lockBtn;
	public Transform mapBtn;
	/// <summary>
	/// Non-null only while the lock pulse runs, and OnClickLock requires it.
	/// </summary>
	private Tween m_yoyoTween;

	public Action removed;


	private Vector3 m_LockSc;
	private Vector3 m_MapSc;
	// Use this for initialization
	IEnumerator Start ()
	{
		(transform as RectTransform).offsetMin = new Vector2 (0, 0);
		(transform as RectTransform).offsetMax = new Vector2 (0, 0);
		Instance = this;
		// Captured before any animation zeroes the scales, so the show animation has targets to
		// grow back to.
		m_LockSc = lockBtn.localScale;
		m_MapSc = mapBtn.localScale;

		ShowVideoAlert ();
		//监听 解锁事件

		Messenger.AddListener ("event_unlock_level", Remove);
		yield return new WaitForSeconds (0);
	}
    private IEnumerator ShowSceneLockedImg(bool show)
    {
        if (show)
        {
            // The mask starts transparent and fades to 0.5 alpha.
            mask.color = new Color(0,0,0,0);
            lockBtn.localScale = Vector3.zero;
            lockBtn.GetComponent<Button>().enabled = false;

            yield return (mask.DOFade(0.5f,0.25f)).WaitForCompletion();
            (mapBtn.DOScale(m_MapSc, 0.5f).SetEase(Ease.OutBack)).WaitForCompletion();
            yield return (lockBtn.DOScale(m_LockSc, 0.5f).SetEase(Ease.OutBack)).WaitForCompletion();

            // Loops forever (-1), going yoyo between the saved scale and 1.1 times it; the hide
            // branch and Remove kill it.
            m_yoyoTween = lockBtn.transform.DOScale(m_LockSc * 1.1f, 1f).SetLoops(-1, LoopType.Yoyo);

            yield return new WaitForSeconds(0.25f);
            lockBtn.GetComponent<Button>().enabled = true;
            mapBtn.GetComponent<Button>().enabled = true;

        }
        else
        {
            mask.color = new Color(0, 0, 0, 0.5f);
            m_yoyoTween.Kill(false);
            lockBtn.localScale = Vector3.zero;
            lockBtn.GetComponent<Button>().enabled = false;

            mapBtn.localScale = Vector3.zero;
            mapBtn.GetComponent<Button>().enabled = false;
            yield return (mask.DOFade(0f, 0.25f)).WaitForCompletion();
        }
        yield return new WaitForSeconds(0);
    }
	//显示视频广告提示框
	private void ShowVideoAlert ()
	{
        // Hides the overlay at once before the popup appears.
        StartCoroutine(ShowSceneLockedImg(false));
        string path = "IapPopup";
        // The popup is loaded from Resources and parented to this object's parent, so it sits
        // beside the overlay.
        Transform tf = Instantiate(Resources.Load<Transform>(path));
        tf.SetParent(this.transform.parent);
        tf.localScale = Vector3.one;
        tf.localPosition = Vector3.zero;
        IapPopup iap = tf.GetComponent<IapPopup>();
        iap.shopType = IapPopup.IapShopType.Full_Level;
        iap.SetVideoUnlockCallback(unlockId, () =>
        {
            OnUnlock();

        });
        iap.onCloseEvent.AddListener(() =>
        {

        });
        iap.onCloseImmediatelyEvent.AddListener(() =>
        {
            // When the item is already unlocked, the overlay is not shown again.
            if (UnlockManager.instance.GetItemUnLockStatus_after24h_levelPackage_withId(unlockId))
            {
                return;
            }
            StartCoroutine(ShowSceneLockedImg(true));
        });
    }

	//解锁事件
	void OnUnlock ()
	{
        // Records the unlock first, then removes the overlay on a later frame.
        UnlockManager.instance.SetItemUnLockStatus_after24h_withId(unlockId);
        StartCoroutine(OnUnlockAnim());
    }

	IEnumerator OnUnlockAnim ()
	{
        yield return new WaitForSeconds(0);
        Remove();
    }

    public void OnClickMap()
    {
        Loading.Create("Map");
    }

    public void OnClickLock ()
	{

		// Taps are ignored after Remove and before the show animation has started the pulse.
		if (enabled && m_yoyoTween != null) {
			AudioManager.Instance.PlaySoundEffect ("Sound/button");
            ShowVideoAlert();

		} 

	}


	public void Remove ()
	{
		AudioManager.Instance.PlaySoundEffect ("UI/KeyUnlock");

		// Unsubscribes first, so later unlock messages don't call Remove again.
		Messenger.RemoveListener ("event_unlock_level", Remove);
		enabled = false;
		m_yoyoTween.Kill (false);
		m_yoyoTween = null;
		lockBtn.GetComponent<Button> ().interactable = false;
		lockBtn.DOScale (0, 0.4f)
			.SetEase (Ease.InBack);

		// The mask fade is delayed 0.3 s into the 0.4 s lock shrink; the object is destroyed only
		// after removed has run.
		mask.DOFade (0, 0.25f)
			.SetDelay (0.3f)
			.OnComplete (() => {
				if (removed != null)
				{
					removed ();
				}
				Destroy (gameObject);	
				Instance = null;
			});
	}

}
