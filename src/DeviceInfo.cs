using UnityEngine;

/// <summary>
/// What kind of screen the game runs on, read from the screen the engine reports.
/// </summary>
public static class DeviceInfo
{
	/// <summary>
	/// A tablet screen is near 3:4 (0.75); phones are 2:3 (0.67) or narrower.
	/// </summary>
	public static bool IsOniPad
	{
		get
		{
			float shortSide = Mathf.Min(Screen.width, Screen.height);
			float longSide = Mathf.Max(Screen.width, Screen.height);
			return longSide > 0 && shortSide / longSide > 0.7f;
		}
	}

	/// <summary>
	/// High-density screens: 264 dpi and up on tablets, 326 on phones; older ones are 132 and 163.
	/// </summary>
	public static bool IsRetina
	{
		get { return Screen.dpi >= 200f; }
	}
}
