using System.IO;

/// <summary>A local match on a shipped map, set up as the game's loaders set one up.</summary>
public static class Match
{
	public static GameSettings Settings(bool twoVsTwo)
	{
		GameSettings settings = new GameSettings();
		settings.AddPlayer("Player 1", TeamSide.TS_TEAM0, TeamColor.TC_BLUE, TeamRace.TR_VEGGIENAUTS, false);
		settings.AddPlayer("Player 2", TeamSide.TS_TEAM1, TeamColor.TC_RED, TeamRace.TR_ADORABLES, false);
		if (twoVsTwo)
		{
			settings.AddPlayer("Player 3", TeamSide.TS_TEAM0, TeamColor.TC_GREEN, TeamRace.TR_VEGGIENAUTS, false);
			settings.AddPlayer("Player 4", TeamSide.TS_TEAM1, TeamColor.TC_YELLOW, TeamRace.TR_FEEDBACK, false);
		}
		settings.arrangePlayers();
		return settings;
	}

	public static GameState Load(string mapFile, GameSettings settings)
	{
		BoardData board = new BoardData(GameConstants.kMapsDirectory + Path.DirectorySeparatorChar + mapFile, settings);
		GameState state = new GameState(settings);
		state.initializeFromBoardData(board, false);
		state.setLocalKey("test-game");
		return state;
	}

	/// <summary>The 1v1 map: bases at columns 0 and 8, a wall at (4,2)-(4,4), capture points (4,0) and (4,6).</summary>
	public static GameState Crossing(int startingPlayer = 0)
	{
		GameState state = Load("crossing.bytes", Settings(false));
		state.setStartingPlayerIndex(startingPlayer);
		state.startGame();
		return state;
	}

	/// <summary>
	/// A match started as the game starts one: the Player's first scene up to the main menu, then
	/// the loading screen opened and initialised as its opener does. The first player is drawn at
	/// random; this draw seats blue (player 0) first.
	/// </summary>
	public static GameState Open(System.Action<LoadingScreenController> initialize)
	{
		if (UnityEngine.Object.FindObjectOfType<ServiceLocator>() == null)
		{
			FirstScene.Load();
			while (UnityEngine.Application.loadedLevelName != "MainMenu") UnityEngine.Engine.RunFrame();
		}
		initialize(ScreenManager.instance.AddScreen("UI_LoadingScreen").GetComponent<LoadingScreenController>());
		UnityEngine.Random.InitState(1);
		UnityEngine.Engine.RunFrames(60);
		return GameStateService.GetCurrentGameState();
	}

	/// <summary>A new pass-and-play 1v1 on the crossing map.</summary>
	public static GameState Begin()
	{
		return Open(loading => loading.Initialize(Settings(false), "crossing.bytes", null));
	}

	/// <summary>An action rebuilt from its JSON, as a save or replay holds it.</summary>
	public static IAction Action(GameState gs, string name, string keys = "")
	{
		return ActionFactory.loadAction(gs, "{\"action\":{\"name\":\"" + name + "\"" + (keys == "" ? "" : "," + keys) + "}}");
	}

	/// <summary>Rebuilds the action from JSON, checks it is allowed and does it.</summary>
	public static void Do(GameState gs, string name, string keys = "")
	{
		IAction action = Action(gs, name, keys);
		Xunit.Assert.True(ActionManager.instance.isValid(action, gs), name + " " + keys + " should be allowed");
		ActionManager.instance.doAction(action, gs);
	}

	public static string At(int pawnID, int i, int j)
	{
		return "\"pawnID\":" + pawnID + ",\"desti\":" + i + ",\"destj\":" + j;
	}

	public static Pawn Place(GameState gs, int i, int j, PawnClass role, int player)
	{
		Player p = gs.getPlayer(player);
		return gs.createPawnAtPosition(i, j, p.color, role, p.owner, p.race, p.team);
	}

	public static void Select(GameState gs, Pawn unit)
	{
		Do(gs, "SelectUnitAction", "\"pawnID\":" + unit.identifier + ",\"touchX\":0,\"touchY\":0");
	}
}
