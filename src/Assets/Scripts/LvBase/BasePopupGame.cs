using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// A mini-game in a popup: InitGame once its images are in, StartGame once it is open; Complete closes it, and
// the close delegate hears whether it was finished.
public class BasePopupGame : BasePopUp
{
	public ProgressBar m_progressBar;

	private Action<bool> m_closeDelegate;
	private bool m_finish;
	private bool m_completing;

	protected override void OnStart()
	{
		base.OnStart();
		InitGame();
	}

	protected override void OnShow()
	{
		base.OnShow();
		StartGame();
	}

	protected virtual void InitGame()
	{
	}

	protected virtual void StartGame()
	{
	}

	public void SetCloseDelegate(Action<bool> callback)
	{
		m_closeDelegate = callback;
	}

	protected IEnumerator Complete(bool finish = true)
	{
		if (m_completing)
		{
			yield break;
		}
		m_completing = true;
		m_finish = finish;
		yield return null;
		Close();
	}

	// the close button: closes unfinished
	public virtual void OnClickClose()
	{
		StartCoroutine(Complete(false));
	}

	protected override void OnClose()
	{
		base.OnClose();
		if (m_closeDelegate != null)
		{
			m_closeDelegate(m_finish);
		}
	}

	// the preloaded pictures the game handed over to the scene (Lv7's milk, in the bottle in the model's hand) stay
	protected override void OnDestroy()
	{
		foreach (SpriteRenderer sr in FindObjectsOfType<SpriteRenderer>())
		{
			foreach (string path in new List<string>(loadedSprite.Keys))
			{
				if (sr.sprite == loadedSprite[path] && !sr.transform.IsChildOf(transform))
				{
					loadedSprite.Remove(path);
					loadedTexture2D.Remove(path);
				}
			}
		}
		base.OnDestroy();
	}

	public void ShowProgressBar()
	{
		m_progressBar.gameObject.SetActive(true);
	}

	public void UpdateProgressBar(float progress)
	{
		m_progressBar.progress = progress;
	}

	public void HideProgressBar(float delay = 0)
	{
		StartCoroutine(HideProgressBarLater(delay));
	}

	IEnumerator HideProgressBarLater(float delay)
	{
		yield return new WaitForSeconds(delay);
		m_progressBar.gameObject.SetActive(false);
	}
}
