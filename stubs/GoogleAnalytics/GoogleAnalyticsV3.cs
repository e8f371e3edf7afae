// Stand-in for the Google Analytics V3 plugin: records and prints the screens and events it is sent.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public List<string> screens = new List<string>();
	public List<string> events = new List<string>();

	public void LogScreen(string title)
	{
		screens.Add(title);
		Debug.Log("[GoogleAnalytics] screen " + title);
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		string e = eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value;
		events.Add(e);
		Debug.Log("[GoogleAnalytics] event " + e);
	}
}
