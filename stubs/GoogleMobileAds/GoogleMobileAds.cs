// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): banner views that print what they show.
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Bottom }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);
		public readonly int width, height;

		AdSize(int width, int height) { this.width = width; this.height = height; }
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";
		public readonly List<string> testDevices;

		AdRequest(List<string> testDevices) { this.testDevices = testDevices; }

		public class Builder
		{
			List<string> m_TestDevices = new List<string>();

			public Builder AddTestDevice(string deviceId) { m_TestDevices.Add(deviceId); return this; }
			public AdRequest Build() { return new AdRequest(m_TestDevices); }
		}
	}

	public class BannerView
	{
		string m_AdUnitId;
		AdSize m_Size;
		AdPosition m_Position;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			m_AdUnitId = adUnitId;
			m_Size = adSize;
			m_Position = position;
		}

		/// <summary>
		/// Shows no banner, unlike the SDK: it only logs, and marks the ad as a test ad whenever
		/// the request lists any test device.
		/// </summary>
		public void LoadAd(AdRequest request)
		{
			Debug.Log("[GoogleMobileAds] banner " + m_AdUnitId + " " + m_Size.width + "x" + m_Size.height + " shown at " + m_Position + (request.testDevices.Count > 0 ? " (test ad)" : ""));
		}

		public void Hide() { Debug.Log("[GoogleMobileAds] banner " + m_AdUnitId + " hidden"); }

		public void Destroy() { Debug.Log("[GoogleMobileAds] banner " + m_AdUnitId + " destroyed"); }
	}
}
