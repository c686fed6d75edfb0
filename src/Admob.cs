/*
 * Loads and shows an interstitial ad only while the user's RemoveAds value is zero or less. Init
 * starts the first load, each close triggers a reload, and Display shows a loaded ad only if the
 * Show flag was set first.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class Admob : Singleton<Admob>
{
    private InterstitialAd m_rInterstitial;
    private bool m_bShow;

    public Admob() {}
    public bool Show { set { m_bShow = value; } }

    public override void Init()
    {
        Request();
    }

    public void Request()
    {
        string ID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

        if (Singleton<UserData>.Ref.RemoveAds <= 0)
        {
            m_rInterstitial = new InterstitialAd(ID);
            // Reloading on close keeps an ad ready for the next Display call.
            m_rInterstitial.OnAdClosed += (object rSender, System.EventArgs rArgs) =>
            {
                Request();
            };

            AdRequest rRequest = new AdRequest.Builder().Build();
            m_rInterstitial.LoadAd(rRequest);
        }
    }

    public void Display()
    {
        if (m_bShow)
        {
            if (Singleton<UserData>.Ref.RemoveAds <= 0)
            {
                if (m_rInterstitial.IsLoaded())
                {
                    m_rInterstitial.Show();
                }
            }

            // Cleared whether or not an ad appeared, so each Show = true allows one display
            // attempt.
            m_bShow = false;
        }
    }
}
