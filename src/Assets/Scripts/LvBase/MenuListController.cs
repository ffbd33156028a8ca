using DG.Tweening;
using UnityEngine;

// The level's menu list; its finish button comes out when the level is done.
public class MenuListController : MonoBehaviour
{
	public Transform m_finishBtn;

	void Awake()
	{
		m_finishBtn.gameObject.SetActive(false);
	}

	public void ShowFinish()
	{
		m_finishBtn.gameObject.SetActive(true);
		m_finishBtn.localScale = Vector3.zero;
		m_finishBtn.DOScale(1, 0.4f).SetEase(Ease.OutBack);
	}
}
