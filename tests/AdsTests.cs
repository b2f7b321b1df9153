/*
 * Drives the game through its ad flow with scripted commands and checks the ad service's printed
 * log. It covers the banner shown on screens and hidden in races, interstitials after finishes and
 * on every third request, web and store links, and click and win sounds gated by the MusicSound
 * pref. Counts come from regex matches over everything printed since the test began.
 */
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
    static int Count(string printed, string pattern) => Regex.Matches(printed, pattern).Count;

    [Fact]
    public void BannerShowsOnScreensHidesInRacesAndInterstitialFollowsEachFinish()
    {
        Load("Splash");
        // Splash hands over to Home between 0.45 s and 0.55 s. AdsOff is still present on the next
        // frame and gone once the banner has reported shown.
        Do("wait 0.52", "wait 0.02");
        Assert.Equal("Home", Scene);
        Assert.NotNull(Find("AdsOff"));
        Do("wait 0.02");
        Assert.Null(Find("AdsOff"));
        Assert.Matches(@"BannerView \S+ shown\n$", Printed);

        Global.sMap = 1;
        Load("Main 0");
        Do("wait 0.1");
        // Only sound lines may follow the hide message, so nothing shows the banner again while
        // the race starts.
        Assert.Matches(@"BannerView \S+ hidden\n(sound: .*\n)*$", Printed);
        Do("call Script clickPause", "call Script clickPause");
        Do("call Script finish", "wait 0.02");
        Do("call Script finish", "wait 0.02");
        // Two pause toggles and two finishes together print exactly two interstitials, one per
        // finish.
        Assert.Equal(2, Count(Printed, "InterstitialAd .* shown"));

        Do("call Ads clickWeb 1", "call Ads clickWeb 2", "call Ads clickWeb 3");
        Assert.Equal(3, Count(Printed, "open: https://"));
        // With time frozen, changeToPage must put timeScale back to 1 at once and switch to Store
        // only after 0.45 to 0.55 s.
        Time.timeScale = 0;
        Ads.Instance.changeToPage("Store");
        Do("wait 0.45");
        Assert.Equal(("Main 0", 1f), (Scene, Time.timeScale));
        Do("wait 0.1");
        Assert.Equal("Store", Scene);

        // The service reloads the banner on a later screen: the race's hidden state must not hide it.
        Load("Menu");
        Do("wait 0.05");
        // Output before this offset is ignored, so the race's earlier hidden line cannot match.
        int shownAt = Printed.Length;
        Global.bannerView.LoadAd(new AdRequest.Builder().Build());
        Do("wait 0.05");
        Assert.DoesNotContain("hidden", Printed.Substring(shownAt));
    }

    [Fact]
    public void AFailedFirstBannerIsDroppedAndTheAdsOffButtonOpensTheStore()
    {
        // With no fill, the first banner request fails, the banner reference stays null, and
        // AdsOff remains as a link to the store.
        Ad.noFill = true;
        FirstStart();
        Assert.Null(Global.bannerView);
        Assert.NotNull(Find("AdsOff"));
        Do("click AdsOff");
        Assert.Contains("open: https://apps.developer.example/store", Printed);

        Ad.noFill = false;
        Load("Menu");
        Do("wait 0.05");
        // Once a banner loads, stateBannerAds becomes 1 and AdsOff is removed.
        Assert.Equal((true, 1), (Global.bannerView != null, Global.stateBannerAds));
        Assert.Null(Find("AdsOff"));
        var banner = Global.bannerView;
        Ad.noFill = true;
        Load("Home");
        Do("wait 0.05");
        // A banner already held is kept across scenes, and a later no-fill neither drops nor
        // replaces it.
        Assert.Same(banner, Global.bannerView);
    }

    [Fact]
    public void InterstitialLoadsEverySizethCallAndSoundsPlayOnlyWhileSoundIsOn()
    {
        FirstStart();
        // Five requests with argument 3 show one interstitial and leave the Ads pref at 2, the two
        // calls after the one that showed.
        for (int i = 0; i < 5; i++) Ads.Instance.showFullScreen(3);
        Do("wait 0.02");
        Assert.Equal((1, 2), (Count(Printed, "InterstitialAd .* shown"), PlayerPrefs.GetInt("Ads")));

        Ads.Instance.playClick();
        Ads.Instance.playSound("win");
        // MusicSound 1 means sound off, as the pause menu's SOUND: OFF also shows, so only the
        // first click and win are printed.
        PlayerPrefs.SetInt("MusicSound", 1);
        Ads.Instance.playClick();
        Ads.Instance.playSound("win");
        Assert.Equal((1, 1), (Count(Printed, "sound: click"), Count(Printed, "sound: win")));
    }
}
