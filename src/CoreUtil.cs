using UnityEngine;

/// <summary>
/// App-wide helpers: the build's version and the app icon's badge.
/// </summary>
public static class CoreUtil
{
	private static string kVersionNameKey = "coreVersionName";
	private static string kVersionCodeKey = "coreVersionCode";

	private static string _versionName;
	private static string _versionCode;
	private static int _appBadgeNumber;

	/// <summary>
	/// The package info arrives after start-up has read the version, so it is also kept for the
	/// next launch, which reads it before its own info arrives.
	/// </summary>
	public static void SetBuildInfo(string versionName, string versionCode)
	{
		_versionName = versionName;
		_versionCode = versionCode;
		PlayerPrefs.SetString(kVersionNameKey, versionName);
		PlayerPrefs.SetString(kVersionCodeKey, versionCode);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The build number, e.g. "45"; empty before any package info has arrived.
	/// </summary>
	public static string GetBuildVersion()
	{
		return _versionCode ?? PlayerPrefs.GetString(kVersionCodeKey, string.Empty);
	}

	/// <summary>
	/// The version name, e.g. "1.2".
	/// </summary>
	public static string GetVersion()
	{
		return _versionName ?? PlayerPrefs.GetString(kVersionNameKey, string.Empty);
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

	public static void SetAppBadgeNumber(int number)
	{
		_appBadgeNumber = number;
	}

	public static int GetAppBadgeNumber()
	{
		return _appBadgeNumber;
	}
}
