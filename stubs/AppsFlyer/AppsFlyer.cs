// Stand-in for the AppsFlyer attribution SDK: tracks the app launch once the dev key and app id are set.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
	public static readonly List<string> tracked = new List<string>();
	static string s_Key, s_AppId;

	static AppsFlyer()
	{
		Engine.resetting += () =>
		{
			tracked.Clear();
			s_Key = s_AppId = null;
		};
	}

	public static void setAppsFlyerKey(string key) { s_Key = key; }

	public static void setAppID(string appId) { s_AppId = appId; }

	public static void trackAppLaunch()
	{
		if (string.IsNullOrEmpty(s_Key) || string.IsNullOrEmpty(s_AppId))
		{
			Debug.Log("[AppsFlyer] launch not tracked: dev key or app id missing");
			return;
		}
		tracked.Add("launch " + s_AppId);
		Debug.Log("[AppsFlyer] launch tracked for " + s_AppId);
	}
}
