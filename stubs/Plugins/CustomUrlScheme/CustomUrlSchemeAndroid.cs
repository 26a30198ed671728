// Stand-in for the Android custom URL scheme plug-in: the link the app was opened with comes from
// the GAME_LAUNCH_URL setting; without it the app was opened plainly.
using System;

public static class CustomUrlSchemeAndroid
{
	public static string GetLaunchedUrl()
	{
		return Environment.GetEnvironmentVariable("GAME_LAUNCH_URL");
	}
}
