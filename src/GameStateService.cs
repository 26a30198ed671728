using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the match being played and plays its replay: a copy of the match rebuilt from a
/// recorded state, with the recorded actions rebuilt by ActionFactory and applied one by one over
/// the frames. While a replay plays, the copy is the current game state.
/// </summary>
public class GameStateService : IService, IUpdateableService {
	private static GameStateService _instance;
	private string _name;
	private GameState _gameState;

	/// <summary>
	/// Seconds between two replayed actions.
	/// </summary>
	public static float kReplayActionDelay = 0.5f;

	private GameState _replayState;
	private List<string> _replayActions = new List<string>();
	private int _replayActionIndex;
	private int _replayTurnsAgo;
	private bool _replayPaused;
	private float _replayWait;

	public GameStateService() {}

	public static GameStateService instance {
		get {
			if(_instance == null) { _instance = new GameStateService(); }
			return _instance;
		}
	}

	public void init() {
	}

	public void onRemove() {
	}

	public void cleanUp() {
	}

	public void onResumeFromBackground() {
	}

	public string Name {
		get { return _name; }
		set { _name = value; }
	}

	/// <summary>
	/// A new match ends any replay of the one before.
	/// </summary>
	public static void SetCurrentGameState(GameState gs) {
		instance._replayState = null;
		instance._gameState = gs;
	}

	/// <summary>
	/// The replay's copy while a replay plays, else the match itself.
	/// </summary>
	public static GameState GetCurrentGameState() {
		return instance._replayState != null ? instance._replayState : instance._gameState;
	}

	/// <summary>
	/// The match itself, never a replay's copy of it.
	/// </summary>
	public static GameState GetCurrentNonReplayGameState() {
		return instance._gameState;
	}

	public void removeGameState(GameState gs) {
		if (_gameState == gs) {
			_replayState = null;
			_gameState = null;
		}
	}

	public bool canPlayReplay() {
		return _gameState != null && _gameState.canPlayReplay();
	}

	/// <summary>
	/// Replays the last turn (the last round of turns in a 2v2) up to the present.
	/// </summary>
	public void playReplay() {
		_replayTurnsAgo = 0;
		startReplay(_gameState.getReplayState(), _gameState.getReplayActions());
	}

	public void playReplayFromBeginning() {
		gotoFirstTurn();
		continueReplay();
	}

	public void showSingleSkipButton() {
		if (TopMenuController.instance != null) {
			TopMenuController.instance.showSingleSkipButton();
		}
	}

	public void pauseReplay() {
		if (_replayState == null) {
			return;
		}
		_replayPaused = true;
		if (TopMenuController.instance != null) {
			TopMenuController.instance.onPauseReplay();
		}
	}

	public void continueReplay() {
		if (_replayState == null) {
			return;
		}
		_replayPaused = false;
		if (TopMenuController.instance != null) {
			TopMenuController.instance.hidePauseHUD();
		}
	}

	/// <summary>
	/// Leaves the replay; the match itself is the current game state again.
	/// </summary>
	public void exitReplay() {
		if (_replayState == null) {
			return;
		}
		_replayState = null;
		_replayActions.Clear();
		Actions.ClearOverlays();
		_gameState.calculateFogOfWar();
		if (TopMenuController.instance != null) {
			TopMenuController.instance.hideSneakHUD();
			TopMenuController.instance.hideReplayHUD();
			TopMenuController.instance.reregisterForGameEvents(_gameState);
		}
	}

	public void gotoFirstTurn() {
		_replayTurnsAgo = 0;
		while (!string.IsNullOrEmpty(_gameState.getReplayStateAtIndex(_replayTurnsAgo + 1))) {
			_replayTurnsAgo++;
		}
		startReplay(_gameState.getReplayFirstTurnState(), _gameState.getReplayActionsFromBeginning());
	}

	public void gotoLastTurn() {
		gotoTurnsAgo(0);
	}

	public void gotoNextTurn() {
		if (_replayTurnsAgo <= 0) {
			exitReplay();
			return;
		}
		gotoTurnsAgo(_replayTurnsAgo - 1);
	}

	/// <summary>
	/// The turn before the one the replay is in; the first turn stays where it is.
	/// </summary>
	public void gotoPreviousTurn() {
		if (string.IsNullOrEmpty(_gameState.getReplayStateAtIndex(_replayTurnsAgo + 1))) {
			return;
		}
		gotoTurnsAgo(_replayTurnsAgo + 1);
	}

	private void gotoTurnsAgo(int turnsAgo) {
		_replayTurnsAgo = turnsAgo;
		startReplay(_gameState.getReplayStateAtIndex(turnsAgo), _gameState.getReplayActionsAtIndex(turnsAgo));
	}

	/// <summary>
	/// Builds the replay's copy from a recorded state, seen from the side of the player whose turn
	/// the match is in.
	/// </summary>
	private void startReplay(string stateJSON, List<string> actions) {
		if (string.IsNullOrEmpty(stateJSON)) {
			return;
		}
		Player viewer = _gameState.getCurrentPlayer();
		BoardData board = new BoardData(_gameState.getMapName(), stateJSON);
		GameState replay = new GameState(board.getGameSettings());
		replay.initializeFromBoardData(board, true);
		replay.setIsOnline(_gameState.isOnline());
		replay.setInReplay(true);
		replay.setIsEndGameReplay(_gameState.getOutcome() != GameOutcome.GO_None);
		replay.setReplayStarter(viewer.owner);
		replay.setReplayStarterTeam(viewer.team);
		replay.calculateFogOfWar();

		Actions.ClearOverlays();
		_replayState = replay;
		_replayActions = new List<string>(actions);
		_replayActionIndex = 0;
		_replayWait = kReplayActionDelay;
		if (TopMenuController.instance != null) {
			TopMenuController.instance.reregisterForGameEvents(replay);
			TopMenuController.instance.onStartReplay();
		}
	}

	/// <summary>
	/// Applies the next recorded action each kReplayActionDelay while the replay plays, and leaves
	/// the replay after the last one.
	/// </summary>
	public void update() {
		if (_replayState == null || _replayPaused) {
			return;
		}
		_replayWait -= TimeManager.deltaTime;
		if (_replayWait > 0f) {
			return;
		}
		_replayWait = kReplayActionDelay;

		if (_replayActionIndex >= _replayActions.Count) {
			exitReplay();
			return;
		}
		IAction action = ActionFactory.loadAction(_replayState, _replayActions[_replayActionIndex++]);
		if (action == null || !action.isValid(_replayState)) {
			return;
		}
		action.apply(_replayState);
		if (TopMenuController.instance != null) {
			if (action.isVisible(_replayState)) {
				TopMenuController.instance.hideSneakHUD();
			} else {
				TopMenuController.instance.showSneakHUD();
			}
		}
		if (action.getName() == "StartTurnAction") {
			Player player = _replayState.getCurrentPlayer();
			Messenger<string, int, string>.Invoke(TopMenuController.MSG_SetTurnlabel, player.name, _replayState.getTurnCount(), GameDataFunctions.GetColorShortString(player.color));
		}
	}
}
