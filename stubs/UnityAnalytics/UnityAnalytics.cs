// Stand-in for Unity Cloud Analytics (UnityEngine.Cloud.Analytics): records custom events once the SDK is started.
using System.Collections.Generic;

namespace UnityEngine.Cloud.Analytics
{
	public enum AnalyticsResult { Ok, NotInitialized }

	public static class UnityAnalytics
	{
		public static readonly List<KeyValuePair<string, IDictionary<string, object>>> events = new List<KeyValuePair<string, IDictionary<string, object>>>();
		static bool s_Started;

		static UnityAnalytics()
		{
			Engine.resetting += () =>
			{
				events.Clear();
				s_Started = false;
			};
		}

		public static AnalyticsResult StartSDK(string appId)
		{
			s_Started = true;
			Debug.Log("[UnityAnalytics] started " + appId);
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			if (!s_Started)
				return AnalyticsResult.NotInitialized;
			// Events stay in this list and the log and are never sent, unlike the service, which
			// uploads them.
			events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
			var parts = new List<string>();
			if (eventData != null)
				foreach (var kv in eventData)
					parts.Add(kv.Key + "=" + kv.Value);
			Debug.Log("[UnityAnalytics] " + customEventName + " " + string.Join(", ", parts));
			return AnalyticsResult.Ok;
		}
	}
}
