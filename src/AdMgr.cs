/*
 * Loads and shows Google Mobile Ads banner, interstitial and rewarded video ads, and opens store
 * pages, through a static Instance that Start assigns. Start requests all three formats. The
 * interstitial and rewarded video are requested again from their callbacks, so a fresh ad is
 * loading after each one is shown. Showing a rewarded video freezes the game by setting
 * Time.timeScale to 0; the callbacks restore it, and the close handler forwards any earned reward
 * to UnityAdMgr using the isSaveMe flag captured when the video was shown.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using System.Security.Cryptography;
using UnityEngine.UI;
using WordSearch;

public class AdMgr : MonoBehaviour {



    public BannerView bannerView;
    public static AdMgr Instance;
    public bool isTesting;
    private InterstitialAd interstitial;
    int counter = 0;
    public RewardBasedVideoAd rewardBasedVideo;
    /// <summary>
    /// Kept from showVdoAD until the close callback, where it decides which kind of reward
    /// UnityAdMgr is given.
    /// </summary>
    bool isSaveMe;
    /// <summary>
    /// Set by the reward callback and cleared once the close callback has passed the reward on, so
    /// a video closed before the reward fires grants nothing.
    /// </summary>
    bool isRewarded;


    // Use this for initialization
    void Start() {
        // Other scripts reach this object through Instance only after this Start has run.
        Instance = this;
        this.RequestBanner();
        this.RequestInterstitial();
         this.RequestRewardBasedVideo();
    }

    public void more()
    {
        My_UI_Mgr.Instance.onClick();
        string url = "https://play.google.com/store/apps/developer?id=Sample+Studio";
        

        Application.OpenURL(url);
    }

    public void rate() {
        My_UI_Mgr.Instance.onClick();
        string url = "https://play.google.com/store/apps/details?id=" + Application.identifier;
        Application.OpenURL(url);
    }
    private void RequestBanner() {

        String adUnitId = string.Empty;
        // isTesting chooses between the two unit IDs below.
        if (isTesting)
        {
            adUnitId = "ca-app-pub-3940256099942544/6300978111";
        }
        else {
            adUnitId = "YOUR_BANNER_AD_UNIT_ID";
        }

         // The banner sits at the bottom of the screen and starts loading at once; its handlers
         // are attached after LoadAd is called.
         bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
        // Called when an ad request failed to load.
        bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        // Called when an ad request loaded.
         bannerView.OnAdLoaded += HandleOnAdLoaded;
    }


public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
        // Handle the ad failed to load event.
    }


    public bool getAdAvailable()
    {
        return interstitial.IsLoaded();
    }

    public void RequestInterstitial()
    {



        string adUnitId = string.Empty;
        if (isTesting)
        {
            adUnitId = "ca-app-pub-3940256099942544/1033173712";
        }
        else
        {
            adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        }
        // Initialize an InterstitialAd.
        this.interstitial = new InterstitialAd(adUnitId);
        Debug.Log(adUnitId + " adunit");
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);

        // Each call builds a new InterstitialAd, so the handlers are attached to the new object;
        // the previous one was destroyed in HandleInterstitialClosed.
        this.interstitial.OnAdClosed += HandleInterstitialClosed;
        this.interstitial.OnAdOpening += HandleInterstitialOpen;
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        interstitial.OnAdLoaded += HandleOnAdLoaded;



    }

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        // A shown interstitial isn't reused: it is destroyed and a new one requested straight
        // away, so one is loading for the next showInterstitial.
        interstitial.Destroy();
        this.RequestInterstitial();
    }
    public void showInterstitial()
    {
        // Does nothing when no interstitial has finished loading, and the caller gets no signal of
        // that.
        if (interstitial != null &&  interstitial.IsLoaded()) {
            this.interstitial.Show();
        }
    }

    public void HandleInterstitialOpen(object sender, EventArgs args)
    {
        // The ad is on screen now; HandleInterstitialClosed destroys and replaces it.
    }

    

       


    public void showVdoAD(bool isSaveMe)
    {
        // Stored in the field because the reward is paid out later, from
        // HandleRewardBasedVideoClosed.
        this.isSaveMe = isSaveMe;
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
            // Pauses the game while the video plays; both the reward and the close handler set
            // timeScale back to 1.
            Time.timeScale = 0;
        }

    }

    private void RequestRewardBasedVideo()
    {
        string adUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";


        // Get singleton reward based video ad reference.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the rewarded video ad with the request.
        this.rewardBasedVideo.LoadAd(request, adUnitId);
        // Each handler is removed before it is added, so repeated requests on the singleton don't
        // subscribe it twice and run it twice per event.
        this.rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
    this.rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        this.rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
        this.rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
       
        this.RequestRewardBasedVideo();

        // Pays out only when the reward callback fired first; isSaveMe goes in as the second
        // argument and its opposite as the first.
        if (isRewarded)
        {
            UnityAdMgr.Instance.Rewarded(!isSaveMe, isSaveMe);
            isRewarded = false;
        }

        Time.timeScale = 1;

    }


  




    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        isRewarded = true;
        // Also starts loading the next video, as the close handler does.
        this.RequestRewardBasedVideo();

        Time.timeScale = 1;

    }


    
}
