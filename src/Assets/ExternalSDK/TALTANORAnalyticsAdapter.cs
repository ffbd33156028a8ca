/*
 * Forwards analytics calls to an Android Java object, each as a call by method name with the same
 * arguments. The target is fetched from AndroidHelper on every call, and the adapter itself is one
 * lazily made shared instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class TALTANORAnalyticsAdapter
{
    //  Singleton
    private static TALTANORAnalyticsAdapter _instance;

    private TALTANORAnalyticsAdapter() { }

    public static TALTANORAnalyticsAdapter getInstance()
    {
        if (_instance == null) {
            _instance = new TALTANORAnalyticsAdapter();
        }
        return _instance;
    }

    /// <summary>
    /// Not cached, so each call uses whatever object AndroidHelper hands out at that moment.
    /// </summary>
    private AndroidJavaObject manager()
    {
        return AndroidHelper.getAnalyticsManagerAndroidObject();
    }

    public void startSession(int types)
    {
        manager().Call("startSession", types);
    }

    public void startAllSession()
    {
        manager().Call("startAllSession");
    }

    public void endSession()
    {
        manager().Call("endSession");
    }

    public void sendEvent(string action, string label)
    {
        manager().Call("sendEvent", action, label);
    }

    public void sendEvent(string category, string action, string label, long value)
    {
        manager().Call("sendEvent", category, action, label, value);
    }

    public void sendScreen(string screenName)
    {
        manager().Call("sendScreen", screenName);
    }

    public void sendEventByMap(string eventName, Dictionary<string, string> data)
    {
        // The dictionary is copied entry by entry into a new java.util.HashMap, so the Java side
        // receives a map object. Java's put returns the previous value, which is why it is called
        // with a string return type.
        AndroidJavaObject map = new AndroidJavaObject("java.util.HashMap");
        foreach (KeyValuePair<string, string> kv in data)
        {
            map.Call<string>("put", kv.Key, kv.Value);
        }
        manager().Call("sendEventByMap", eventName, map);
    }

    public void sendSubAppName(string name)
    {
        manager().Call("sendSubAppName", name);
    }

    public void setDebugMode(bool isDebug)
    {
        manager().Call("setDebugMode", isDebug);
    }

    public bool getDebugMode()
    {
        return manager().Call<bool>("getDebugMode");
    }

    public void setUserProperty(string key, string value)
    {
        manager().Call("setUserProperty", key, value);
    }
}
