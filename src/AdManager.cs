#region Using
using System;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
#endregion

public class AdManager : MonoBehaviour
{
    #region Static And Constants
    private static bool _adColony = false;
    private static bool _vungle = false;
    private static bool _chartboost = false;
	private static bool _unityAds = false;

        // AdColony app id
        private static string AdColonyAppId = "YOUR_ADCOLONY_APP_ID";
        // video zones key 
        private static string AdColonyVideoZone = "YOUR_ADCOLONY_VIDEO_ZONE_ID";
        private static string AdColonyV4VCZone = "YOUR_ADCOLONY_V4VC_ZONE_ID";
        // app version
        private static string AdColonyAppVersion = "version:1.0,store:google";
        #endregion
    #region Public Events
    public static event Action<bool> OnAdFinished; 
    public static event Action<bool, int> OnMotivatedAdFinished;
    #endregion
    #region Public Enums
    #endregion
    #region Public Fields
    public static AdManager _instance;
    #endregion
    #region Public Exposed Fields
    public bool _AdColony = true;
    public bool _Vungle = true;
    public bool _Chartboost = true;
    public bool _UnityAds = true;
    public bool _debug = true;

    #endregion
    #region Private Fields
    #endregion
    #region Initialization
    
    private void Initialize()
    {
        // singleton
        if (_instance == null)
        {
            _instance = this;
        }

        if (_instance != this)
        {
            Logger.Instance.Log("Destroying excessive AdManager");
            Destroy (gameObject);
            return;
        }

        _adColony = _AdColony;
        _vungle  = _Vungle;
        _chartboost = _Chartboost;
		_unityAds = _UnityAds;

        // AdColony
        if (_adColony)
        {
            Logger.Instance.Log("Initializing AdColony");
            AdColony.OnVideoFinished += OnAdColonyVideoFinished;
            AdColony.OnV4VCResult += OnAdcolonyV4VCResult;
            AdColony.Configure(AdColonyAppVersion, AdColonyAppId, new string[] { AdColonyVideoZone, AdColonyV4VCZone });
        }

        // Vungle
        if (_vungle)
        {
            Logger.Instance.Log("Initializing vungle");
			VungleAndroid.init(VungleAppId);
#if UNITY_ANDROID
            VungleAndroidManager.onVideoViewEvent 	+= OnVungleSDKwillCloseAdEvent;
#endif
        }

        // Chartboost
        if (_chartboost)
        {
            Logger.Instance.Log("Initializing chartboost");
            Chartboost.didDismissInterstitial += OnChartboostDidDismissInterstitial;
            Chartboost.didFailToLoadInterstitial += OnChartboostDidFailToLoadInterstitial;
            Chartboost.didCompleteRewardedVideo += OnChartboostDidCompleteRewardedVideo;
            Chartboost.shouldDisplayRewardedVideo += OnChartboostShouldDisplayRewardedVideo;
            Chartboost.cacheInterstitial(CBLocation.Default);
            Chartboost.cacheRewardedVideo(CBLocation.Default);
        }
    }
    #endregion

	private string VungleAppId = "YOUR_VUNGLE_APP_ID";

    #region MonoBehaviour Methods
    void Awake()
    {
        Initialize();

        DontDestroyOnLoad(gameObject);
    }
    #endregion
    #region Public Methods

    // OnDestroy might be a bit dangerous RIGHT NOW
    void OnDestroy()
    {
        if (_adColony)
        {
            AdColony.OnVideoFinished -= OnAdColonyVideoFinished;
            AdColony.OnV4VCResult -= OnAdcolonyV4VCResult;
        }

        if (_vungle)
        {
#if UNITY_ANDROID            
            // Vungle
            VungleAndroidManager.onVideoViewEvent -= OnVungleSDKwillCloseAdEvent;
#endif
        }

        if (_chartboost)
        {
            // Chartboost
            Chartboost.didDismissInterstitial -= OnChartboostDidDismissInterstitial;
            Chartboost.didFailToLoadInterstitial -= OnChartboostDidFailToLoadInterstitial;
            Chartboost.didCompleteRewardedVideo -= OnChartboostDidCompleteRewardedVideo;
            Chartboost.shouldDisplayRewardedVideo -= OnChartboostShouldDisplayRewardedVideo;
        }
    }
    
    public static void ShowInterstitialVideo()
    {
        // try to show AdColony
        if (ShowAdColonyInterstitial())
        {
            return;
        }

        // try to show Vungle
        if (ShowVungleInterstitial())
        {
            return;
        }

        // try to show Chartboost
        if (ShowChartboostInterstitial())
        {
            return;
        }

		// try to show unityads
		if(ShowUnityAdsInterstitial())
		{
			return;
		}
    }

    public static void ShowMotivatedVideo()
    {
        // mute sound
        SoundManager.Mute(true);
        // try to show AdColony
        if (_adColony && AdColony.IsV4VCAvailable(AdColonyV4VCZone))
        {
            AdColony.ShowV4VC(false, AdColonyV4VCZone);
            return;
        }

        if (_chartboost && Chartboost.hasRewardedVideo (CBLocation.Default))
        {
            Chartboost.showRewardedVideo (CBLocation.Default);
            return;
        }

        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = OnUnityAdsMotivatedVideoFinish };
            Advertisement.Show("rewardedVideo", options);
        }

        // unmute sound 
        SoundManager.Mute(false);
    }
    #endregion
    #region Public Properties
    public static bool ShowAdColonyInterstitial()
    {
        Logger.Instance.Log("Trying to show AdColony");
        if (AdColony.IsVideoAvailable (AdColonyVideoZone) && _adColony)
        {
            SoundManager.Mute(true);
            AdColony.ShowVideoAd (AdColonyVideoZone);
            return true;
        }

        return false;
    }

	public static bool ShowVungleInterstitial()
	{
		Logger.Instance.Log("Trying to show Vungle");    
        if (VungleAndroid.isVideoAvailable() && _vungle)
        {
            SoundManager.Mute(true);
            VungleAndroid.playAd(false, string.Empty);
            return true;
        }
		
		return false;
	}

    public static bool ShowUnityAdsInterstitial()
    {
        Logger.Instance.Log("Trying to show Chartboost: " + Chartboost.hasInterstitial (CBLocation.Default));       
		if(_unityAds && Advertisement.isSupported && Advertisement.IsReady())
		{
			SoundManager.Mute(true);
			Advertisement.Show();
			return true;
		}		

		return false;
    }

    public static bool ShowChartboostInterstitial()
    {
        Logger.Instance.Log("Trying to show Chartboost: " + Chartboost.hasInterstitial (CBLocation.Default));       
        if (Chartboost.hasInterstitial (CBLocation.Default) && _chartboost)
        {
            SoundManager.Mute(true);
            Chartboost.showInterstitial (CBLocation.Default);
            return true;
        }

        return false;
    }

    public static bool IsMotivatedVideoAvailable
    {
        get
        {
            return (_adColony && AdColony.IsV4VCAvailable(AdColonyV4VCZone))
                    || (_chartboost && Chartboost.hasRewardedVideo (CBLocation.Default))
				    || (_unityAds && Advertisement.isSupported && Advertisement.IsReady("rewardedVideo"));
        }
    }
    
    public static bool IsInterstitialVideoAvailable
    {
        get
        {             
			return (_adColony && AdColony.IsVideoAvailable (AdColonyVideoZone)) || (_vungle && Vungle.isAdvertAvailable()) || (_chartboost && Chartboost.hasInterstitial (CBLocation.Default) || _unityAds && Advertisement.isSupported && Advertisement.IsReady());
        }
    }

    public static bool IsAdColonyInterstitialAvailable
    {
        get
        {
            return _adColony && AdColony.IsVideoAvailable (AdColonyVideoZone);
        }
    }

    public static bool IsVungleInterstitialAvailable
    {
        get
        {
            return  _vungle && Vungle.isAdvertAvailable();
        }
    }

    public static bool IsChartboostInterstitialAvailable
    {
        get
        {
            return _chartboost && Chartboost.hasInterstitial (CBLocation.Default);
        }
    }
    #endregion
    #region Private And Protected Methods
    private void OnAdColonyVideoFinished (bool shown)
    {        
        // turn on sound
        SoundManager.Mute(false);
        if (OnAdFinished != null)
        {
            OnAdFinished (shown);
        }
    }

    private void OnAdcolonyV4VCResult(bool success, string name, int amount)
    {
        Screen.orientation = ScreenOrientation.Portrait;
        Screen.orientation = ScreenOrientation.AutoRotation;

        // turn on sound
        SoundManager.Mute(false);
        if (OnMotivatedAdFinished != null)
        {
            OnMotivatedAdFinished (success, amount);
        }
    }
    
    // Vungle
    private void OnVungleSDKwillCloseAdEvent(double watched, double total)
    {
        // turn sound on
        SoundManager.Mute(false);
        if (OnAdFinished != null)
        {
#if UNITY_ANDROID
            OnAdFinished (Math.Abs(total - watched) < 0.1);
#endif
        }
    }

    // Chartboost
    private void OnChartboostDidCompleteRewardedVideo(CBLocation location, int reward) {
        // turn sound on
        SoundManager.Mute(false);

        if (OnMotivatedAdFinished != null)
        {
            OnMotivatedAdFinished (true, reward);
        }
    }
    
    private void OnChartboostDidDismissInterstitial(CBLocation location) {
        // turn sound on
        SoundManager.Mute(false);
        
        if (OnAdFinished != null)
        {
            OnAdFinished (true);
        }
    }

    private void OnChartboostDidFailToLoadInterstitial(CBLocation location, CBImpressionError error) {
        // turn sound on
        SoundManager.Mute(false);
        
        if (OnAdFinished != null)
        {
            OnAdFinished (false);
        }
    }

    private bool OnChartboostShouldDisplayRewardedVideo(CBLocation location) {
        return true;
    }

    // Unity ads sdk
    private static void OnUnityAdsMotivatedVideoFinish(ShowResult result)
    {
        // turn sound on
        SoundManager.Mute(false);
        
        // show motivated video reward
        if (OnMotivatedAdFinished != null && result == ShowResult.Finished)
        {
            OnMotivatedAdFinished (true, 10);
        }

        // skipped
        if (OnMotivatedAdFinished != null && result != ShowResult.Finished)
        {
            OnMotivatedAdFinished (false, 0);
        }
    }

    #endregion
    #region UI event handlers
    #endregion
}
