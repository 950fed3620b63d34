/*
 * Holds static identifier strings for the banner, interstitial and app IDs of several ad networks.
 * The component has no behaviour of its own, and three of the fields are readonly while the rest
 * can be reassigned at run time.
 */
using UnityEngine;

public class AddIds : MonoBehaviour
{
    public static string AdmobBannerId = "YOUR_ADMOB_BANNER_ID";
    public static string AdmobInterstitialId = "YOUR_ADMOB_INTERSTITIAL_ID";
    public static string AdmobappID = "YOUR_ADMOB_APP_ID";
    public static string UnityAdId = "YOUR_UNITY_ADS_GAME_ID";
    public static readonly string audianceNetworkBanner = "YOUR_AUDIENCE_NETWORK_BANNER_ID";
    public static readonly string audianceNetworkInterstitial = "YOUR_AUDIENCE_NETWORK_INTERSTITIAL_ID";
    public static readonly string IronSourceAppID = string.Empty;
}
