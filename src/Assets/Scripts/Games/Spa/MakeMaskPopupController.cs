using System;
using UnityEngine.UI;

// The face-mask popup: mix the mask, then close; the close delegate hears whether it was made.
public class MakeMaskPopupController : BasePopUp
{
	public Image bg;

	private Action<bool> m_closeCallBack;
	private bool m_finish;

	protected override void OnStart()
	{
		base.OnStart();
		bg.sprite = loadedSprite["Lv1/mask/bg.png"];
	}

	public void SetCloseDelegate(Action<bool> callback)
	{
		m_closeCallBack = callback;
	}

	// the mix button: the mask is made
	public void OnClickMix()
	{
		GameAudio.Instance.PlayToolComplete();
		// m_finish stays false unless mix is clicked, so any other way of closing reports false to
		// the delegate.
		m_finish = true;
		Close();
	}

	protected override void OnClose()
	{
		base.OnClose();
		if (m_closeCallBack != null)
		{
			m_closeCallBack(m_finish);
		}
	}
}
