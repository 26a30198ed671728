// Stand-in for the Android native / Google Play plug-in: package info from settings, immersive mode,
// the rate-us dialog and Google Play's player and achievements. No device or Google service is reached.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnionAssets.FLE;

namespace UnionAssets.FLE
{
	public class CEvent
	{
		public string name;
		public object data;
		public CEvent(string name, object data) { this.name = name; this.data = data; }
	}

	public class EventDispatcherBase
	{
		readonly Dictionary<string, List<EventHandlerFunction>> listeners = new Dictionary<string, List<EventHandlerFunction>>();

		public void addEventListener(string eventName, EventHandlerFunction handler)
		{
			if (!listeners.ContainsKey(eventName)) listeners[eventName] = new List<EventHandlerFunction>();
			listeners[eventName].Add(handler);
		}

		public void removeEventListener(string eventName, EventHandlerFunction handler)
		{
			if (listeners.ContainsKey(eventName)) listeners[eventName].Remove(handler);
		}

		public void dispatch(string eventName)
		{
			if (!listeners.ContainsKey(eventName)) return;
			foreach (EventHandlerFunction h in listeners[eventName].ToArray()) h();
		}
	}
}

public class PackageAppInfo
{
	public string versionName;
	public string versionCode;
}

/// <summary>The app's package info; the version comes from GAME_VERSION_NAME and GAME_VERSION_CODE.</summary>
public class AndroidAppInfoLoader : EventDispatcherBase
{
	public const string PACKAGE_INFO_LOADED = "package_info_loaded";
	static AndroidAppInfoLoader _instance;
	public PackageAppInfo PacakgeInfo = new PackageAppInfo();

	public static AndroidAppInfoLoader instance { get { return _instance ?? (_instance = new AndroidAppInfoLoader()); } }

	public void LoadPackageInfo()
	{
		PacakgeInfo.versionName = Environment.GetEnvironmentVariable("GAME_VERSION_NAME") ?? "1.0";
		PacakgeInfo.versionCode = Environment.GetEnvironmentVariable("GAME_VERSION_CODE") ?? "1";
		dispatch(PACKAGE_INFO_LOADED);
	}
}

public static class ImmersiveMode
{
	public static void AddCurrentActivity() { }
}

public enum AndroidDialogResult { RATED, REMIND, DECLINED, CLOSED, YES, NO }

public class AndroidRateUsPopUp
{
	public event Action<AndroidDialogResult> OnComplete = delegate { };

	public static AndroidRateUsPopUp Create(string title, string message, string url) { return new AndroidRateUsPopUp(); }
}

public static class AndroidNativeUtility
{
	public static void OpenAppRatingPage(string url) { }
}

public class GooglePlayManager
{
	static GooglePlayManager _instance;
	public static GooglePlayManager instance { get { return _instance ?? (_instance = new GooglePlayManager()); } }

	/// <summary>The achievements the signed-in player unlocked since the connection was made.</summary>
	public readonly List<string> unlockedAchievements = new List<string>();
	public static Action<GooglePlayResult> ActionFriendsListLoaded;
	/// <summary>The signed-in player, set when the connection is made.</summary>
	public GooglePlayerTemplate player;
	/// <summary>The player's Google+ circle: nobody on this machine.</summary>
	public readonly List<string> friendsList = new List<string>();

	public void LoadConnectedPlayers()
	{
		if (ActionFriendsListLoaded != null) ActionFriendsListLoaded(new GooglePlayResult { isSuccess = true });
	}

	/// <summary>The players loaded so far: the signed-in player.</summary>
	public GooglePlayerTemplate GetPlayerById(string playerId)
	{
		return player != null && player.playerId == playerId ? player : null;
	}

	public void UnlockAchievementById(string achievementId)
	{
		if (!unlockedAchievements.Contains(achievementId)) unlockedAchievements.Add(achievementId);
	}

	public void ShowAchievementsUI() { }
}
