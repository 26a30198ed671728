/*
 * Decides per platform whether to show an app-rating prompt, and shows it. On iPhone it calls
 * native functions linked into the player. On Android it uses C# logic, with state kept in
 * PlayerPrefs under the keys below. On any other platform the queries return false and the ask
 * call does nothing.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

public class ReviewRequestPlugin
{
	#region Android
	static string androidRateURL = "market://details?id=com.telnetor.outwitters";
	static string keyReviewed = "_droidReview";
	static string keydontAsk = "_dontAskDroid";
	static string keySessionCountSinceLastAsked = "_androidSessCount";
	static string keyNextTimeToAsk	= "_droidAsk";
	#endregion

	#region External iOS Review Calls
	[DllImport ("__Internal")]
	private static extern bool _ShouldAskForReview();
	
	[DllImport ("__Internal")]
	private static extern bool _ShouldAskForReviewAtLaunch();
	
	[DllImport ("__Internal")]
	private static extern void _AskForReview();
	#endregion
	
	#region Public API
	public static bool ShouldAskForReview()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return _ShouldAskForReview();
		}
	
		if(Application.platform == RuntimePlatform.Android)
		{
			return _ShouldAskForAndroidReview();
		}
		
		return false;
	}
	
	public static bool ShouldAskForReviewAtLaunch()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return _ShouldAskForReviewAtLaunch();
		}
	
		if(Application.platform == RuntimePlatform.Android)
		{
			return _ShouldAskForAndroidReviewAtLaunch();
		}
		
		return false;
	}
	
	public static void AskForReview()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_AskForReview();
		}
	
		if(Application.platform == RuntimePlatform.Android)
		{
			_AskForAndroidReview();
		}
	}
	#endregion
	
	#region Android
	private static bool _ShouldAskForAndroidReview()
	{
		return false;
	}
	
	private static bool _ShouldAskForAndroidReviewAtLaunch()
	{
		if(!_ShouldAskForAndroidReview())
		{
			return false;
		}
		// Every call counts a session, and the prompt is due once twelve sessions were already
		// counted: a stored count of 12 is written back as 13 and true is returned.
		var c = PlayerPrefs.GetInt(keySessionCountSinceLastAsked, 0);
		PlayerPrefs.SetInt(keySessionCountSinceLastAsked, c + 1);
		if(c < 12) // seems arbitrary...
		{
			return false;
		}
		return true;
	}
	
	private static void _AskForAndroidReview()
	{
		var message = "Please leave us a review!";
		var rateUsPop = AndroidRateUsPopUp.Create ("Enjoying Outwitters?", message, ReviewRequestPlugin.androidRateURL);
		rateUsPop.OnComplete += onPopUpClosed;
	}
	
	private static void onPopUpClosed(AndroidDialogResult result)
	{
		switch (result)
		{
		case AndroidDialogResult.RATED: 
			var version = CoreUtil.GetBuildVersion();
			
			// Records the build version at which the user rated.
			PlayerPrefs.SetString(keyReviewed, version);
			
			AndroidNativeUtility.OpenAppRatingPage (ReviewRequestPlugin.androidRateURL);
			Debug.Log("rated");
			break;
		case AndroidDialogResult.REMIND:
			// Stored as a UTC file-time string 24 hours ahead.
			var nextTimeAllowedToAsk = System.DateTime.UtcNow.Add(new System.TimeSpan(24, 0, 0 )); //24 hours from now
			var timeStr = nextTimeAllowedToAsk.ToFileTimeUtc().ToString();
			PlayerPrefs.SetString(keyNextTimeToAsk, timeStr);
			break;
		case AndroidDialogResult.DECLINED:
			// Declining sets the do-not-ask flag to 1.
			PlayerPrefs.SetInt(keydontAsk, 1);
			break;
		default: 
			break;
		}
		// Any closing result, unhandled ones included, restarts the session count from zero.
		PlayerPrefs.SetInt(keySessionCountSinceLastAsked, 0);
	}
	#endregion
}
