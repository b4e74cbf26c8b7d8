// Stand-in for the Heyzap ads SDK: Fetch makes an ad ready, Show prints it and, for a reward ad, tells the listener
// that it was watched to the end. Banners are printed when shown and hidden.
using UnityEngine;

namespace Heyzap
{
	public class HeyzapAds
	{
		public static void ShowMediationTestSuite()
		{
			Engine.Print("Ads: mediation test suite");
		}
	}

	public class HZInterstitialAd
	{
		static bool ready;

		public static void Fetch() { ready = true; }
		public static bool IsAvailable() { return ready; }

		public static void Show()
		{
			Engine.Print(ready ? "Ads: interstitial shown" : "Ads: no interstitial ready");
			ready = false;
		}
	}

	public class HZVideoAd
	{
		static bool ready;

		public static void Fetch() { ready = true; }
		public static bool IsAvailable() { return ready; }

		public static void Show()
		{
			Engine.Print(ready ? "Ads: video shown" : "Ads: no video ready");
			ready = false;
		}
	}

	public class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		static bool ready;
		static AdDisplayListener listener;

		/// <summary>
		/// In this stub, Fetch makes a reward ad available at once. The Heyzap SDK loads one over
		/// the network, so its IsAvailable turns true only later, or not at all.
		/// </summary>
		public static void Fetch() { ready = true; }
		public static bool IsAvailable() { return ready; }
		public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

		public static void Show()
		{
			if (!ready)
			{
				Engine.Print("Ads: no reward video ready");
				if (listener != null) listener("failed", null);
				return;
			}
			ready = false;
			Engine.Print("Ads: reward video shown");
			if (listener != null)
			{
				listener("show", null);
				listener("incentivized_result_complete", null);
				listener("hide", null);
			}
		}
	}

	public class HZBannerAd
	{
		static bool showing;

		public static void Show(string position)
		{
			if (showing) return;
			showing = true;
			Engine.Print("Ads: banner shown at " + position);
		}

		public static void Hide()
		{
			if (!showing) return;
			showing = false;
			Engine.Print("Ads: banner hidden");
		}
	}
}
