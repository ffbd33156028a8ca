// Stand-in for Unity's UnityEngine.Events.UnityEventBase (engine stand-in, see README).
using System;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract class UnityEventBase
	{
		internal static void Run(Action call)
		{
			try
			{
				call();
			}
			catch (Exception e)
			{
				Host.ReportException(e, null, "UnityEvent");
			}
		}
	}
}
