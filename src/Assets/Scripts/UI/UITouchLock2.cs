/*
 * A lock over a map scene element whose status UnlockManager stores by id. It does not unlock
 * itself when clicked. On pointer down it tells UnlockManager which module is touched: the id
 * while the badge is showing, otherwise an empty string. It then fires onTouchDown. Start and
 * ReloadLockState read GetMapSceneUnlockStatus, and Unlock writes SaveMapSceneUnlocked.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class UITouchLock2 : MonoBehaviour, IPointerDownHandler, IPointerClickHandler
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
    private bool m_touchEnable = true;

    private bool CheckEnable()
    {
        if (!this.m_touchEnable)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Saves the unlock and plays the key sound. Spawns "IconParticle" for 3 s and bounces the
    /// scale by +0.2 and back over 0.4 s.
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
    /// Clicks are ignored; this variant reacts only to pointer down.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
    }

    /// <summary>
    /// onTouchDown fires whether or not the element is locked, and m_touchEnable is not consulted.
    /// Only the module id set just before tells the two cases apart.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if ((this.m_lockImg != null) && (this.lockType != LockType.None))
        {
            UnlockManager.instance.SetUnlockSceneModule(this.id);
        }
        else
        {
            UnlockManager.instance.SetUnlockSceneModule(string.Empty);
        }
        this.onTouchDown.Invoke();
    }

    public bool IsAdsUnlockType()
    {
        if ((bool)this.m_lockImg && (adUnlockSprite != null))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Locks at start when lockType is not None and no map scene unlock is saved for the id.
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
        if ((this.lockType != LockType.None) && !UnlockManager.instance.GetMapSceneUnlockStatus(this.id))
        {
            this.SetLocked();
        }
    }

    /// <summary>
    /// The badge always uses adUnlockSprite, even for Iap locks, and is built only once.
    /// </summary>
    public void SetLocked()
    {
        if ((this.adUnlockSprite != null) && !this.m_lockImg)
        {
            GameObject obj2 = new GameObject("lockImg");
            this.m_lockImg = obj2.AddComponent<Image>();
            this.m_lockImg.raycastTarget = false;
            this.m_lockImg.sprite = this.adUnlockSprite;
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
    /// The reference is cleared at once, so OnPointerDown sends an empty module id from this point
    /// on.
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

    public void ReloadLockState()
    {
        this.SetUnlocked();
        if ((this.lockType != LockType.None) && !UnlockManager.instance.GetMapSceneUnlockStatus(this.id))
        {
            this.SetLocked();
        }
    }

    /// <summary>
    /// Saves the map scene unlock under this id, then removes the badge.
    /// </summary>
    public void Unlock()
    {
        UnlockManager.instance.SaveMapSceneUnlocked(this.id);
        this.SetUnlocked();
    }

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

    public enum LockType
    {
        None,
        Iap,
        Video
    }
}
