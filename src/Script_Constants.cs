/*
 * Static colours, debug switches and two logging helpers; the helpers log to the Unity console
 * and, when LOG_TO_FILES is set, also append to text files.
 */
using UnityEngine;
using UnionAssets.FLE;

public class Script_Constants
{	
	public static Color BASE0_COLOR = new Color(0, 154/255f, 240/255f, 255/255f);
	/// <summary>
	/// Each channel is a 0–255 value scaled to 0–1, e.g. 241 / 255 ≈ 0.945.
	/// </summary>
	public static Color BASE1_COLOR = new Color(1.0F / 255.0F * 241.0F, 1.0F / 255.0F * 90.0F, 1.0F / 255.0F * 36.0F, 255 / 255f);
	public static Color BASE0_PAWN_COLOR = new Color(1.0F / 255.0F * 66.0F, 1.0F / 255.0F * 149.0F, 1.0F / 255.0F * 216.0F);
	public static Color BASE1_PAWN_COLOR = new Color(1.0F / 255.0F * 202.0F, 1.0F / 255.0F * 28.0F, 1.0F / 255.0F * 40.0F);
	public static Color BASE_ENEMYPAWN_COLOR = new Color(1.0F / 255.0F * 252.0F, 1.0F / 255.0F * 213.0F, 1.0F / 255.0F * 92.0F);
	public static Color BASE_CAPPEDPAWN_COLOR = new Color(1.0F / 255.0F * 83.0F, 1.0F / 255.0F * 250.0F, 1.0F / 255.0F * 93.0F);

	public static bool DEBUG_LOG_ENABLED = false;
	public static bool DEBUG_VIEW_ENABLED = false;

	public static bool LOG_TO_FILES = false;

	public static bool USE_STAGING_STATS_SERVER = true;
	public static bool USE_VERBOSE_RULES_LOG = false;

	public static void debugLog(string myStr)
	{
		// Nothing is logged, to console or file, unless DEBUG_LOG_ENABLED is true.
		if(Script_Constants.DEBUG_LOG_ENABLED == false)
			return;

		Debug.Log(myStr);

		if(LOG_TO_FILES)
		{
			string txtFile1 = "_combatlog.txt";
			// Relative path, so the file goes to the working directory; the next append puts a
			// blank line after each entry.
			System.IO.File.AppendAllText(txtFile1, myStr, System.Text.Encoding.UTF8);
			System.IO.File.AppendAllText(txtFile1, "\n\n", System.Text.Encoding.UTF8);
		}
	}
	
	public static void debugLogError(string myStr)
	{
		// Unlike debugLog, errors are logged whatever DEBUG_LOG_ENABLED says.
		Debug.LogError(myStr);

		if(LOG_TO_FILES)
		{
			string txtFile1 = "errorlog.txt";
			System.IO.File.AppendAllText(txtFile1, myStr, System.Text.Encoding.UTF8);
			System.IO.File.AppendAllText(txtFile1, "\n\n", System.Text.Encoding.UTF8);
		}
	}
}
