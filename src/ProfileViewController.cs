using UnityEngine;

/// <summary>
/// The profile screen; the player it shows is set beforehand as the global profile context.
/// </summary>
public class ProfileViewController : MonoBehaviour
{
	public static string PlayerIDContext;
	public static string PlayerNameContext;
	public static bool IsLocalPlayerContext;

	public static void setGlobalProfileContext(string name, string gcID, bool isLocalPlayer)
	{
		PlayerNameContext = name;
		PlayerIDContext = gcID;
		IsLocalPlayerContext = isLocalPlayer;
	}
}
