/*
 * Holds static game state shared across scenes: race progress, the PlayerPrefs key names, the ad
 * objects used by Ads, and lookup tables for maps, AI speeds and in-app product IDs.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class Global
{
    public static int sLapTotal = 0;
    public static bool sIsFinish = false;
    public static int sMap = 0;

    public static int sMaxLevel = 99;
	
    public static int sReward =0;

    public static string KEY_QUALITY = "KEY_QUALITY";
    public static string KEY_BEST = "KEY_BEST";
    public static string KEY_BEST_TIME = "KEY_BEST_TIME";
    public static string KEY_COINS = "KEY_COINS";
    public static string KEY_STAR = "KEY_STAR";
    public static string KEY_CAR = "KEY_CAR";
    public static string KEY_LEVEL = "KEY_LEVEL";

    public static string PACKAGE_NAME = "com.valriro.traffic.speed.racing";

    /// <summary>
    /// Created by Ads and stored here so that one banner and one interstitial persist across scene
    /// loads.
    /// </summary>
    public static BannerView bannerView;
    public static InterstitialAd interstitial;
    public static bool isFullLoaded = false;

    public static string[] PlayerNames = new string[] { "John Ceny", "Sakura", "Don Nguyen", "Yao Si", "Nedvěd", "Young Hee", "Özil" };

    public static string[] StateMap = new string[] { "CLASSIC", "ELIMINATION" };
   
    /// <summary>
    /// Map numbers played in elimination mode; ValriroUtil.maxCar compares sMap against these
    /// values.
    /// </summary>
    public static int[] EliminationMap = new int[] {5, 13,21, 29, 37, 45,53,61,69,77,85,93 };
    /// <summary>
    /// Has the same length as EliminationMap, which is 12 entries.
    /// </summary>
    public static int[] EliminationTime = new int[] { 210, 210, 240, 210, 210, 210, 225, 360 ,210,210,210,240};
    public static int[] AISpeed = new int[] { 70, 75, 70, 80, 75, 80, 80, 85,85 };

    /// <summary>
    /// Product IDs built by appending a suffix to PACKAGE_NAME.
    /// </summary>
    public static string[] SKU = new string[] {
        PACKAGE_NAME + ".1",
        PACKAGE_NAME + ".5",
        PACKAGE_NAME + ".20",
        PACKAGE_NAME + ".50"
    };

    /// <summary>
    /// Stays 0 until a banner loads and then becomes 1; Ads.HandleBannerLoaded sets it.
    /// </summary>
    public static int stateBannerAds = 0;
}
