// Stand-in for the native share plugin (namespace Core): SHARE_SERVICES names the device's share services (for example SHARE_SERVICES=Twitter); unset, there are none and the game takes its web path.
using System;
using UnityEngine;

namespace Core
{
	public enum ServiceType { Twitter, Facebook }

	public static class Native
	{
		public static bool IsServiceAvailable(ServiceType service)
		{
			var services = (Environment.GetEnvironmentVariable("SHARE_SERVICES") ?? "").Split(',', ' ');
			return Array.Exists(services, s => s.Equals(service.ToString(), StringComparison.OrdinalIgnoreCase));
		}

		public static void PresentSocialComposeView(ServiceType service, string message, Texture2D image)
		{
			Debug.Log("[Native] " + service + " share sheet: " + message);
		}
	}
}
