/*
 * Loads and shows a full-screen interstitial ad through the Google Mobile Ads API, reached
 * elsewhere via the static instance. Start requests the first ad only on a mobile platform with
 * network access, once training is complete and levels are not unlocked; otherwise the ad field
 * stays null. ShowInterstitial repeats the platform, network and unlock checks and shows only an
 * ad that has finished loading. Closing an ad destroys it and requests a replacement, so another
 * ad starts loading for the next show call.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdInterstitial : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; GameController and MenuController dereference it, so an instance must exist in
    /// the scene before they show an ad.
    /// </summary>
    public static AdInterstitial instance;
    InterstitialAd interstitial;

    public string AdUnitId;
    public string TestAdUnitId;

    public bool IsTest;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        if(Application.isMobilePlatform == true)
        {
            if(Application.internetReachability != NetworkReachability.NotReachable)
            {
                if(SaveController.instance.IsCompleteTraining == true)
                {
                    if(SaveController.instance.IsUnlockLevels == false)
                    {
                        RequestInterstitial();
                    }
                }
            }
        }
    }

    #region Event Method
    /// <summary>
    /// Builds a new InterstitialAd on each call, picking the test or live unit id by IsTest, and
    /// starts loading it; the old object is overwritten, so callers destroy it first, as
    /// HandleOnAdClosed does.
    /// </summary>
    public void RequestInterstitial()
    {
        string adUnitId;

        if (IsTest == true)
        {
            adUnitId = TestAdUnitId;
        }
        else
        {
            adUnitId = AdUnitId;
        }

        // Initialize an InterstitialAd.
        this.interstitial = new InterstitialAd(adUnitId);
        // Called when an ad request has successfully loaded.
        this.interstitial.OnAdLoaded += this.HandleOnAdLoaded;
        // Called when an ad request failed to load.
        this.interstitial.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;
        // Called when an ad is shown.
        this.interstitial.OnAdOpening += this.HandleOnAdOpened;
        // Called when the ad is closed.
        this.interstitial.OnAdClosed += this.HandleOnAdClosed;
        // Called when the ad click caused the user to leave the application.
        this.interstitial.OnAdLeavingApplication += this.HandleOnAdLeavingApplication;
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);
    }

    public void ShowInterstitial()
    {
        if (Application.isMobilePlatform == true)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if(IsLoaded() == true)
                {
                    if(SaveController.instance.IsUnlockLevels == false)
                    {
                        interstitial.Show();
                    }
                }
            }
        }     
    }

    /// <summary>
    /// False while no request has been made, so ShowInterstitial does nothing when Start skipped
    /// the request.
    /// </summary>
    public bool IsLoaded()
    {
        return interstitial != null && interstitial.IsLoaded();
    }

    public void HandleOnAdLoaded(object sender, System.EventArgs args)
    {
        
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        
    }

    public void HandleOnAdOpened(object sender, System.EventArgs args)
    {
        
    }

    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        // Destroy before requesting so the shown ad is released before the field is overwritten.
        interstitial.Destroy();

        RequestInterstitial();
    }

    public void HandleOnAdLeavingApplication(object sender, System.EventArgs args)
    {

    }
    
    private void OnDestroy()
    {
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
    }
    #endregion
}
