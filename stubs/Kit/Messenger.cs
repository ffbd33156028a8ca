// Stand-in for the kit's Messenger, a string-keyed event bus (written from its callers), see README.
using System;
using System.Collections.Generic;

// Handlers are called in the order they were added. Removing one that was never added does nothing; a handler
// that throws is reported and the others still run.
public static class Messenger
{
	static readonly Dictionary<string, List<Action>> s_handlers = new Dictionary<string, List<Action>>();

	public static void AddListener(string eventName, Action handler)
	{
		List<Action> list;
		if (!s_handlers.TryGetValue(eventName, out list))
		{
			list = new List<Action>();
			s_handlers[eventName] = list;
		}
		list.Add(handler);
	}

	public static void RemoveListener(string eventName, Action handler)
	{
		List<Action> list;
		if (s_handlers.TryGetValue(eventName, out list)) list.Remove(handler);
	}

	public static void DispatchEvent(string eventName)
	{
		List<Action> list;
		if (!s_handlers.TryGetValue(eventName, out list)) return;
		foreach (Action handler in list.ToArray())
		{
			try
			{
				handler();
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogError("Messenger " + eventName + ": " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
			}
		}
	}
}
