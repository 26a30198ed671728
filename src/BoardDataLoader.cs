/*
 * Sets up a test match for a map scene from fixed players and a board read from GameData/Maps,
 * then registers the resulting game state with GameStateService, creates a new ActionManager and
 * initializes the hex view. Awake also starts the game, records the first timeline entry, applies
 * an initial StartTurnAction when it is valid and computes fog of war. LoadEditorData repeats the
 * same setup but stops after the view, preprocessing tile sprites instead.
 */
using UnityEngine;
using System.IO;
using System;

public class BoardDataLoader : MonoBehaviour {
    [Tooltip("without extension")]
    public string mapfilename;

    public HexViewComponent hexView;

    /// <summary>
    /// When true, both Awake and LoadEditorData add a third and a fourth player, one on each team
    /// side, before arranging the players.
    /// </summary>
    public bool is2v2;

	// Use this for initialization
	void Awake()
    {
        // Make fake settings and board data for level

        GameSettings settings = new GameSettings();
        settings.AddPlayer("Player 1", TeamSide.TS_TEAM0, TeamColor.TC_BLUE, TeamRace.TR_VEGGIENAUTS, false);
        settings.AddPlayer("Player 2", TeamSide.TS_TEAM1, TeamColor.TC_RED, TeamRace.TR_ADORABLES, false);

        if (is2v2)
        {
            settings.AddPlayer("Player 3", TeamSide.TS_TEAM0, TeamColor.TC_GREEN, TeamRace.TR_VEGGIENAUTS, false);
            settings.AddPlayer("Player 4", TeamSide.TS_TEAM1, TeamColor.TC_YELLOW, TeamRace.TR_FEEDBACK, false);
        }

        // Called after all players are added and before the settings are handed to BoardData and
        // GameState.
        settings.arrangePlayers();
        
        char slash = Path.DirectorySeparatorChar;
        BoardData board = new BoardData("GameData" + slash + "Maps" + slash + mapfilename, settings);

        GameState state = new GameState(settings);
        state.initializeFromBoardData(board, false);
        
        // The local key is the current date as a long date string, so it depends on the machine's
        // clock and culture settings.
        DateTime t = DateTime.Now;
        string d = t.ToLongDateString();
        state.setLocalKey(d);
        
        GameStateService.SetCurrentGameState(state);

        // This replaces any previous instance.
        ActionManager.instance = new ActionManager();

        hexView.Initialize(board);

        state.startGame();

        // The timeline entry is taken after startGame and before the start-turn action, so it
        // holds the state from before the first turn.
        state.pushOntoTimeline(GameStateTimeline.CreateStateTimelineData(state));
        
        StartTurnAction startAction = new StartTurnAction();
        startAction.setInitialStart(true);
        
        if (ActionManager.instance.isValid(startAction, state))
        {
            ActionManager.instance.doAction(startAction, state);
        }
        
        state.calculateFogOfWar();
	}

    public void LoadEditorData()
    {
        // Make fake settings and board data for level

        GameSettings settings = new GameSettings();
        settings.AddPlayer("Player 1", TeamSide.TS_TEAM0, TeamColor.TC_BLUE, TeamRace.TR_VEGGIENAUTS, false);
        settings.AddPlayer("Player 2", TeamSide.TS_TEAM1, TeamColor.TC_RED, TeamRace.TR_ADORABLES, false);

        if (is2v2)
        {
            settings.AddPlayer("Player 3", TeamSide.TS_TEAM0, TeamColor.TC_GREEN, TeamRace.TR_VEGGIENAUTS, false);
            settings.AddPlayer("Player 4", TeamSide.TS_TEAM1, TeamColor.TC_YELLOW, TeamRace.TR_FEEDBACK, false);
        }

        settings.arrangePlayers();

        char slash = Path.DirectorySeparatorChar;
        BoardData board = new BoardData("GameData" + slash + "Maps" + slash + mapfilename, settings);

        GameState state = new GameState(settings);
        state.initializeFromBoardData(board, false);

        DateTime t = DateTime.Now;
        string d = t.ToLongDateString();
        state.setLocalKey(d);

        GameStateService.SetCurrentGameState(state);

        ActionManager.instance = new ActionManager();

        hexView.Initialize(board);

        // Game state doesn't start, and fog of war doesn't get loaded.
        // TileSet data loaded here:
        hexView.preprocessTileSprites();
    }
	
	// Update is called once per frame
	void Update ()
    {
	}
}
