/*
 * Runs a pick-one-of-three-boxes reward popup. OnShow enables the Animator and plays the swish
 * sounds, and OnAnimComplete makes the boxes clickable. A click locks all three boxes, fades the
 * other two, moves the chosen box to moveCenter and opens it. A random Data entry is then chosen,
 * its image loaded into reward and its id saved through UnlockManager. ShowRewardAnim then plays
 * the reward, calls OnComplete, and either loads the Map scene or closes the popup.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;
using System;

public class PresentPopupController : BasePopUp {
	[Space]
	public Image bg;
	public SkeletonAnimation box1;
	public SkeletonAnimation box2;
	public SkeletonAnimation box3;
	public SpriteRenderer reward;
	public ParticleSystem paticle;

	[Header("数据")]
	public TextAsset csv;

    [Serializable]
    public class Data
    {
        /// <summary>
        /// lv is not read here. id is the key saved on unlock, and img names the file under
        /// "rewards/".
        /// </summary>
        public string lv;
        public string id;
        public string img;
    }

    public Data[] datas;

	public System.Action OnComplete;
	public Transform moveCenter;
	public bool autoMap = true;
	protected override void OnStart ()
	{
		base.OnStart ();
	}

	protected override void OnShow ()
	{
		base.OnShow ();
		GetComponent<Animator> ().enabled = true;
        StartCoroutine(playSwishSounds());
	}

    private IEnumerator playSwishSounds()
    {
        // The swishes play at 0.25, 0.75, 1.25, 1.75 and 2.25 s after the popup is shown.
        yield return new WaitForSeconds(0.25f);
		AudioManager.Instance.PlaySoundEffect("sound/swish3", 1f, 0f);
        yield return new WaitForSeconds(0.5f);
        AudioManager.Instance.PlaySoundEffect("sound/swish3", 1f, 0f);
        yield return new WaitForSeconds(0.5f);
        AudioManager.Instance.PlaySoundEffect("sound/swish3", 1f, 0f);
        yield return new WaitForSeconds(0.5f);
        AudioManager.Instance.PlaySoundEffect("sound/swish3", 1f, 0f);
        yield return new WaitForSeconds(0.5f);
        AudioManager.Instance.PlaySoundEffect("sound/swish3", 1f, 0f);
    }

	public void OnAnimComplete()
	{
		box1.GetComponent<Button>().interactable = true;
		box2.GetComponent<Button>().interactable = true;
		box3.GetComponent<Button>().interactable = true;
	}

	public void OnClickBox(Image img)
	{
		AudioManager.Instance.PlaySoundEffect ("sound/button", 1f, 0f);
		box1.GetComponent<Button>().interactable = false;
		box2.GetComponent<Button>().interactable = false;
		box3.GetComponent<Button>().interactable = false;
		StartCoroutine (StartShowAnim(img));
	}

	IEnumerator StartShowAnim(Image img){
		// Pushes the rest of the sequence to a later frame.
		yield return new WaitForSeconds (0f);
		GetComponent<Animator> ().enabled = false;
		SkeletonAnimation selectBox = img.transform.GetComponent<SkeletonAnimation>();
		// Compares the SkeletonAnimation on the clicked Image's object with each box, so the
		// clicked Image must sit on the same GameObject as one of the boxes.
		if (box1 != selectBox) {
			box1.GetComponent<PresentPopupBoxController> ().hide ();
		}
		if (box2 != selectBox) {
			box2.GetComponent<PresentPopupBoxController> ().hide ();
		}
		if (box3 != selectBox) {
			box3.GetComponent<PresentPopupBoxController> ().hide ();
		}

		yield return selectBox.GetComponent<RectTransform> ().DOLocalMove (moveCenter.localPosition, 0.5f).WaitForCompletion();
		img.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
		Vector3 pos = img.rectTransform.anchoredPosition;
		// Places the reward 40 right of and 70 above the opened box.
		reward.GetComponent<RectTransform>().anchoredPosition = new Vector3(pos.x + 40, pos.y + 70, pos.z);
        // The int overload of Random.Range excludes its upper bound, so any index is valid. datas
        // must not be empty.
        Data dat = datas[UnityEngine.Random.Range(0, datas.Length)];
        // For example, an img of "star" gives "rewards/star.png".
        string url = "rewards/" + dat.img + ".png";
		StartCoroutine (LoadSpriteAndReplace (url, reward, (obj) => {
			StartCoroutine(ShowRewardAnim(selectBox));
		}));
        // The unlock is saved right after loading starts, before the reward is shown.
        UnlockManager.instance.SaveById(dat.id);
    }

	IEnumerator ShowRewardAnim(SkeletonAnimation selectBox)
    {
		AudioManager.Instance.PlaySoundEffect("sound/Magic Points", 1f, 0f);
        reward.transform.localScale = Vector3.zero;
        // Grows from scale 0 to 100 while rising to y 90 over 1 s. Then, after a 1.2 s delay, it
        // drops to y -10 over 1 s, which is what the yield waits for (about 2.2 s in all).
        reward.transform.DOScale(100, 1f);
        reward.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 90), 1f).SetEase(Ease.OutSine);
        yield return reward.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, -10), 1f).SetEase(Ease.InSine).SetDelay(1.2f).WaitForCompletion();
        selectBox.GetComponent<PresentPopupBoxController>().hide();
        // Pulses endlessly between scale 100 and 110 during the 3 s wait.
        reward.transform.DOScale(110, 0.75f).SetLoops(-1, LoopType.Yoyo);
        yield return new WaitForSeconds(3f);
		if (OnComplete != null) {
			OnComplete ();
		}
		// With autoMap set, the Map scene loads with no delay. Otherwise the popup closes.
		if (autoMap) {
			Loading.Create("Map", 0f);
		} else {
			Close();
		}
	}
}
