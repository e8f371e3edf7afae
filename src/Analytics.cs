/*
 * Starts the Unity Analytics SDK with the Inspector-set app id when the component starts. Log
 * sends a named custom event with its data and returns the SDK's result.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Cloud.Analytics;

public class Analytics : MonoBehaviour
{
    public string appId;

    void Start()
    {
        UnityAnalytics.StartSDK(appId);
    }

    public static AnalyticsResult Log(string eventName, IDictionary<string, object> data)
    {
        return UnityAnalytics.CustomEvent(eventName, data);
    }
}
