// Stand-in for Unity's UnityEngine.Events.UnityEvent: the Inspector's listeners are added by the host's scene builds (engine stand-in, see README).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> m_calls = new List<UnityAction>();

		public void AddListener(UnityAction call) { m_calls.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction call in m_calls.ToArray()) Run(() => call());
		}
	}
}
