/*
 * Platform-gated front for analytics: on iPhone or Android players every method forwards its
 * arguments unchanged to TALTANORAnalyticsAdapter.getInstance(), and on other platforms it does
 * nothing. The three SendEvent overloads map to the adapter's two-string sendEvent, its
 * four-argument sendEvent and sendEventByMap. Off-device, the only value returned is true from
 * GetDebugMode.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnalyticsSDKScript
{

    public AnalyticsSDKScript()
    {
    }

    /// <summary>
    /// StartSession passes a caller-chosen types value, while StartAllSessions takes none; both
    /// reach the adapter only on device.
    /// </summary>
    public void StartSession(int types)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            TALTANORAnalyticsAdapter.getInstance().startSession(types);
        }
    }

    public void StartAllSessions()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            TALTANORAnalyticsAdapter.getInstance().startAllSession();
        }
    }

    public void EndSession()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            TALTANORAnalyticsAdapter.getInstance().endSession();
        }
    }

    /// <summary>
    /// Shortest overload: just action and label, with no category or value.
    /// </summary>
    public void SendEvent(string action, string label)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            TALTANORAnalyticsAdapter.getInstance().sendEvent(action, label);
        }
    }

    /// <summary>
    /// Full form with category and a long value, passed in the same order to the adapter.
    /// </summary>
    public void SendEvent(string category
                            , string action
                            , string label
                            , long value)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            TALTANORAnalyticsAdapter.getInstance().sendEvent(category, action, label, value);
        }
    }

    public void SendScreenEvent(string screenName)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            TALTANORAnalyticsAdapter.getInstance().sendScreen(screenName);
        }
    }

    /// <summary>
    /// Named event with string key-value pairs; the dictionary is handed to sendEventByMap as
    /// given.
    /// </summary>
    public void SendEvent(string eventName, Dictionary<string, string> data)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            TALTANORAnalyticsAdapter.getInstance().sendEventByMap(eventName, data);
        }
    }

    public void SendSubAppName(string name)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            TALTANORAnalyticsAdapter.getInstance().sendSubAppName(name);
        }
    }

    public void SetDebugMode(bool bIsDebug)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            TALTANORAnalyticsAdapter.getInstance().setDebugMode(bIsDebug);
        }
    }

    public bool GetDebugMode()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            return TALTANORAnalyticsAdapter.getInstance().getDebugMode();
        }
        // In the editor this reports true whatever was passed to SetDebugMode, since that call is
        // also skipped off-device.
        return true;
    }

    /// <summary>
    /// Key and value are passed straight through on device.
    /// </summary>
    public void SetUserProperty(string key, string value)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            TALTANORAnalyticsAdapter.getInstance().setUserProperty(key, value);
        }
    }
}
