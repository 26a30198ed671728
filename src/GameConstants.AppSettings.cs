/*
 * Part of GameConstants holding static app settings: a lite-version flag, share and server
 * endpoints, the global chat channel, scaling and action-point limits, platform separator strings
 * and the comms app name.
 */
using System;
using UnityEngine;

public partial class GameConstants : MonoBehaviour
{
	/// <summary>
	/// Static and writable, so any code can change this at run time; it starts true.
	/// </summary>
	public static bool isLiteVersion = true;
	
	public static String INVITE_TO_PLAY_URL = "https://itunes.apple.com/app/pawnage-online/id522778323?ls=1&mt=8";
	public static String INVITE_TO_PLAY_IMGURL = "https://images.example/pawn.gif";
	public static String GLOBAL_CHAT_CHANNEL = "Lobby_V10"; // changing this channel constant allows global chat channel to refresh

	public static float WORKING_RATIO = 1.0F;

	/// <summary>
	/// Set to infinity, so any finite action-point total compares as less than it.
	/// </summary>
	public static float MAX_ACTION_PTS = Mathf.Infinity;

    public static String URL_BATTLE_RESULTS = "https://www.game-server.example/iphone.php?op=battleresults";
    public static String URL_CREATE_ACCOUNT = "https://www.game-server.example/iphone.php?op=create_account";
    public static String URL_CHANGE_ALIAS = "https://www.game-server.example/iphone.php?op=change_alias";
    public static String URL_GET_NEWS = "http://game-server.example/ufo/iphone/news_headline.php";
    public static String URL_GET_STATS = "http://game-server.example/ufo/iphone/stats.php";

    public static String let_us_know_what_you_think_url = "https://support.google.com/googleplay/android-developer/?notice=ads";

	private static String MetaValueSeparator_Win = "?=&()*";
	private static String MetaValueSeparator_Mac = "!@#$%^&*()_-+";
	
	private static string win_chrome_path = @"C:\Program Files (x86)\Google\Chrome\Application\chrome.exe";
	
	/// <summary>
	/// Returns a fixed string; no state is read.
	/// </summary>
	public static string GetCommsAppName()
	{
		return "Communication Center";
	}	
}
