using UnityEngine;

/// <summary>
/// The game setup screens, from which games are created and joined.
/// </summary>
public class GameSetupController : MonoBehaviour
{
	/// <summary>
	/// A game could not be joined: the player is told why and stays on the setup screen.
	/// </summary>
	public void onFailedToJoinGame(string message)
	{
		GameUtil.ShowServerError("Error Joining Game", message);
	}
}
