/*
 * Drives ads and shared UI actions for a scene: a singleton MonoBehaviour that shows or hides a
 * bottom banner, loads an interstitial every few calls, plays named sounds, opens web pages and
 * switches scenes after a short delay. The banner and interstitial live in Global statics, so they
 * persist across scene loads. Each Ads instance attaches its own handlers to them and removes
 * those handlers in OnDestroy. The AdsOff button is shown while a banner is pending and hidden
 * once one has loaded, which is tracked through Global.stateBannerAds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class Ads : MonoBehaviour {
	/// <summary>
	/// Set in Awake to the most recently awakened instance; an earlier instance is overwritten, not
	/// destroyed.
	/// </summary>
	public static Ads Instance { get; private set; }
	/// <summary>
	/// Set true by hideBanner; HandleBannerLoaded reads it so that a banner which finishes loading
	/// after a hide request is hidden again.
	/// </summary>
	private bool isHide;
    /// <summary>
    /// Found by name in Awake and may be null; every use checks for that.
    /// </summary>
    private GameObject adsOff;
    private string adUnitId1 = "ca-app-pub-0000000000000000/0000000001";
    private string adUnitId2 = "ca-app-pub-0000000000000000/0000000002";
    private string android_ads1 = "ca-app-pub-0000000000000000/0000000003";
    private string android_ads2 = "ca-app-pub-0000000000000000/0000000004";
    void Awake (){
		Instance = this;
        adsOff = GameObject.Find("AdsOff");
        if(adsOff != null){
            // A scene button named AdsOff opens the store page through clickAds.
            adsOff.GetComponent<Button>().onClick.AddListener(() =>
            {
                clickAds();
            });
        }
		isHide = false; 
	}
    public void playClick()
    {
        GameObject sound = GameObject.Find("click");
        // The sound plays only when the MusicSound pref is 0, which is also what GetInt returns
        // when the pref was never set.
        if (sound != null && PlayerPrefs.GetInt("MusicSound") == 0)
        {
            sound.GetComponent<AudioSource>().Play();
        }
    }
    public void playSound(string name){
        GameObject sound = GameObject.Find(name);
        if (sound != null && PlayerPrefs.GetInt("MusicSound") == 0)
        {
            sound.GetComponent<AudioSource>().Play();
        }
    }
    public void clickAds(){
        Application.OpenURL("https://apps.developer.example/store");
    }
	/// <summary>
	/// A state of 1 or 2 opens a fixed page and 3 opens the store page; any other value only plays
	/// the click.
	/// </summary>
	public void clickWeb(int state){
		playClick();
		switch(state){
			case 1:
				Application.OpenURL("https://social.developer.example/profile");
				break;
			case 2:
				Application.OpenURL("https://video.developer.example/channel");
				break;
			case 3:
				clickAds();
				break;
		}
	}
	public void changeToPage(string name){
		// Restores normal time in case the game was paused with timeScale 0, because the scaled
		// WaitForSeconds in changePage would otherwise never finish.
		Time.timeScale = 1f;
		StartCoroutine(changePage(name));
	}
	private IEnumerator changePage(string name)
	{
		yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(name);
	}
    public void showAdsOff(){
        if (adsOff != null)
        {
            adsOff.SetActive(true);
        }
    }
    public void hideAdsOff(){
        if (adsOff != null)
        {
            adsOff.SetActive(false);
        }
    }
	
    /// <summary>
    /// Creates and loads the shared banner only once. On later calls it removes this instance's
    /// handlers before adding them again, so each event calls this instance once instead of piling
    /// up duplicate subscriptions.
    /// </summary>
    private void showAdmob()
    {
        adUnitId1 = android_ads1;
        if (Global.bannerView == null){
            Global.bannerView = new BannerView(adUnitId1, AdSize.SmartBanner, AdPosition.Bottom);
            AdRequest request1 = new AdRequest.Builder().Build();
            Global.bannerView.LoadAd(request1);
        }else{
            Global.bannerView.OnAdLoaded -= this.HandleBannerLoaded;
            Global.bannerView.OnAdFailedToLoad -= this.HandleBannerFailedLoaded;
        }
        
        Global.bannerView.OnAdLoaded += this.HandleBannerLoaded;
        Global.bannerView.OnAdFailedToLoad += this.HandleBannerFailedLoaded;
        Global.bannerView.Show();
        // If a banner already loaded earlier, the AdsOff button is hidden right away.
        if (Global.stateBannerAds == 1){
            hideAdsOff();
        }
    }
    public void showBanner()
    {
        showAdsOff();
        isHide = false;
        showAdmob();
    }
    public void hideBanner(){
        hideAdsOff();
        
        isHide = true;
        if (Global.bannerView != null)
        {
            Global.bannerView.Hide();
        }
    }
    /// <summary>
    /// Counts calls in the Ads pref and requests an interstitial on every size-th call. For
    /// example, with size 3 and a stored count of 2, the count becomes 3, resets to 0 and an ad is
    /// loaded. The ad is shown later by HandleAdLoaded, not here.
    /// </summary>
    public void showFullScreen(int size){
        adUnitId2 = android_ads2;

        int ads = PlayerPrefs.GetInt("Ads");
        ads++;
        if (ads >= size)
        {
            ads = 0;
			if (Global.interstitial == null){
				Global.interstitial = new InterstitialAd(adUnitId2);
			}else{
				Global.interstitial.OnAdLoaded -= this.HandleAdLoaded;
			}
			Global.interstitial.OnAdLoaded += this.HandleAdLoaded;
            AdRequest request2 = new AdRequest.Builder().Build();
            Global.interstitial.LoadAd(request2);
        }
        PlayerPrefs.SetInt("Ads", ads);
    }
    /// <summary>
    /// Shows the interstitial as soon as it finishes loading, whenever that happens.
    /// </summary>
    void HandleAdLoaded(object sender, EventArgs args)
    {
        Global.isFullLoaded = true;
        Global.interstitial.Show();
    }
	
    // The banner and interstitial are static and outlive this object, so its handlers leave with it.
    void OnDestroy(){
        if (Global.bannerView != null){
            Global.bannerView.OnAdLoaded -= this.HandleBannerLoaded;
            Global.bannerView.OnAdFailedToLoad -= this.HandleBannerFailedLoaded;
        }
        if (Global.interstitial != null){
            Global.interstitial.OnAdLoaded -= this.HandleAdLoaded;
        }
    }
	
    /// <summary>
    /// Drops the banner only if none has ever loaded, so the next showAdmob builds and requests a
    /// new one.
    /// </summary>
    private void HandleBannerFailedLoaded(object sender, EventArgs args)
    {
        if (Global.stateBannerAds == 0){
			Global.bannerView.Hide();
			Global.bannerView = null;
		}
    }
    private void HandleBannerLoaded(object sender, EventArgs args)
    {
        // Records that a banner has loaded; showAdmob and HandleBannerFailedLoaded both branch on
        // this value.
        Global.stateBannerAds = 1;
		// A hide requested while the banner was loading takes priority over showing it.
		if (isHide){
			hideBanner();
		}else{
			hideAdsOff();
		}
    }
}
