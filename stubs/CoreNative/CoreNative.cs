// Stand-in for the native share plugin (namespace Core): no native service here, so the game takes its web path.
using UnityEngine;

namespace Core
{
	public enum ServiceType { Twitter, Facebook }

	public static class Native
	{
		public static bool IsServiceAvailable(ServiceType service) { return false; }

		public static void PresentSocialComposeView(ServiceType service, string message, Texture2D image)
		{
			Debug.Log("[Native] " + service + " share sheet: " + message);
		}
	}
}
