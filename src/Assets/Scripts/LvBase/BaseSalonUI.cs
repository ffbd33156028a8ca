using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// A salon level's UI: the tool side bar, the second side bar with its icons, the progress bar and the menu list.
public class BaseSalonUI : BaseView
{
	[Header("Side bars")]
	public ToolSidebar m_toolSideBar;
	public RectTransform m_sideBar2nd;
	public Image m_sideBar2ndClose;
	public Sprite m_closeSprite;
	public Sprite m_okSprite;

	[Header("Progress")]
	public ProgressBar m_progressBar;

	public Transform m_menuList;

	private RectTransform m_currentBar2nd;

	public void Init()
	{
		OnInit();
	}

	public virtual void OnInit()
	{
		m_sideBar2nd.gameObject.SetActive(false);
		m_progressBar.gameObject.SetActive(false);
	}

	public virtual void OnStart()
	{
	}

	public virtual void UnlockContents()
	{
	}

	public void ShowToolSideBar(bool show = true)
	{
		if (show)
		{
			m_toolSideBar.Show();
		}
		else
		{
			m_toolSideBar.Hide();
		}
	}

	// slides in the second side bar showing these icons (the icons it showed are hidden)
	public void ShowSideBar2nd(RectTransform bar)
	{
		RectTransform previous = m_currentBar2nd;
		foreach (Transform icons in m_sideBar2nd)
		{
			if (icons != m_sideBar2ndClose.transform)
			{
				icons.gameObject.SetActive(icons == bar);
			}
		}
		m_currentBar2nd = bar;
		ShowSideBar2ndCloseOK(false);
		m_sideBar2nd.gameObject.SetActive(true);
		m_sideBar2nd.DOKill();
		GameAudio.Instance.PlaySidebar();
		m_sideBar2nd.DOAnchorPosX(0, 0.4f).SetEase(Ease.OutBack);
		OnShowSideBar2nd(bar);
		if (previous != null && previous != bar)
		{
			OnHideSideBar2ndCallBack(previous);
		}
	}

	// the second side bar's close (or OK) button
	public void HideSideBar2nd()
	{
		if (m_currentBar2nd == null)
		{
			return;
		}
		RectTransform bar = m_currentBar2nd;
		m_currentBar2nd = null;
		m_sideBar2nd.DOKill();
		m_sideBar2nd.DOAnchorPosX(m_sideBar2nd.rect.width, 0.4f).SetEase(Ease.InBack).OnComplete(delegate {
			m_sideBar2nd.gameObject.SetActive(false);
		});
		OnHideSideBar2nd();
		OnHideSideBar2ndCallBack(bar);
	}

	public void ShowSideBar2ndCloseOK(bool ok = true)
	{
		m_sideBar2ndClose.sprite = ok ? m_okSprite : m_closeSprite;
	}

	protected virtual void OnShowSideBar2nd(RectTransform bar)
	{
	}

	protected virtual void OnHideSideBar2nd()
	{
	}

	protected virtual void OnHideSideBar2ndCallBack(Transform bar)
	{
	}

	public void UpdateProgressBar(float progress)
	{
		m_progressBar.progress = progress;
	}

	public void ShowProgressBar()
	{
		m_progressBar.gameObject.SetActive(true);
	}

	public void HideProgressBar(float delay = 0)
	{
		// a UI being hidden (Lv5's hand as the foot comes) hears its tools end: its bar goes at once
		if (!gameObject.activeInHierarchy)
		{
			m_progressBar.gameObject.SetActive(false);
			return;
		}
		StartCoroutine(HideProgressBarLater(delay));
	}

	IEnumerator HideProgressBarLater(float delay)
	{
		yield return new WaitForSeconds(delay);
		m_progressBar.gameObject.SetActive(false);
	}

	// fills the bar from 0 to 1 over the given seconds
	public void AutoProgressBar(float seconds)
	{
		StartCoroutine(AutoProgress(seconds));
	}

	IEnumerator AutoProgress(float seconds)
	{
		for (float t = 0; t < seconds; t += Time.deltaTime)
		{
			UpdateProgressBar(t / seconds);
			yield return null;
		}
		UpdateProgressBar(1);
	}

	public void ShowMenuListFinish()
	{
		m_menuList.GetComponent<MenuListController>().ShowFinish();
	}

	public void UnlockToolIcons(Transform icons)
	{
		foreach (ToolIconButton icon in icons.GetComponentsInChildren<ToolIconButton>(true))
		{
			icon.Unlock(false);
		}
	}

	public void UnlockTools(Transform tools)
	{
		foreach (BaseTool tool in tools.GetComponentsInChildren<BaseTool>(true))
		{
			tool.SetUnlocked();
		}
	}
}
