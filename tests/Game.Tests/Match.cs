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
}
