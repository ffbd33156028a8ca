/*
 * Puts an in-app-purchase or ad lock over a UI element and forwards clicks only while it is
 * unlocked. Start gives the lock a default id from the GameObject name, asks UnlockManager for its
 * saved status, and calls SetLocked if it is still locked. SetLocked adds a badge Image and blocks
 * the click event. Clicking a locked Video element shows an ad and unlocks when the plugin reports
 * the interstitial ad removed. Clicking a locked Iap element opens the purchase popup. Unlock
 * saves the status and removes the badge, and ReloadLockState reapplies the saved status.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class UITouchLock : MonoBehaviour, IPointerDownHandler, IPointerClickHandler
{
    private Transform target;
    public UnityEvent onTouchDown;
    public UnityEvent onTouchClick;
    public string id;
    public string groupId;
    public LockType lockType;
    [Header("Unlock Settting")]
    public IapPopup.IapShopType iapShopType = IapPopup.IapShopType.Full_Level;
    public Sprite iapUnlockSprite;
    public Sprite adUnlockSprite;
    public float lockImgScale = 1f;
    public Material unlockMat;
    public Vector2 lockImgPos;
    protected Image m_lockImg;
    /// <summary>
    /// Cleared by SetLocked and set by SetUnlocked; it gates onTouchClick.
    /// </summary>
    private bool m_touchEnable = true;
    public bool m_defaultSoundConfig = true;
    /// <summary>
    /// Shown when there is no network or the ad fails to start.
    /// </summary>
    private string m_Alert = "Unlocking requires an internet connection yet it seems like you are not connected to the internet. Please check your settings or try again later.";

    private bool CheckEnable()
    {
        if (!this.m_touchEnable)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Acts only on interstitial events, then unsubscribes so a later interstitial does not unlock
    /// again. Other ad types leave the subscription in place.
    /// </summary>
    private void OnAdsRemovedHandler(AdType adType)
    {
        if (adType == AdType.AdTypeInterstitialAds)
        {
            this.OnUnlock();
            PluginManager.Instance.OnAdsRemoveHandler -= new Action<AdType>(this.OnAdsRemovedHandler);
        }
    }

    /// <summary>
    /// Saves the unlock and plays the key sound. Spawns the "IconParticle" resource as a child for
    /// 3 s and bounces the element's scale by +0.2 and back. The scale is read while the tween is
    /// built, so 1 goes to 1.2 and returns to 1.
    /// </summary>
    private void OnUnlock()
    {
        this.Unlock();
        AudioManager.Instance.PlaySoundEffect("UI/KeyUnlock", 1f, 0f);
        Transform transform = UnityEngine.Object.Instantiate<Transform>(Resources.Load<Transform>("IconParticle"));
        transform.transform.SetParent(base.transform);
        transform.transform.localScale = Vector3.one;
        transform.transform.localPosition = Vector3.zero;
        UnityEngine.Object.Destroy(transform.gameObject, 3f);
        DOTween.Sequence().Append(base.transform.DOScale(base.transform.localScale.x + 0.2f, 0.2f)).Append(base.transform.DOScale(base.transform.localScale.x, 0.2f)).Play<Sequence>();
    }

    /// <summary>
    /// A locked element routes to the unlock action matching its badge sprite. When adUnlockSprite
    /// is unset, SetLocked adds no badge, so a locked element falls to the else branch. There
    /// CheckEnable returns false and the click is swallowed.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if ((this.m_lockImg != null) && (this.lockType != LockType.None))
        {
            if ((this.lockType == LockType.Video) && (this.m_lockImg.sprite == this.adUnlockSprite))
            {
                this.ShowVideoAlert();
            }
            else if ((this.lockType == LockType.Iap) && (this.m_lockImg.sprite == this.iapUnlockSprite))
            {
                this.ShowIapPopup();
            }
        }
        else if (this.CheckEnable())
        {
            this.onTouchClick.Invoke();
            if (this.m_defaultSoundConfig)
            {
                GameAudio.Instance.PlayTouchButton();
            }
        }
    }

    /// <summary>
    /// Empty: onTouchDown is never invoked by this class.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
    }

    /// <summary>
    /// Returns without doing anything on an empty id. In the editor it unlocks at once. On device
    /// it listens for the ad-removed event only if ShowAd returns true.
    /// </summary>
    private void ShowFullAd(string videoId, Action callBack)
    {
        if (!string.IsNullOrEmpty(videoId))
        {
            if (Application.isEditor)
            {
                this.OnUnlock();
            }
            else if (!PluginManager.netAvailable)
            {
                PluginManager.Instance.internalSDk.popAlertDialog(this.m_Alert);
            }
            else
            {
                if (PluginManager.Instance.adsPlugin.ShowAd(0xaaa))
                {
                    PluginManager.Instance.OnAdsRemoveHandler += new Action<AdType>(this.OnAdsRemovedHandler);
                }
                else
                {
                    PluginManager.Instance.internalSDk.popAlertDialog(this.m_Alert);
                }
            }
        }
    }

    /// <summary>
    /// True whenever a badge exists and adUnlockSprite is set, whatever lockType is.
    /// </summary>
    public bool IsAdsUnlockType()
    {
        if ((bool)this.m_lockImg && (adUnlockSprite != null))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Needs a "IapPopup" prefab under Resources and a GameObject tagged "Canvas". The popup is
    /// centred there and given this lock's shop type.
    /// </summary>
    private void ShowIapPopup()
    {
        Transform transform = UnityEngine.Object.Instantiate<Transform>(Resources.Load<Transform>("IapPopup"));
        transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform);
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        transform.GetComponent<IapPopup>().shopType = this.iapShopType;
    }

    private void ShowVideoAlert()
    {
        this.ShowFullAd(this.id, new Action(this.OnUnlock));
    }

    /// <summary>
    /// Starts locked only when lockType is not None and UnlockManager has no saved unlock for this
    /// lock.
    /// </summary>
    private void Start()
    {
        if (string.IsNullOrEmpty(this.id))
        {
            this.id = "tool_" + base.gameObject.name;
        }
        if (!this.target)
        {
            this.target = base.transform;
        }
        if ((this.lockType != LockType.None) && !UnlockManager.instance.GetTouchUnlockStatus(this))
        {
            this.SetLocked();
        }
    }

    /// <summary>
    /// A badge is built only when adUnlockSprite is set and none exists yet, so repeated calls do
    /// not stack badges. With a groupId, the badge is parented to this element's parent. Its offset
    /// is lockImgPos times lockImgScale, so (10, 20) at scale 2 becomes (20, 40).
    /// </summary>
    public void SetLocked()
    {
        if ((this.adUnlockSprite != null) && !this.m_lockImg)
        {
            GameObject obj2 = new GameObject("lockImg");
            this.m_lockImg = obj2.AddComponent<Image>();
            this.m_lockImg.raycastTarget = false;
            this.m_lockImg.sprite = this.lockType == LockType.Iap ? this.iapUnlockSprite : this.adUnlockSprite;
            if (string.IsNullOrEmpty(this.groupId))
            {
                this.m_lockImg.rectTransform.SetParent(base.transform);
            }
            else
            {
                this.m_lockImg.rectTransform.SetParent(base.transform.parent);
            }
            this.m_lockImg.transform.localPosition = (Vector3)(this.lockImgPos * this.lockImgScale);
            this.m_lockImg.transform.localScale = Vector3.one * this.lockImgScale;
            this.m_lockImg.SetNativeSize();
        }
        this.m_touchEnable = false;
    }

    /// <summary>
    /// Destroy is deferred, but the reference is cleared at once so OnPointerClick and
    /// IsAdsUnlockType see the element as unlocked immediately.
    /// </summary>
    public void SetUnlocked()
    {
        if ((this.adUnlockSprite != null) && this.m_lockImg)
        {
            UnityEngine.Object.Destroy(this.m_lockImg.gameObject);
            this.m_lockImg = null;
        }
        this.m_touchEnable = true;
    }

    /// <summary>
    /// Clears the lock first, so a saved unlock removes the badge and a missing one rebuilds it.
    /// </summary>
    public void ReloadLockState()
    {
        this.SetUnlocked();
        if ((this.lockType != LockType.None) && !UnlockManager.instance.GetTouchUnlockStatus(this))
        {
            this.SetLocked();
        }
    }

    public void Unlock()
    {
        UnlockManager.instance.SaveTouchUnlock(this);
        this.SetUnlocked();
    }

    /// <summary>
    /// Exposes the badge; assigning it changes what OnPointerClick and IsAdsUnlockType test.
    /// </summary>
    public Image lockImg
    {
        get
        {
            return this.m_lockImg;
        }
        set
        {
            this.m_lockImg = value;
        }
    }

    /// <summary>
    /// None means the element is never locked.
    /// </summary>
    public enum LockType
    {
        None,
        Iap,
        Video
    }
}
