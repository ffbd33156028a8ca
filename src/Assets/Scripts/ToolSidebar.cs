/*
 * Slides a sidebar in from the left with its tools staggering in after it, and slides it back out
 * on Hide. Awake deactivates the bar and places it at -m_moveOffset. Show blocks input, shifts
 * each tool left by m_moveOffset and starts ShowAnim. ShowAnim slides the bar to x = 0, moves each
 * tool back by the same offset 0.1 s apart, then removes the block layer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ToolSidebarItem : MonoBehaviour {
}

public class ToolSidebar : MonoBehaviour {
	//工具transform
	public Transform[] m_toolTransforms;
	//已经完成的工具数量
	public int m_finishCount = 0;
	//侧边栏宽度
	public float m_moveOffset = 200;
	// Use this for initialization
	void Awake() {
		gameObject.SetActive (false);
		transform.localPosition = new Vector3 (-m_moveOffset, transform.localPosition.y, transform.localPosition.z);
	}
	public void Show () {
		BlockLayer.Show ("BlockLayer2");
		gameObject.SetActive (true);
		for (int i = 0; i < m_toolTransforms.Length; i++) {
			// Every entry must be a RectTransform; otherwise rt is null here.
			RectTransform rt = m_toolTransforms[i] as RectTransform;
			Vector2 v2 = rt.anchoredPosition;
			// Show subtracts the offset and ShowAnim adds it back, so after a full run each tool
			// ends where it started.
			v2.x -= m_moveOffset;
			rt.anchoredPosition = v2;
		}
		StartCoroutine (ShowAnim ());
	}
	IEnumerator ShowAnim (){
		yield return new WaitForSeconds (0.4f);
		PlayShowSound ();
		// The tools start only after the bar's slide ends and a further 0.05 s pause.
		yield return transform.GetComponent<RectTransform>().DOAnchorPosX(0, 0.4f).SetEase(Ease.OutBack).WaitForCompletion();
		yield return new WaitForSeconds (0.05f);
		for (int i = 0; i < m_toolTransforms.Length; i++) {
            RectTransform child = m_toolTransforms[i] as RectTransform;
			(child.DOAnchorPosX (child.anchoredPosition.x + m_moveOffset, 0.25f)).SetEase (Ease.OutBack);
			PlayShowToolSound ();
			yield return new WaitForSeconds (0.1f);
		}
		BlockLayer.Remove(0);
	}

	public void Hide () {
		// Stops any running tween on the bar before the hide slide begins.
		transform.DOKill (false);
		AudioManager.Instance.PlaySoundEffect ("UI/rope_swing");
		transform.GetComponent<RectTransform>().DOAnchorPosX(-m_moveOffset, 0.4f).SetEase(Ease.InBack).OnComplete(delegate () {
			gameObject.SetActive (false);
		});
	}

	public void ShowToolFinishTick (Transform tf) {
		// Only increments the public m_finishCount.
		m_finishCount++;
	}

	void PlayShowSound () {
		AudioManager.Instance.PlaySoundEffect ("Sound/sidebar");
	}

	void PlayShowToolSound () {
		AudioManager.Instance.PlaySoundEffect ("Sound/swish3");
	}
}
