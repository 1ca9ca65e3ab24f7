using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Persistent singleton that owns every ad. Rewards go to a revive or to coins, depending on the
/// static isRevive.
/// </summary>
public class AdManager : MonoBehaviour {

	BannerView dorrolixBanner;
    BannerView dorrolixBanner2;
	InterstitialAd dorrolixInter;
	RewardBasedVideoAd rewardBasedVideo;
    public static AdManager instance;

    void Awake() {

        //Check if instance already exists
        if (instance == null) {
            //if not, set instance to this
            instance = this;
            // Survives scene loads so the banners and the reward subscription stay with this one
            // instance.
            DontDestroyOnLoad(gameObject);
        }

        //If instance already exists and it's not this:
        else if (instance != this) {
            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of an AdManager.
            Destroy(gameObject);
            return;
        }

    }



	// Use this for initialization
	void Start () {

		string appId = "YOUR_ADMOB_APP_ID";

		MobileAds.Initialize (appId);

        isRevive = false;
		// A second AdManager is destroyed in Awake, but Start still runs that frame: it only
		// clears isRevive on the scene load.
		if (instance != this) return;
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
		
		requestBanner ();
        requestBanner2();
		requestInter ();
		RequestRewardedVideo();


	}

	private void requestBanner()
	{

        string AD_UNIT_ID = "YOUR_BANNER_AD_UNIT_ID";

        // Create a 320x50 banner at the bottom of the screen.
        dorrolixBanner = new BannerView (AD_UNIT_ID, AdSize.Banner, AdPosition.Bottom);


		AdRequest request = new AdRequest.Builder ().Build ();

		dorrolixBanner.LoadAd (request);

		dorrolixBanner.OnAdLoaded += HandleOnAdLoaded;
	}

    private void requestBanner2() {

        string AD_UNIT_ID = "YOUR_BANNER2_AD_UNIT_ID";

        // Create a 320x50 banner at the top of the screen.
        dorrolixBanner2 = new BannerView(AD_UNIT_ID, AdSize.Banner, AdPosition.Top);


        AdRequest request = new AdRequest.Builder().Build();

        dorrolixBanner2.LoadAd(request);

        dorrolixBanner2.OnAdLoaded += HandleOnAdLoaded2;
    }
    public void requestInter()
	{

        string AD_UNIT_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        


        // Create an interstitial.
        dorrolixInter = new InterstitialAd (AD_UNIT_ID);

		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder ().Build ();

		// Load the interstitial with the request.
		dorrolixInter.LoadAd (request);

	}


	public void RequestRewardedVideo()
	{
        
        string AD_UNIT_ID = "YOUR_REWARDED_AD_UNIT_ID";

        AdRequest request = new AdRequest.Builder().Build();

        rewardBasedVideo.LoadAd(request, AD_UNIT_ID);
	}

	public void showInterAD()
	{
		if (dorrolixInter.IsLoaded ()) {
			dorrolixInter.Show ();
		}
        // An interstitial can be shown only once, so a new one is requested after every show
        // attempt, whether it was shown or not.
        requestInter();
	}

	public bool rewardedAdLoaded()
	{
	    	// When no video is ready, a load is queued so a later check can return true.
	    	if (rewardBasedVideo.IsLoaded()) {
			return true;
		}
		RequestRewardedVideo ();
		return false;
	}

	public void showRewardedAD()
	{

        if (!rewardBasedVideo.IsLoaded())
        {
            RequestRewardedVideo();
        }

		rewardBasedVideo.Show();
		RequestRewardedVideo ();
	}

    public static bool isRevive = false;

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
		RequestRewardedVideo ();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {

        // Callers must set isRevive before showing the video. When true, the revive flag is set
        // and no coins are given.
        if (isRevive)
        {
            GameManager.rewarded = true;
            isRevive = false;
        }
        else
        {
            int coins = PlayerPrefs.GetInt("Coins", 0);

            // Amount is a double and the cast truncates, so 10.9 gives 10 coins.
            coins += (int)args.Amount;

            PlayerPrefs.SetInt("Coins", coins);

            // Assumes a MenuManager exists in the current scene.
            FindObjectOfType<MenuManager>().refreshCoins();
        }

        RequestRewardedVideo ();
    }

	void HandleOnAdLoaded(object a, System.EventArgs args){
		dorrolixBanner.Show ();
	}

    void HandleOnAdLoaded2(object a, System.EventArgs args) {
        // The top banner stays hidden once loaded until showBanner2 is called.
        dorrolixBanner2.Hide();
    }

    public void showBanner(){
		dorrolixBanner.Show ();
	}
	public void hideBanner()
	{
		dorrolixBanner.Hide();
	}

    public void showBanner2() {
        dorrolixBanner2.Show();
    }
    public void hideBanner2() {
        dorrolixBanner2.Hide();
    }
}
