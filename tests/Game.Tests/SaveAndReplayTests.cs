/*
 * Checks that a pass-and-play match is written to disk, read back, listed, replayed and kept
 * across a version change. MatchAfterAMove builds the shared starting point: a fresh match in
 * which blue's soldier moves from (2,3) to (3,4) through the Match helpers, followed by a flush of
 * the save so each test finds it on disk. The tests read the save back into a new GameState, list
 * the saves through the turn list cache, step a replay against the live match, and relaunch with
 * the preferences an older build left.
 */
using System.Collections;
using System.IO;
using TinyJSON;
using UnityEngine;
using Xunit;

public class SaveAndReplayTests : Fresh
{
	/// <summary>
	/// The one file that holds the local saves; its raw text is checked to be unreadable as JSON.
	/// </summary>
	string SaveFile { get { return Path.Combine(DataDir, "status2.dat"); } }

	/// <summary>Blue's soldier moves from (2,3) to (3,4); the move commits the match to disk.</summary>
	static GameState MatchAfterAMove()
	{
		GameState gs = Match.Begin();
		Pawn soldier = gs.getPawnAtPosition(2, 3);
		Match.Select(gs, soldier);
		Match.Do(gs, "MoveUnitAction", Match.At(soldier.identifier, 3, 4) + ",\"cancelled\":false");
		// Whatever the worker thread has not written yet is written now, as when the app goes to the background.
		GameStateUtil.FinalizeGameStateToDisk();
		Assert.True(GameStateUtil.LocalGameHasBeenSaved(gs.getLocalKey()));
		return gs;
	}

	[Fact]
	public void ASavedLocalMatchReadsBackFromTheEncryptedSaveFile()
	{
		GameState gs = MatchAfterAMove();

		// Reading with the local key and true returns the match JSON, which rebuilds a board and a
		// separate GameState.
		string json = GameStateUtil.ReadGameStateFromDisk(gs.getLocalKey(), true);
		BoardData board = new BoardData(gs.getMapName(), json);
		GameState back = new GameState(board.getGameSettings());
		back.initializeFromBoardData(board, true);

		Assert.Equal(gs.getCurrentPlayerIndex(), back.getCurrentPlayerIndex());
		Assert.Equal(gs.getTurnCount(), back.getTurnCount());
		Assert.Equal("Player 2", back.getPlayer(1).name);
		// The move cost one action point, leaving 4.
		Assert.Equal(4, back.getCurrentPlayer().actionPoints);
		Assert.Equal(PawnClass.PC_SOLDIER, back.getPawnAtPosition(3, 4).role);
		Assert.True(back.getPawnAtPosition(3, 4).hasMoved);
		Assert.Null(back.getPawnAtPosition(2, 3));
		// The raw file neither loads as JSON nor holds the gameState key in plain text, as an
		// encrypted save file should.
		Assert.Null(JSON.Load(File.ReadAllText(SaveFile)));
		Assert.DoesNotContain("gameState", File.ReadAllText(SaveFile));
	}

	[Fact]
	public void TheLocalSavesListShowsTheMatchesSortedAndEmptiesWhenTheyAreRemoved()
	{
		GameState first = MatchAfterAMove();
		// Separates the two saves in time; the list below is expected to put the earlier match
		// first.
		System.Threading.Thread.Sleep(50);
		GameState second = MatchAfterAMove();
		Assert.Equal(2, GameStateUtil.CountLocalGameSaves());

		ProxyArray listed = null;
		// When local saves exist, fetchList returns true and runs its callback before returning,
		// so listed is already set on the next line.
		Assert.True(TurnListCacheService.instance.fetchList((outdated, rooms) => listed = rooms));
		Assert.Equal(2, listed.Count);
		Assert.Equal(first.getLocalKey(), (string)listed[0]["key"]);
		Assert.Equal(second.getLocalKey(), (string)listed[1]["key"]);
		Assert.Equal((int)GameStatus.GS_PassNPlay, (int)listed[0]["gameStatus"]);
		Assert.Equal("1v1", (string)listed[0]["gameType"]);

		GameStateUtil.RemoveLocalGameFromDisk(first);
		GameStateUtil.RemoveLocalGameFromDisk(second);
		Assert.Equal(0, GameStateUtil.CountLocalGameSaves());
		// With both saves removed there is nothing to list, and fetchList returns false.
		Assert.False(TurnListCacheService.instance.fetchList(null));
	}

	[Fact]
	public void AReplayStepsThroughTheTurnsAndEndsAtTheLiveState()
	{
		GameState live = Match.Begin();
		Pawn blue = live.getPawnAtPosition(2, 3);
		Pawn red = live.getPawnAtPosition(6, 3);
		Match.Select(live, blue);
		Match.Do(live, "MoveUnitAction", Match.At(blue.identifier, 3, 4) + ",\"cancelled\":false");
		Press(TopMenuController.instance, "DoneButton");
		Match.Select(live, red);
		Match.Do(live, "MoveUnitAction", Match.At(red.identifier, 5, 4) + ",\"cancelled\":false");
		Press(TopMenuController.instance, "DoneButton");
		// Once each side has moved and ended a turn, a replay is available.
		Assert.True(GameStateService.instance.canPlayReplay());

		// The replay opens paused; the HUD's Play toggle runs it.
		Press(TopMenuController.instance, "ReplayButton");
		Engine.RunFrames(2);
		UIToggle play = TopMenuController.instance.transform.Find("Replay/HUD/Buttons/Play").GetComponent<UIToggle>();
		GameState replay = GameStateService.GetCurrentGameState();
		// The replay runs on its own GameState, while the live one stays reachable as the
		// non-replay state.
		Assert.NotSame(live, replay);
		Assert.True(replay.isInReplay());
		Assert.Same(live, GameStateService.GetCurrentNonReplayGameState());
		// The last finished turn, red's, starts with red's soldier at home and blue's already moved.
		Assert.NotNull(replay.getPawnAtPosition(6, 3));
		Assert.NotNull(replay.getPawnAtPosition(3, 4));

		Press(TopMenuController.instance, "Replay/HUD/Buttons/Previous");
		// Previous swaps in a new replay state for blue's turn, so the reference is fetched again
		// before playing.
		replay = GameStateService.GetCurrentGameState();
		play.value = true;
		Assert.NotNull(replay.getPawnAtPosition(2, 3));
		Assert.NotNull(replay.getPawnAtPosition(6, 3));

		// Actions follow each half second: blue's turn start, select and move, end turn, then red's.
		Engine.RunFrames(100);
		Assert.Null(replay.getPawnAtPosition(2, 3));
		Assert.NotNull(replay.getPawnAtPosition(6, 3));
		Engine.RunFrames(120);
		Assert.NotNull(replay.getPawnAtPosition(5, 4));

		// The first Next moves to a later replay state, and the second returns to the live match.
		Press(TopMenuController.instance, "Replay/HUD/Buttons/Next");
		Assert.NotSame(replay, GameStateService.GetCurrentGameState());
		Press(TopMenuController.instance, "Replay/HUD/Buttons/Next");
		Assert.Same(live, GameStateService.GetCurrentGameState());

		Press(TopMenuController.instance, "ReplayButton");
		Engine.RunFrames(2);
		play.value = true;
		// Left playing for 600 frames, which is ten seconds, the replay runs out and hands back
		// the live state.
		Engine.RunFrames(600);
		Assert.Same(live, GameStateService.GetCurrentGameState());
	}

	[Fact]
	public void TheFirstRunOfANewVersionClearsTheCachedOnlineGamesAndKeepsThePassAndPlayOnes()
	{
		string key = MatchAfterAMove().getLocalKey();
		ProxyObject saves = (ProxyObject)GameStateUtil.GetLocalGameSavesFile();
		// An online entry under room-1 is added to the saves file and written back encrypted, next
		// to the pass-and-play save.
		saves["room-1"] = new ProxyString("{}");
		GameStateUtil.EncryptGameSaveFile(saves);
		// The preferences as an older build left them.
		Preferences.SetPreferenceValue(Preferences.kFirstRunVersionKey, "0");
		Preferences._SavePreferences();

		// A relaunch followed by a fresh first scene makes the game see the first run of a newer
		// version.
		Relaunch();
		FirstScene.Load();
		Engine.RunFrames(2);

		Assert.False(GameStateUtil.OnlineGameHasBeenSaved("room-1"));
		Assert.True(GameStateUtil.LocalGameHasBeenSaved(key));
	}
}
