/*
 * Puts a lock sprite over a map object and blocks taps on it until UnlockManager has an unlock
 * saved for id. Start and ReloadLockState read the saved status and call SetLocked, which builds a
 * child SpriteRenderer. While that child exists, OnClick reports the tap as blocked. If the
 * child's sprite matches the lock type, OnClick opens the IapPopup prefab under the Canvas. For
 * video locks the popup gets OnUnlock as its callback, which saves the unlock, removes the child
 * and plays a particle and a scale bounce. The child image is created or removed only when
 * adUnlockSprite is assigned.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class MapTouchLock : MonoBehaviour {
	// 工具id
	public string id;

	// 解锁方式
	public LockType lockType;
	/// <summary>
	/// None leaves the object tappable, because Start and ReloadLockState skip SetLocked for it.
	/// </summary>
	public enum LockType{
		None,	// 无方式
		Iap,	// 内购解锁
		Video,	// 视频解锁
	}

	// 目标
	private Transform target;

	// iap解锁道具
	public Sprite iapUnlockSprite;

	// ads解锁道具
	public Sprite adUnlockSprite;

	// 解锁材质
	public Material unlockMat;

	protected SpriteRenderer m_lockImg;
	public SpriteRenderer lockImg{
		get{
			return m_lockImg;
		}
		set{
			m_lockImg = value;
		}
	}

	// 解锁道具的位置信息
	public Vector2 lockImgPos;
	// 解锁道具的尺寸信息
	public float lockImgScale = 1f;
	[Header("Unlock Settting")]
	// 内购商店位置信息
	public IapPopup.IapShopType iapShopType = IapPopup.IapShopType.Full_Level;

	private bool m_touchEnable = true;

	/// <summary>
	/// The default id is "tool_" plus the GameObject name, so an object named Car reads and saves
	/// its unlock under tool_Car unless id is set.
	/// </summary>
	void Start(){
		if(string.IsNullOrEmpty(id)){
			id = "tool_" + gameObject.name;
		}

		if(target == null){
			target = transform;
		}

		if(lockType != LockType.None){
			if(!UnlockManager.instance.GetMapSceneUnlockStatus(id)){
				// 未解锁
				SetLocked();
			}
		}
	}

    public void ReloadLockState()
    {
        // Clearing first matters because SetLocked only builds an image when none exists, so an
        // old image would otherwise stay.
        SetUnlocked();
        if (lockType != LockType.None)
        {
            if (!UnlockManager.instance.GetMapSceneUnlockStatus(id))
            {
                // 未解锁
                SetLocked();
            }
        }
    }

	/// <summary>
	/// Returns false while a lock image exists on a locked type, meaning the caller should swallow
	/// the tap; true lets the tap through.
	/// </summary>
	public bool OnClick(){
		if(m_lockImg != null){
			if(lockType != LockType.None){
				AudioManager.Instance.PlaySoundEffect("sound/button");

				if(lockType == LockType.Video){
					if(m_lockImg.sprite == adUnlockSprite){
						ShowVideoAlert();
					}
				}else if(lockType == LockType.Iap){
					if(m_lockImg.sprite == iapUnlockSprite){
						ShowIapPopup();
					}
				}

				return false;
			}
		}

		return true;
	}

	public bool IsAdsUnlockType(){
		if(m_lockImg && adUnlockSprite != null){
			return true;
		}

		return false;
	}

	// 显示AD播放提示
	private void ShowVideoAlert(){
		Transform shopPopup = GameObject.Instantiate(Resources.Load<Transform>("IapPopup"));
		shopPopup.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform);
		shopPopup.localScale = Vector3.one;
		shopPopup.localPosition = Vector3.zero;

		var ui = shopPopup.GetComponent<IapPopup>();
		ui.shopType = iapShopType;
		ui.SetVideoUnlockCallback(id, OnUnlock);
	}

	private void ShowIapPopup(){
		Transform shopPopup = GameObject.Instantiate(Resources.Load<Transform>("IapPopup"));
		shopPopup.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform);
		shopPopup.localScale = Vector3.one;
		shopPopup.localPosition = Vector3.zero;
		shopPopup.GetComponent<IapPopup>().shopType = iapShopType;
	}

	private void OnUnlock(){
		Unlock();

		AudioManager.Instance.PlaySoundEffect("UI/KeyUnlock");

		Transform particle = GameObject.Instantiate(Resources.Load<Transform>("IconParticle"));
		particle.transform.SetParent(transform);
		particle.transform.localScale = Vector3.one;
		particle.transform.localPosition = Vector3.zero;
		GameObject.Destroy(particle.gameObject, 3f);

		Sequence seq = DOTween.Sequence();
		// Both tweens read localScale.x when the sequence is built, so an object at scale 1 grows
		// to 1.2 and returns to 1.
		seq.Append(transform.DOScale(transform.localScale.x + 0.2f, 0.2f));
		seq.Append(transform.DOScale(transform.localScale.x, 0.2f));
		seq.Play();
	}

	public void Unlock(){
		UnlockManager.instance.SaveMapSceneUnlocked(id);

		SetUnlocked();
	}

	// 设置已解锁
	public void SetUnlocked(){
		if(adUnlockSprite != null){
			if(m_lockImg){
				Destroy(m_lockImg.gameObject);
				m_lockImg = null;
			}
		}

		m_touchEnable = true;
	}

	// 设置已上锁
	public void SetLocked(){
		if(adUnlockSprite != null){
			if(!m_lockImg){
				GameObject lockImgObj = new GameObject("lockImg");
				m_lockImg = lockImgObj.AddComponent<SpriteRenderer>();
				m_lockImg.sprite = lockType == LockType.Iap ? iapUnlockSprite : adUnlockSprite;

				m_lockImg.sortingOrder = 120;
				m_lockImg.transform.SetParent(transform);
				// The offset is scaled with the image: lockImgPos (1, 2) and lockImgScale 0.5 give
				// local position (0.5, 1) and scale 0.5.
				m_lockImg.transform.localPosition = (Vector3)(lockImgPos * lockImgScale);
				m_lockImg.transform.localScale = Vector3.one * lockImgScale;
			}
		}
		
		m_touchEnable = false;
	}
}
