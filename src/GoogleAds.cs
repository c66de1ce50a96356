/*
 * Drives Google Mobile Ads for three formats: a rewarded video, an interstitial and a banner.
 * Start initializes the SDK and attaches handlers to the shared rewarded video instance.
 * RequestRewardedAds and RequestInterstitial load ads that ShowRewardedAds and ShowInterstitialAd
 * later show, and ShowRewardedAds falls back to the interstitial when no video is ready.
 * HandleOnAdRewarded passes a finished video to the game through GUIManager.RewardedVideoWatched;
 * apart from it and HandleInterstitialLoaded, the handlers only log.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class GoogleAds : MonoBehaviour
{
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideoAd;

    void Start()
    {
        string appId = "ca-app-pub-0000000000000000~0000000000";
        MobileAds.Initialize(appId);

        // RewardBasedVideoAd.Instance is one shared object, so each component whose Start runs
        // adds its own set of handlers to it.
        rewardBasedVideoAd = RewardBasedVideoAd.Instance;
        rewardBasedVideoAd.OnAdRewarded            += HandleOnAdRewarded;
        rewardBasedVideoAd.OnAdLoaded              += HandleRewardBasedVideoLoaded;
        rewardBasedVideoAd.OnAdFailedToLoad        += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideoAd.OnAdOpening             += HandleRewardBasedVideoOpened;
        rewardBasedVideoAd.OnAdStarted             += HandleRewardBasedVideoStarted;
        rewardBasedVideoAd.OnAdClosed              += HandleRewardBasedVideoClosed;
        rewardBasedVideoAd.OnAdLeavingApplication  += HandleRewardBasedVideoLeftApplication;


    }



    AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    public void ShowRewardedAds()
    {
        ShowRewardBasedAdd();
    }

    /// <summary>
    /// Loads into the shared instance; ShowRewardedAds shows the video only once IsLoaded is true.
    /// </summary>
    public void RequestRewardedAds()
    {
        string adUnitId = "ca-app-pub-0000000000000000/0000000001";

        this.rewardBasedVideoAd.LoadAd(new AdRequest.Builder().Build(), adUnitId);
    }

    private void ShowRewardBasedAdd()
    {
        if (rewardBasedVideoAd.IsLoaded())
        {
            rewardBasedVideoAd.Show();
        }
        else
        {
            // Falls back to an interstitial, which needs RequestInterstitial to have assigned the
            // field first.
            ShowInterstitialAd();
            Debug.LogError("rewarded video is not loaded yet");

        }
    }


    /// <summary>
    /// Destroying the previous banner first leaves this component with one banner view; the new one
    /// sits at the top with smart sizing.
    /// </summary>
    private void RequestBanner()
    {
        string adUnitId = "ca-app-pub-0000000000000001/0000000002";

        if (this.bannerView != null)
        {
            this.bannerView.Destroy();
        }

        this.bannerView = new BannerView(adUnitId, AdSize.SmartBanner,AdPosition.Top);

        // Register for ad events.
        this.bannerView.OnAdLoaded += this.HandleAdLoaded;
        this.bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
        this.bannerView.OnAdOpening += this.HandleAdOpened;
        this.bannerView.OnAdClosed += this.HandleAdClosed;
        this.bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;

        this.bannerView.LoadAd(CreateAdRequest());
    }

    /// <summary>
    /// Each call replaces the field with a fresh InterstitialAd and attaches handlers to that new
    /// object only.
    /// </summary>
    public void RequestInterstitial()
    {
        string adUnitId = "ca-app-pub-0000000000000000/0000000003";
        // Create an interstitial.
        this.interstitial = new InterstitialAd(adUnitId);

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Register for ad events.
        this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
        this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        this.interstitial.OnAdOpening += this.HandleInterstitialOpened;
        this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
        this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);
    }


    /// <summary>
    /// When no interstitial is ready yet, this only prints a message and shows nothing.
    /// </summary>
    public void ShowInterstitialAd()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            print("Interstitial is not ready yet");
        }
    }

    #region Banner callback handlers

    /// <summary>
    /// Banner handlers only print the event name, plus the error message on failure.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        print("HandleAdOpened event received");
    }



    public void HandleAdClosed(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }

    #endregion

    #region Inter callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        // loadedLevel 0 is the first scene in the build settings, so in other scenes a loaded
        // interstitial waits for ShowInterstitialAd.
        if (Application.loadedLevel == 0) //samo u mainMenu ga pokazuj
        {
            ShowInterstitialAd();
        }


        print("HandleInterstitialLoaded event received");
    }

    /// <summary>
    /// Interstitial handlers other than the loaded one just print.
    /// </summary>
    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        print("HandleInterstitialOpened event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        print("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }

    #endregion


    #region RewardBasedVideo Ad callbacks

    /// <summary>
    /// Rewarded video lifecycle handlers print only; no reward is granted in them.
    /// </summary>
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleRewardBasedVideoFailedToLoad event received with message: "
                            + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");
    }

    // Closed Event Handler:
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // Closing the video grants nothing; the reward reaches the game only through
        // HandleOnAdRewarded below.
        print("HandleRewardBasedVideoClosed event received");

    }

    


    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }

    #endregion

/// <summary>
/// Called by the SDK when the user earns the reward; forwards to GUIManager.RewardedVideoWatched
/// through GameManager.
/// </summary>
private void HandleOnAdRewarded(object sender, Reward reward)
    {
        GameManager.instance.guiManager.RewardedVideoWatched();

    }
}
