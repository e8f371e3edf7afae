// Stand-in for the Facebook SDK: Init calls its callback at once, ActivateApp prints.
using UnityEngine;

namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isGameShown);

	public static class FB
	{
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity) { onInitComplete(); }

		public static void ActivateApp() { Debug.Log("[Facebook] app activated"); }
	}
}

namespace Facebook.MiniJSON
{
	public static class Json { }
}
