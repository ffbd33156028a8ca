/*
 * In Level mode, a side tab slides out a reference picture for the current level and can zoom that
 * picture to the centre of the screen; in any other mode the object deactivates itself. Awake
 * records the container's anchored position and parks it at m_hideX. Start loads the picture and
 * then schedules ShowContent. The show and hide coroutines tween the container's x between the
 * recorded position and m_hideX while rotating the tab image, keeping the button disabled until
 * the slide ends. m_zooming stops zoom animations from overlapping, and zooming raises the canvas
 * sorting order and shows the mask.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using System.Collections;

public class RefBarController : BaseView {
	public RectTransform m_container;
	public Transform m_content;
	public Image m_mask;
	public Button m_button;
	public Image m_btnImage;

	public Image m_refImage;

	bool m_isShowing = false;
	Vector2 m_originPos;
	bool m_zooming = false;

	Canvas m_canvas;

	/// <summary>
	/// Hidden x of the container; both Awake and HideContentAnim move it here.
	/// </summary>
	private float m_hideX = -43;

    private void Awake()
    {
		if (GameState.Instance.GetMode() == GameState.Mode.Level) 
        {
			m_originPos = m_container.anchoredPosition;
			m_container.anchoredPosition = new Vector2(m_hideX, m_originPos.y);
			m_content.gameObject.SetActive(false);
			m_btnImage.transform.localScale = new Vector3(1f, 1f, 1f);
			// The parent's canvas; ZoomIn sets its sorting order to 11 and ZoomOut sets it back to
			// 8.
			m_canvas = transform.parent.GetComponent<Canvas>();
		} 
		else 
		{
			gameObject.SetActive(false);
		}
	}

	void Start() 
    {
		if (GameState.Instance.GetMode() == GameState.Mode.Level) 
        {
			GameState.Level gameLevel = GameState.Instance.GetLevel();
			// Wraps the level into 1..6 for the file name: level 7 gives 7 % 6 = 1, and level 12
			// gives 0, which becomes 6.
			int level = (int)gameLevel % 6;
			if (level == 0) {
				level = 6;
			}
			string fileName = "SelectLevel/" + GameState.Instance.GetSubjectStr () + "/" + level.ToString () + ".png";
			StartCoroutine (LoadSpriteAndReplace (fileName, m_refImage, obj=>{
				// After the sprite is replaced, the image is rescaled and ShowContent is scheduled
				// through PerformKit with a delay of 2.
				m_refImage.transform.localScale = Vector3.one * 0.4193421f;
				PerformKit.performWithDelay(()=>{
					ShowContent();
				}, 2);
			}));
		}
	}

	public void ShowContent() 
    {
		StartCoroutine (ShowContentAnim ());
	}

    IEnumerator ShowContentAnim() 
    {
		// The flag flips before the animation, so a tap right after the slide ends toggles the
		// other way.
		m_isShowing = true;
		// The button stays disabled for the whole slide so that taps can't start overlapping
		// tweens.
		m_button.enabled = false;
		yield return new WaitForSeconds (0.15f);
		m_content.gameObject.SetActive (true);
		m_btnImage.transform.localScale = new Vector3(1, 1, 1);
		// Showing turns the tab image to -180 degrees and hiding turns it back to 0.
		m_btnImage.transform.DORotateQuaternion (Quaternion.Euler (0, 0, -180), 0.5f);
		yield return m_container.DOAnchorPosX (m_originPos.x, 0.5f).WaitForCompletion ();
		m_button.enabled = true;
	}

	public void HideContent() 
    {
		StartCoroutine (HideContentAnim ());
	}

    IEnumerator HideContentAnim() 
    {
		m_isShowing = false;
		m_button.enabled = false;
		yield return new WaitForSeconds (0.15f);
		m_btnImage.transform.localScale = new Vector3(1, 1, 1);
		m_btnImage.transform.DORotateQuaternion (Quaternion.Euler (0, 0, 0), 0.5f);
		yield return m_container.DOAnchorPosX (m_hideX, 0.5f).WaitForCompletion ();
		m_button.enabled = true;
	}

	public void OnBtnClick() 
    {
		GameAudio.Instance.PlayCommonButton ();
		if (m_isShowing) 
        {
			HideContent ();
		}
		else 
        {
			ShowContent ();
		}
	}

	public void OnContentClick() 
    {
		if (!m_zooming) 
        {
			StartCoroutine (ZoomIn ());
		}
	}

	public void OnMaskClick() 
    {
		if (!m_zooming) 
        {
			StartCoroutine (ZoomOut ());
		}
	}

    IEnumerator ZoomIn() 
    {
		GameAudio.Instance.PlayPopupOpen ();
		m_zooming = true;
		m_mask.gameObject.SetActive (true);
		// The tab is hidden while zoomed, so a mask click is the only way back.
		m_button.gameObject.SetActive (false);
		m_canvas.sortingOrder = 11;
		// The content's own button is disabled so it can't start another zoom-in while zoomed.
		m_content.GetComponent<Button> ().enabled = false;
		m_content.GetComponent<Image> ().enabled = false;
		// Moves the container to the world origin while it scales up, with both tweens taking 0.75
		// s.
		m_container.transform.DOMove (Vector3.zero, 0.75f);
		yield return m_container.DOScale (1.82f, 0.75f).WaitForCompletion ();
		m_zooming = false;
	}

    IEnumerator ZoomOut() 
    {
		GameAudio.Instance.PlayPopupClose ();
		m_zooming = true;
		// Returns to the fixed anchored position (78, 370) and scale 0.7, not to m_originPos.
		m_container.DOAnchorPos (new Vector2 (78, 370), 0.75f);
		yield return m_container.DOScale (0.7f, 0.75f).WaitForCompletion ();
		// Clears any local depth left behind by the world-space move in ZoomIn.
		m_container.localPosition = new Vector3 (m_container.localPosition.x, m_container.localPosition.y, 0);
		m_content.GetComponent<Button> ().enabled = true;
		m_content.GetComponent<Image> ().enabled = true;
		m_mask.gameObject.SetActive (false);
		m_button.gameObject.SetActive (true);
		m_zooming = false;
		m_canvas.sortingOrder = 8;
    }


}
