using UnityEngine;
using TinyJSON;
using System.Collections.Generic;
using System.IO;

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

	/// <summary>
	/// A public replay fetched from a link is shown as soon as the menu is up.
	/// </summary>
	void Start()
	{
		ProxyObject replay = OutwittersOnlineService.instance.getFetchedPublicReplay();
		if (replay != null)
		{
			OpenLoadingScreen().Initialize((string)replay["roomKey"], (string)replay["gameState"], (string)replay["mapName"], this);
		}
	}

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
		loading.enableFixRaces(true);
	}

	public void onInviteTap(string gameType, string partnerName, string partnerRace, string roomKey, bool isLeague)
	{
		GameObject screen = PushScreen(GSSubScreen.InviteSetup);
		screen.GetComponent<InviteSetupController>().SetInviteParams(gameType, partnerName, partnerRace, roomKey, isLeague);
	}

	/// <summary>
	/// Matchmaking: the server seats the player in a waiting room of the same kind, which is joined
	/// with the races fixed to the players' picks, or else a new room on a random map is opened for
	/// others to join.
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
			if ((bool)found["foundRoom"])
			{
				LoadingScreenController loading = OpenLoadingScreen();
				loading.Initialize((string)found["roomKey"], this);
				loading.enableFixRaces(true);
				return;
			}
			GameSetupData data = new GameSetupData();
			data.gameType = gameType;
			data.is2v2Random = is2v2Random;
			data.isLeagueGame = isLeagueGame;
			data.Players.Add(new PlayerEntryData());
			data.Players[0].race = GameDataFunctions.GetRaceFromString(race);
			if (gameType == "2v2")
			{
				data.Players.AddRange(new PlayerEntryData[] { new PlayerEntryData(), new PlayerEntryData(), new PlayerEntryData() });
				data.Players[2].gcID = partnerID;
			}
			else
			{
				data.Players.Add(new PlayerEntryData());
			}
			createOnlineGame(data, MapUtility.GetRandomMapFileForGameType(gameType));
		});
	}

	/// <summary>
	/// A new online room: the local player in the first seat, the players picked for the other
	/// seats invited and the rest left open, all in the seats' colours and, until they pick, the
	/// local player's race. The server keeps the room and the local player plays its first turn.
	/// </summary>
	public void createOnlineGame(GameSetupData data, string mapFilename)
	{
		for (int i = 0; i < data.PlayerCount; i++)
		{
			PlayerEntryData p = data.Players[i];
			p.color = (TeamColor)(i + 1);
			p.race = data.Players[0].race;
			p.isInvited = i > 0 && !string.IsNullOrEmpty(p.gcID);
			p.isPlaceHolder = i > 0 && !p.isInvited;
		}
		data.Players[0].name = GameCenterService.GetLocalPlayerGCAlias();
		data.Players[0].gcID = GameCenterService.GetLocalPlayerGCID();

		BoardData board = new BoardData(GameConstants.kMapsDirectory + Path.DirectorySeparatorChar + mapFilename, data.ToGameSettings());
		GameState gs = new GameState(board.getGameSettings());
		gs.initializeFromBoardData(board, false);
		gs.setOnlineRoomKey(string.Empty);
		gs.setStartingPlayerIndexOfPlayerWithID(data.Players[0].gcID);
		string state = GameStateUtil.SerializeGameStateToJSON(gs, true);

		OutwittersOnlineService.instance.createGame(data.gameType, mapFilename, data.isLeagueGame, data.is2v2Random, state, (bool success, SYVEVOWebResponse response) =>
		{
			if (!success)
			{
				onFailedToJoinGame(response.Response);
				return;
			}
			string roomKey = (string)response.Response.ToJSONValue()["roomKey"];
			LoadingScreenController loading = OpenLoadingScreen();
			loading.Initialize(roomKey, this);
			loading.setOnlineSettings(roomKey, state, mapFilename);
		});
	}

	/// <summary>
	/// A game could not be joined: the player is told why and is back on the navigation screen.
	/// </summary>
	public void onFailedToJoinGame(string message)
	{
		GameObject holder = GameObject.FindGameObjectWithTag("MainNavScreenRefHolder");
		if (holder != null)
		{
			GameUtil.ShowMainNavScreen(holder);
		}
		GameUtil.ShowServerError("Error Joining Game", message);
	}

	/// <summary>
	/// The navigation screen is kept through the level load, hidden, and an object tagged
	/// MainNavScreenRefHolder points at it, so the game can bring it back when the match ends. The
	/// setup screens are popped back to the list, and the list's tap lock is released, as the game
	/// is now in the loading screen's hands.
	/// </summary>
	LoadingScreenController OpenLoadingScreen()
	{
		while (_stack.Count > 0)
		{
			PopScreen();
		}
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
