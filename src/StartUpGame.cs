/*
 * Boot sequence for the first scene. Awake fixes the resolution on Android, chooses the tk2d asset
 * platform and locks portrait auto-rotation. It then sets frame rate and sleep, sets the save data
 * path, may show the rating prompt, loads preferences, caches an ad and requests Android package
 * info. Start applies the saved audio volumes and loads LevelToLoad.
 */
using UnityEngine;
using ChartboostSDK;

public class StartUpGame : MonoBehaviour
{
	
	#region Public Fields
	public string LevelToLoad;
	#endregion
	
	#region Monobehavior Methods
	// Use this for initialization
	void Awake ()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(!DeviceInfo.IsOniPad)
			{
				int height = Screen.height;
				float aspectRatio = (9f / 16f);
				// Width is derived from the screen height for a 9:16 portrait ratio, so a height
				// of 1920 gives a width of 1080.
				Screen.SetResolution((int)(height * aspectRatio),height,true);
			}
			else
			{
				int height = Screen.height;
				float aspectRatio = (3f / 4f);
				Screen.SetResolution((int)(height * aspectRatio),height,true);
			}
		}
		
		// Load the 4x version if it's an iPad
		if(DeviceInfo.IsOniPad)
		{
			if(DeviceInfo.IsRetina)
			{
				// An iPad with retina uses 4x assets, an iPad or a retina phone uses 2x, and any
				// other device uses 1x.
				tk2dSystem.CurrentPlatform = "4x";
			}
			else
			{
				tk2dSystem.CurrentPlatform = "2x";
			}
		}
		else
		{
			if(DeviceInfo.IsRetina)
			{
				tk2dSystem.CurrentPlatform = "2x";
			}
			else
			{
				tk2dSystem.CurrentPlatform = "1x";
			}
		}
		
		Screen.fullScreen = true;
		
		// Auto Orientations
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = true;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToLandscapeLeft = false;
		
		Screen.orientation = ScreenOrientation.AutoRotation;
		ImmersiveMode.AddCurrentActivity();
		Application.targetFrameRate = 60;
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		
		GameStateUtil.SetDataPath(Application.persistentDataPath);
		
		if(ReviewRequestPlugin.ShouldAskForReviewAtLaunch())
		{
			ReviewRequestPlugin.AskForReview();
		}

		
		Preferences._LoadPreferences(); 
		
		if(Preferences.IsFirstRunOnThisVersion())
		{
			Preferences.OnFirstRunForVersion();
		}
		
		SetupAds();
		
		AndroidAppInfoLoader.instance.addEventListener (AndroidAppInfoLoader.PACKAGE_INFO_LOADED, OnAndroidPackageInfoLoaded);
		AndroidAppInfoLoader.instance.LoadPackageInfo();
	}
	
	private void SetupAds()
	{
		if(Preferences.ShouldShowAd())
		{
			Chartboost.cacheInterstitial(CBLocation.TurnComplete);
		}
	}
	
	void OnAndroidPackageInfoLoaded()
	{
		// Unsubscribes first so the build info is set once per load.
		AndroidAppInfoLoader.instance.removeEventListener(AndroidAppInfoLoader.PACKAGE_INFO_LOADED, OnAndroidPackageInfoLoaded);
		PackageAppInfo info = AndroidAppInfoLoader.instance.PacakgeInfo;
		CoreUtil.SetBuildInfo (info.versionName,info.versionCode);
	}
	
	// Use this for initialization
	void Start ()
	{
		AudioService.instance.setMusicVolume(Preferences.GetMusicVolume());
		AudioService.instance.setSFXVolume(Preferences.GetSFXVolume());
		
		LoadLevel(LevelToLoad);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	#endregion
	
	#region Public Methods
	public static void LoadLevel(string level)
	{
		// Time.timeScale is global and survives scene loads, so both scales are reset to 1 before
		// loading; this keeps a paused scene from freezing the next one.
		Time.timeScale = 1;
		TimeManager.timeScale = 1;
		Application.LoadLevel(level);
	}
	
	public static AsyncOperation LoadLevelAsync(string level)
	{
		Time.timeScale = 1;
		TimeManager.timeScale = 1;
		return Application.LoadLevelAsync(level);
	}
	#endregion
}
