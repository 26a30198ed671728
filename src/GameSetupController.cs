using UnityEngine;
using TinyJSON;
using System.Collections.Generic;

/// <summary>
/// The game setup screens, from which games are created and joined. It sits on the games list's
/// object; its screens are pushed over the list, one at a time, and popped back to it.
/// </summary>
public class GameSetupController : MonoBehaviour
{
	[System.Serializable]
	public class SubScreenEntry
	{
		public GSSubScreen screen;
		public GameObject target;
	}

	[Tooltip("the games list, hidden while a setup screen is up")]
	public GameObject listView;
	public List<SubScreenEntry> subScreens = new List<SubScreenEntry>();

	private List<GameObject> _stack = new List<GameObject>();

	public GameObject PushScreen(GSSubScreen screen)
	{
		GameObject target = subScreens.Find(x => x.screen == screen).target;
		if (_stack.Count > 0)
		{
			_stack[_stack.Count - 1].SetActive(false);
		}
		else
		{
			listView.SetActive(false);
		}
		_stack.Add(target);
		target.SetActive(true);
		return target;
	}

	/// <summary>
	/// Back to the screen below, or to the games list, which is then refreshed.
	/// </summary>
	public void PopScreen()
	{
		if (_stack.Count == 0)
		{
			return;
		}
		_stack[_stack.Count - 1].SetActive(false);
		_stack.RemoveAt(_stack.Count - 1);
		if (_stack.Count > 0)
		{
			_stack[_stack.Count - 1].SetActive(true);
		}
		else
		{
			listView.SetActive(true);
			Messenger.Invoke("RefreshGamesList");
		}
	}

	/// <summary>
	/// A new pass-and-play game on a map file.
	/// </summary>
	public void createLocalGame(GameSettings settings, string mapFilename)
	{
		OpenLoadingScreen().Initialize(settings, mapFilename, this);
	}

	/// <summary>
	/// Resumes a pass-and-play game saved under its local key.
	/// </summary>
	public void loadLocalGame(string localKey, string mapFilename)
	{
		OpenLoadingScreen().Initialize(localKey, mapFilename, this);
	}

	public void joinGame(string roomKey)
	{
		OpenLoadingScreen().Initialize(roomKey, this);
	}

	/// <summary>
	/// Accepts an invite with the race picked on the invite screen.
	/// </summary>
	public void joinGameInvite(InviteSetupController invite)
	{
		LoadingScreenController loading = OpenLoadingScreen();
		loading.Initialize(invite.RoomKey, this);
		loading.setJoiningByInvite(true, invite.Race);
	}

	public void onInviteTap(string gameType, string partnerName, string partnerRace, string roomKey, bool isLeague)
	{
		GameObject screen = PushScreen(GSSubScreen.InviteSetup);
		screen.GetComponent<InviteSetupController>().SetInviteParams(gameType, partnerName, partnerRace, roomKey, isLeague);
	}

	/// <summary>
	/// Matchmaking: the server seats the player in a waiting room, which is joined, or opens a new
	/// room with this player's state, which is loaded with the races fixed to the players' picks.
	/// </summary>
	public void findGame(string gameType, string race, bool is2v2Random, string partnerID, bool isLeagueGame, UIButton finderButton)
	{
		finderButton.isEnabled = false;
		OutwittersOnlineService.instance.findGame(gameType, race, is2v2Random, partnerID, isLeagueGame, (bool success, SYVEVOWebResponse response) =>
		{
			finderButton.isEnabled = true;
			if (!success)
			{
				onFailedToJoinGame(response.Response);
				return;
			}
			ProxyObject found = response.Response.ToJSONValue()["findResponse"] as ProxyObject;
			if (!(bool)found["foundRoom"])
			{
				GameUtil.GetGameLimitErrorMessage((string)found["reason"]);
			}
			else if (found.ContainsKey("gameState"))
			{
				LoadingScreenController loading = OpenLoadingScreen();
				loading.Initialize((string)found["roomKey"], this);
				loading.setOnlineSettings((string)found["roomKey"], (string)found["gameState"], (string)found["mapName"]);
				loading.enableFixRaces(true);
			}
			else
			{
				joinGame((string)found["roomKey"]);
			}
		});
	}

	/// <summary>
	/// A game could not be joined: the player is told why and stays on the setup screen.
	/// </summary>
	public void onFailedToJoinGame(string message)
	{
		GameUtil.ShowServerError("Error Joining Game", message);
	}

	/// <summary>
	/// The navigation screen is kept through the level load, hidden, and an object tagged
	/// MainNavScreenRefHolder points at it, so the game can bring it back when the match ends. The
	/// list's tap lock is released, as the game is now in the loading screen's hands.
	/// </summary>
	LoadingScreenController OpenLoadingScreen()
	{
		GameObject navScreen = NGUITools.FindInParents<GameScreen>(gameObject).gameObject;
		DontDestroyOnLoad(navScreen);
		navScreen.SetActive(false);

		GameObject holder = new GameObject("MainNavScreenRefHolder");
		holder.tag = "MainNavScreenRefHolder";
		holder.AddComponent<GameObjectReferenceHolder>().reference = navScreen;
		DontDestroyOnLoad(holder);
		GetComponent<GamesListViewController>().cancelledLoadingGame();

		return ScreenManager.instance.AddScreen("UI_LoadingScreen").GetComponent<LoadingScreenController>();
	}
}
