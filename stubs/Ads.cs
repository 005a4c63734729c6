// Stand-ins for the game's ad scripts (AdMob, Chartboost and Unity Ads), ad services that can't be
// had here: each prints the ad it would show or hide, and does nothing else.
using UnityEngine;

public class AdsController
{
    public static AdsController instance = new AdsController();

    public void ShowBannerTL() => Debug.Log("Ad: banner top left");

    public void ShowBannerBR() => Debug.Log("Ad: banner bottom right");

    public void ShowIntertestial() => Debug.Log("Ad: interstitial");

    public void ShowChartBoost() => Debug.Log("Ad: Chartboost");

    public void ShowUnityAds() => Debug.Log("Ad: Unity Ads");
}

public class AdmobScript
{
    public static AdmobScript instance = new AdmobScript();

    public void HideBannerView() => Debug.Log("Ad: banner hidden");
}

public class UnityAdsHelper
{
    public static UnityAdsHelper instance = new UnityAdsHelper();

    public void ShowAd() => Debug.Log("Ad: Unity Ads video");
}
