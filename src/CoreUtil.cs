using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// App-wide helpers: the build's version and the app icon's badge.
/// </summary>
public static class CoreUtil
{
	private static string kDefaultVersionName = "1.0";
	private static string kDefaultVersionCode = "1";

	private static string _versionName;
	private static string _versionCode;
	private static int _appBadgeNumber;

	/// <summary>
	/// The package's own version, once its info arrives; until then this build's defaults answer.
	/// </summary>
	public static void SetBuildInfo(string versionName, string versionCode)
	{
		_versionName = versionName;
		_versionCode = versionCode;
	}

	/// <summary>
	/// The build number, e.g. "45".
	/// </summary>
	public static string GetBuildVersion()
	{
		return _versionCode ?? kDefaultVersionCode;
	}

	/// <summary>
	/// The version name, e.g. "1.2".
	/// </summary>
	public static string GetVersion()
	{
		return _versionName ?? kDefaultVersionName;
	}

	/// <summary>
	/// The text of a file shipped in Resources, e.g. "GameData/Maps/mapOrderList.json"; null when
	/// there is none.
	/// </summary>
	public static string LoadText(string path)
	{
		string resourceName = path.Replace(System.IO.Path.DirectorySeparatorChar, '/');
		resourceName = resourceName.Substring(0, resourceName.Length - System.IO.Path.GetExtension(resourceName).Length);
		TextAsset asset = Resources.Load<TextAsset>(resourceName);
		return asset == null ? null : asset.text;
	}

	/// <summary>
	/// How long before now a timestamp (GameConstants.kTimestampFormat) was, e.g. "5 minutes ago";
	/// under a minute, or unreadable, is "Moments ago".
	/// </summary>
	public static string GetNaturalLanguageTimeAgo(DateTime now, string timestamp)
	{
		TimeSpan ago = TimeSince(now, timestamp);
		if (ago.TotalMinutes < 1) return "Moments ago";
		if (ago.TotalHours < 1) return Plural((int)ago.TotalMinutes, "minute") + " ago";
		if (ago.TotalDays < 1) return Plural((int)ago.TotalHours, "hour") + " ago";
		if (ago.TotalDays < 7) return Plural((int)ago.TotalDays, "day") + " ago";
		return Plural((int)(ago.TotalDays / 7), "week") + " ago";
	}

	/// <summary>
	/// The short form for chat: "now", "5m", "3h", "2d", "1w".
	/// </summary>
	public static string GetNaturalLanguageTimeAgoShortHand(DateTime now, string timestamp)
	{
		TimeSpan ago = TimeSince(now, timestamp);
		if (ago.TotalMinutes < 1) return "now";
		if (ago.TotalHours < 1) return (int)ago.TotalMinutes + "m";
		if (ago.TotalDays < 1) return (int)ago.TotalHours + "h";
		if (ago.TotalDays < 7) return (int)ago.TotalDays + "d";
		return (int)(ago.TotalDays / 7) + "w";
	}

	private static TimeSpan TimeSince(DateTime now, string timestamp)
	{
		DateTimeOffset then;
		if (timestamp == null || !DateTimeOffset.TryParse(timestamp, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out then))
		{
			return TimeSpan.Zero;
		}
		return new DateTimeOffset(now) - then;
	}

	private static string Plural(int count, string unit)
	{
		return count + " " + unit + (count == 1 ? "" : "s");
	}

	public static void SetAppBadgeNumber(int number)
	{
		_appBadgeNumber = number;
	}

	public static int GetAppBadgeNumber()
	{
		return _appBadgeNumber;
	}
}
