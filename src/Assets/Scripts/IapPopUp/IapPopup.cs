using System;
using UnityEngine.Events;

public class IapPopup : BasePopUp
{
	public enum IapShopType
	{
		Full_Decora,
		Full_Level
	}

	public static IapPopup Instance;

	public IapShopType shopType = IapShopType.Full_Level;
	public UnityEvent onCloseImmediatelyEvent = new UnityEvent();

	private string m_videoId;
	private Action m_videoUnlockCallback;

	void Awake()
	{
		Instance = this;
	}

	public void SetVideoUnlockCallback(string id, Action callback)
	{
		m_videoId = id;
		m_videoUnlockCallback = callback;
	}
}
