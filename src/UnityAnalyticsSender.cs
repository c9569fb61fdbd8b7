using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends one custom event to Unity Analytics whose data holds the value under the key "value".
/// </summary>
public class UnityAnalyticsSender
{
    public static void SendAnalytics(string eventName, string value)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["value"] = value;
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, dict);
    }
}
