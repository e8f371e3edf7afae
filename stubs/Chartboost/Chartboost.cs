// Stand-in for the Chartboost ad SDK: interstitials print when shown and close on the back key or a tap.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation GameOver = new CBLocation("Game Over");
		public readonly string name;

		CBLocation(string name) { this.name = name; }

		public override string ToString() { return name; }
	}

	public static class Chartboost
	{
		class Runner : MonoBehaviour
		{
			void LateUpdate()
			{
				if (s_Shown == null || Time.frameCount <= s_ShownFrame)
					return;
				CBLocation l = s_Shown;
				if (Input.GetKeyDown(KeyCode.Escape))
					Close("closed");
				else if (Array.Exists(Input.touches, t => t.phase == TouchPhase.Ended))
				{
					Close("clicked");
					if (didClickInterstitial != null)
						didClickInterstitial(l);
				}
			}
		}

		public static event Action<CBLocation> didClickInterstitial;
		public static event Func<CBLocation, bool> shouldDisplayInterstitial;

		static HashSet<CBLocation> s_Cached = new HashSet<CBLocation>();
		static CBLocation s_Shown;
		static int s_ShownFrame;
		static Runner s_Runner;

		static Chartboost()
		{
			Engine.resetting += () =>
			{
				didClickInterstitial = null;
				shouldDisplayInterstitial = null;
				s_Cached.Clear();
				s_Shown = null;
			};
		}

		public static void cacheInterstitial(CBLocation location)
		{
			s_Cached.Add(location);
			Debug.Log("[Chartboost] interstitial cached at " + location);
		}

		/// <summary>
		/// Nothing is drawn, unlike the SDK's full-screen ad: it only logs, and from the next frame
		/// on the runner closes it on Escape or on any ended touch, which counts as a click.
		/// </summary>
		public static void showInterstitial(CBLocation location)
		{
			if (shouldDisplayInterstitial != null)
				foreach (Func<CBLocation, bool> f in shouldDisplayInterstitial.GetInvocationList())
					if (!f(location))
						return;
			if (!s_Runner)
			{
				var go = new GameObject("Chartboost");
				UnityEngine.Object.DontDestroyOnLoad(go);
				s_Runner = go.AddComponent<Runner>();
			}
			s_Shown = location;
			s_ShownFrame = Time.frameCount;
			Debug.Log("[Chartboost] interstitial shown at " + location + (s_Cached.Remove(location) ? " (cached)" : ""));
		}

		public static bool isAnyViewVisible() { return s_Shown != null; }

		static void Close(string how)
		{
			Debug.Log("[Chartboost] interstitial " + how);
			s_Shown = null;
		}
	}
}
