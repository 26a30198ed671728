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
	/// A match started as the board controller starts one: the current game, a new action
	/// manager, the seed state on the timeline, the top menu, and the opening StartTurnAction.
	/// </summary>
	public static GameState Begin(string localKey = "test-game")
	{
		Prefabs.TopMenu();
		Prefabs.TurnBanner();
		GameState gs = Load("crossing.bytes", Settings(false));
		gs.setLocalKey(localKey);
		GameStateService.SetCurrentGameState(gs);
		ActionManager.instance = new ActionManager();
		gs.setStartingPlayerIndex(0);
		gs.startGame();
		gs.pushOntoTimeline(GameStateTimeline.CreateStateTimelineData(gs));
		TopMenuController.CreateTopMenu();
		StartTurnAction start = new StartTurnAction();
		start.setInitialStart(true);
		ActionManager.instance.doAction(start, gs);
		return gs;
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
