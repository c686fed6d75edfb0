// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): an interstitial that loads at once;
// Show says on stdout that it is shown, then the ad closes (OnAdClosed).
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd
	{
		readonly string m_strUnitId;
		bool m_bLoaded;

		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) { m_strUnitId = adUnitId; }

		public void LoadAd(AdRequest request) { m_bLoaded = true; }

		public bool IsLoaded() { return m_bLoaded; }

		public void Show()
		{
			m_bLoaded = false;
			Console.WriteLine("Ad: interstitial " + m_strUnitId + " shown");
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
