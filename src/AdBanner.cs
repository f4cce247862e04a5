using UnityEngine;
using GoogleMobileAds.Api;

public class AdBanner : MonoBehaviour
{
    BannerView bannerView;

    public string TestBannerId;
    public string BannerId;

    public bool IsTest;
    
    /// <summary>
    /// Start is public, so a repeat call only shows the existing banner instead of requesting a
    /// second one.
    /// </summary>
    public void Start()
    {
        #region Initialize Admob
        if (bannerView != null)
        {
            bannerView.Show();
        }
        else
        {
            // A banner is requested only on a mobile device that is online, after the tutorial,
            // and while levels are not unlocked; otherwise bannerView stays null and OnDestroy
            // does nothing.
            if (Application.isMobilePlatform == true)
            {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    if (SaveController.instance.IsCompleteTraining == true)
                    {
                        if (SaveController.instance.IsUnlockLevels == false)
                        {
                            // The empty callback means the request below is sent without waiting
                            // for initialization to finish.
                            MobileAds.Initialize(initStatus => { });

                            this.RequestBanner();
                        }
                    }
                }
            }
        }
        #endregion
    }

    #region Event Method
    private void RequestBanner()
    {
        string adUnitId;

        // IsTest picks between the two inspector ids; both must be set for the build they serve.
        if(IsTest == true)
        {
            adUnitId = TestBannerId;
        }
        else
        {
            adUnitId = BannerId;
        }

        // Create a 320x50 banner at the bottom of the screen.
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

        // Called when an ad request has successfully loaded.
        bannerView.OnAdLoaded += this.HandleOnAdLoaded;
        // Called when an ad request failed to load.
        bannerView.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;
        // Called when an ad is clicked.
        bannerView.OnAdOpening += this.HandleOnAdOpened;
        // Called when the user returned from the app after an ad click.
        bannerView.OnAdClosed += this.HandleOnAdClosed;
        // Called when the ad click caused the user to leave the application.
        bannerView.OnAdLeavingApplication += this.HandleOnAdLeavingApplication;

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the banner with the request.
        bannerView.LoadAd(request);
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
        
    }

    public void HandleOnAdLeavingApplication(object sender, System.EventArgs args)
    {
        
    }

    /// <summary>
    /// Destroys the banner when this object is destroyed, such as on a scene load.
    /// </summary>
    private void OnDestroy()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
    }
    #endregion
}
