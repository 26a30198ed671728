/*
 * Drives a two-player pass-and-play match with fed screen taps, button presses and counted frames,
 * and checks the game state and the screens after each step. Each test starts its own match
 * through StartMatch, which asserts that the first player is to move. Tap turns board coordinates
 * into a screen point through the main camera and the hex view, feeds a press and a release, and
 * runs three frames so the input is handled before the next assertion. Waits are counted in frames
 * at 60 to a second, the rate the explosion wait below uses to convert seconds.
 * ShippedScreensTests opens each listed screen prefab in a running match and checks its controller
 * and the log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A pass-and-play match on the board, from its loading screen, played with fed input.</summary>
public class PassAndPlayTests : Fresh
{
	/// <summary>
	/// Holds the match of the running test; each test sets it from StartMatch.
	/// </summary>
	GameState gs;

	GameState StartMatch()
	{
		GameState match = Match.Begin();
		Assert.Equal(0, match.getCurrentPlayerIndex());
		return match;
	}

	static void Tap(int i, int j)
	{
		// Converting the tile's world position to screen space makes the fed press land on that
		// tile wherever the camera is.
		Vector3 screen = Camera.main.WorldToScreenPoint(HexViewComponent.instance.getWorldPositionOfTileIndex(i, j));
		Input.FeedPress(screen);
		Input.FeedRelease(screen);
		Engine.RunFrames(3);
	}

	[Fact]
	public void TheLoadingScreenStartsAMatchOnTheBoardWithTheFirstPlayersTurn()
	{
		gs = StartMatch();

		Assert.NotNull(gs);
		// Only the file name is compared, so the directory the map is loaded from does not matter.
		Assert.Equal("crossing.bytes", System.IO.Path.GetFileName(gs.getMapName()));
		Assert.NotNull(HexViewComponent.instance);
		Assert.NotNull(TopMenuController.instance);
		Assert.Equal(GameObject.FindGameObjectWithTag("HexView"), HexViewComponent.instance.gameObject);
		Player first = gs.getCurrentPlayer();
		Assert.Equal(5, first.actionPoints);
		Assert.Equal(first.name + "'s Turn", Screen<TurnStartController>().nameLabel.text);
		// The most recent "Loading level" log line names the level that was loaded, and it must
		// include the crossing background.
		Assert.Contains("bg_crossing", Debug.History.Last(l => l.StartsWith("Loading level")));
		// The loading screen must be gone once the match is shown.
		Assert.Null(Object.FindObjectOfType<LoadingScreenController>());
	}

	[Fact]
	public void TapsSelectAUnitAndMoveItOnceTheMoveIsConfirmed()
	{
		gs = StartMatch();
		Pawn soldier = gs.getPawnAtPosition(2, 3);

		Tap(2, 3);
		// Tapping the unit at (2,3) puts the match in the unit-selection context and draws its
		// range.
		Assert.True(gs.isInContext("SelectUnitContext"));
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("RangeView"));

		// A tap on (3,4) only proposes the move: the confirm handler shows while the soldier is
		// still at (2,3).
		Tap(3, 4);
		Assert.True(TopMenuController.instance.moveHandler.gameObject.activeSelf);
		Assert.Same(soldier, gs.getPawnAtPosition(2, 3));
		Press(TopMenuController.instance, "MoveConfirm/OK");
		// Thirty frames let the confirmed move play out before its end tile is checked.
		Engine.RunFrames(30);

		Assert.Same(soldier, gs.getPawnAtPosition(3, 4));
		Assert.False(TopMenuController.instance.moveHandler.gameObject.activeSelf);
		Assert.Empty(GameObject.FindGameObjectsWithTag("DragOverlay"));
	}

	[Fact]
	public void TheSpawnMenuPreviewsAUnitAndATapOnTheSameUnitSpawnsIt()
	{
		gs = StartMatch();
		GameObject menu = TopMenuController.instance.spawnMenu;
		Assert.False(menu.activeSelf);

		// Tapping (1,1) opens the spawn menu, which previews the Runner at a cost of 1 before any
		// choice is made.
		Tap(1, 1);
		Engine.RunFrames(30);
		Assert.True(menu.activeSelf);
		CharacterSpawnSelectListener description = menu.GetComponentInChildren<CharacterSpawnSelectListener>();
		UIWitSpawnSelectListener cost = menu.GetComponentInChildren<UIWitSpawnSelectListener>();
		Assert.Equal("Runner", description.roleLabel.text);
		Assert.Equal("x 1", cost.witLabel.text);

		UICharacterButton soldier = menu.GetComponentsInChildren<UICharacterButton>().Single(b => b.data.role == PawnClass.PC_SOLDIER);
		// The first press on a unit button only previews that unit, and the tile stays empty.
		Press(soldier);
		Engine.RunFrames(30);
		Assert.Equal("Soldier", description.roleLabel.text);
		Assert.Equal("3 Spaces", description.moveLabel.text);
		Assert.Null(gs.getPawnAtPosition(1, 1));

		// A second press on the same button spawns the unit. Action points fall from the 5 a turn
		// starts with to 3, and the menu closes.
		Press(soldier);
		Engine.RunFrames(2);
		Assert.Equal(PawnClass.PC_SOLDIER, gs.getPawnAtPosition(1, 1).role);
		Assert.Equal(3, gs.getCurrentPlayer().actionPoints);
		Assert.False(menu.activeSelf);
	}

	[Fact]
	public void EachPlayersSpawnMenuOffersTheSpecialOfTheirRaceAlone()
	{
		gs = StartMatch();
		// Reads the single button under Buttons/Special on each call, so it reflects whichever
		// player's menu is open.
		System.Func<PawnClass> special = () => TopMenuController.instance.spawnMenu.transform.Find("Buttons/Special").GetComponentsInChildren<UICharacterButton>().Single().data.role;
		Tap(1, 1);
		Engine.RunFrames(30);
		Assert.Equal(PawnClass.PC_BRAMBLE, special());

		// Done ends the first player's turn, and pressing the turn banner hands the board to the
		// second player.
		Press(TopMenuController.instance, "DoneButton");
		Engine.RunFrames(5);
		Press(Screen<TurnStartController>());
		Engine.RunFrames(60);
		// Scans every map cell row by row, mapping k to (k % width, k / width); with a width of
		// 10, k = 23 is (3, 2). The first non-null LT_SPAWN1 tile is tapped to open the second
		// player's spawn menu.
		TileInstance spawn = Enumerable.Range(0, GameConstants.kMaxMapWidth * GameConstants.kMaxMapHeight)
			.Select(k => gs.getTileAtPosition(k % GameConstants.kMaxMapWidth, k / GameConstants.kMaxMapWidth))
			.First(t => t != null && t.logicalType == TileLogicalType.LT_SPAWN1);
		Tap(spawn.ix, spawn.iy);
		Engine.RunFrames(30);
		Assert.Equal(PawnClass.PC_MOBI, special());
	}

	[Fact]
	public void EndingTheTurnPassesItAndTheBannerNamesTheNextPlayer()
	{
		gs = StartMatch();
		// With two players, (index + 1) % 2 gives the other one: index 0 gives 1 and index 1 gives
		// 0.
		Player next = gs.getPlayer((gs.getCurrentPlayerIndex() + 1) % 2);

		Press(TopMenuController.instance, "DoneButton");
		Engine.RunFrames(5);

		Assert.Same(next, gs.getCurrentPlayer());
		Assert.Equal(next.name + "'s Turn", Screen<TurnStartController>().nameLabel.text);
		// Passing the turn also moves the counter to Turn 2.
		Assert.Equal("Turn 2", Screen<TurnStartController>().turnLabel.text);
	}

	[Fact]
	public void ANewPlayersTutorialShowsEachSlideWithTheRingItsStepPuts()
	{
		gs = StartMatch();
		// Pressing the turn banner at the start of a fresh run brings up the tutorial on its first
		// slide.
		Press(Screen<TurnStartController>());
		Engine.RunFrames(60);
		TutorialController tutorial = Screen<TutorialController>();
		Assert.True(tutorial.slides[0].activeSelf);

		// Each pass presses Next, then checks that the previous slide is hidden, the current one
		// shows and a highlight ring exists. The slide number goes into the failure message.
		for (int slide = 1; slide < tutorial.slides.Count; slide++)
		{
			// the second slide rings the unit the player has selected
			if (slide == 2) Tap(2, 3);
			Press(tutorial, "Next");
			Engine.RunFrames(60);
			Assert.False(tutorial.slides[slide - 1].activeSelf);
			Assert.True(tutorial.slides[slide].activeSelf);
			Assert.True(GameObject.Find("TutorialHighlight(Clone)") != null, "slide " + slide);
		}
		// Next on the last slide closes the tutorial and records the main tutorial as complete.
		Press(tutorial, "Next");
		Engine.RunFrames(30);
		Assert.True(Preferences.IsTutorialComplete(Preferences.kMainTutorial));
		Assert.Null(Screen<TutorialController>());
	}

	[Fact]
	public void ADestroyedBaseEndsAnOfflineGameRemovesItsSaveAndShowsTheWinnerOnTheGameOverScreenAndViewShowsTheBoard()
	{
		gs = StartMatch();
		// Writing the match to disk first makes its save exist, so its removal when the match ends
		// can be checked.
		GameStateUtil.FinalizeGameStateToDisk();
		Assert.True(GameStateUtil.LocalGameHasBeenSaved(gs.getLocalKey()));
		Pawn soldier = gs.getPawnAtPosition(2, 3);
		// The soldier is placed next to the base at (8,3) directly through the game state.
		gs.moveUnit(soldier.identifier, 7, 3);
		// Resets the moved flag so the soldier is able to act on the taps below.
		soldier.hasMoved = false;
		// Lowering PI_1's base HP by 3 means the single tapped attack on (8,3) ends the match.
		gs.addHPToBase(-3, PlayerIdentifier.PI_1);

		Tap(7, 3);
		Tap(8, 3);
		Engine.RunFrames(2);

		Assert.Equal(GameOutcome.GO_Player1Wins, gs.getOutcome());
		// Finalizing again after the win must leave no save for this offline game.
		GameStateUtil.FinalizeGameStateToDisk();
		Assert.False(GameStateUtil.LocalGameHasBeenSaved(gs.getLocalKey()));
		Assert.Equal(GameConstants.baseExplosionDuration, Screen<WhiteOutController>().baseExplosionDelay);
		// Waits out the explosion plus two seconds, converted to frames at 60 a second; with a
		// 3-second explosion that is 300 frames.
		Engine.RunFrames((int)((GameConstants.baseExplosionDuration + 2f) * 60));
		GameOverController gameOver = Screen<GameOverController>();
		Assert.Equal(gs.getPlayer(0).name, gameOver.slots[0].nameLabel.text);
		// Only two players played, so the third slot is hidden.
		Assert.False(gameOver.slots[2].gameObject.activeSelf);

		// View leaves the game over screen for the board and its HUD
		Press(gameOver, "View");
		Engine.RunFrames(60);
		Assert.Null(Screen<GameOverController>());
		Assert.True(TopMenuController.instance.gameObject.activeSelf);
		Assert.NotNull(HexViewComponent.instance);
	}

	[Fact]
	public void ViewFromAGameOverOpenedByTheLeagueChangeScreenShowsTheHud()
	{
		gs = StartMatch();
		// as GameOverController opens it for a demoted player
		DemotionController demotion = ScreenManager.instance.AddScreen("UI_DemotionScreen", 0.3f).GetComponent<DemotionController>();
		demotion.NewLeague = "Fluffy";
		demotion.OldLeague = "Clever";
		Engine.RunFrames(60);

		// Exit on the demotion screen leads to the game over screen, and its View must still bring
		// back the HUD.
		Press(demotion, "Exit");
		Engine.RunFrames(60);
		Press(Screen<GameOverController>(), "View");
		Engine.RunFrames(60);

		Assert.Null(Screen<GameOverController>());
		Assert.True(TopMenuController.instance.gameObject.activeSelf);
	}

	[Fact]
	public void BoardInputIsIgnoredWhileTurnedOff()
	{
		gs = StartMatch();

		// With bubble-down input turned off, a tap on the unit selects nothing and leaves no
		// action context.
		Messenger<bool>.Invoke(GestureRecognizerComponent.MSG_SET_BUBBLE_DOWN_INPUT, false);
		Tap(2, 3);
		Assert.Null(gs.getActionContext());

		// Turning the input back on makes the same tap select the unit.
		Messenger<bool>.Invoke(GestureRecognizerComponent.MSG_SET_BUBBLE_DOWN_INPUT, true);
		Tap(2, 3);
		Assert.True(gs.isInContext("SelectUnitContext"));
	}

	[Fact]
	public void WithNoWitsLeftTheTurnIsSubmittedByItself()
	{
		gs = StartMatch();
		int first = gs.getCurrentPlayerIndex();

		// Takes away all of the current player's action points. After 30 frames the turn is still
		// theirs; after 40 more it has passed without any press.
		gs.addActionPointsToCurrentPlayer(-gs.getCurrentPlayer().actionPoints);
		Engine.RunFrames(30);
		Assert.Equal(first, gs.getCurrentPlayerIndex());
		Engine.RunFrames(40);

		Assert.NotEqual(first, gs.getCurrentPlayerIndex());
	}
}

/// <summary>Every screen the game ships, opened as the game opens it, in a running match (UI_GameOver: the match test).</summary>
public class ShippedScreensTests : Fresh
{
	[Theory]
	[InlineData("UI_topmenu", typeof(TopMenuController))]
	[InlineData("UI_turnbanner", typeof(TurnStartController))]
	[InlineData("UI_popup", typeof(UIPopUpController))]
	[InlineData("UI_popup_extended", typeof(UIPopUpController))]
	[InlineData("UI_SendTurn", typeof(SendTurnController))]
	[InlineData("UI_WhiteOut", typeof(WhiteOutController))]
	[InlineData("UI_PromotionScreen", typeof(PromotionController))]
	[InlineData("UI_DemotionScreen", typeof(DemotionController))]
	[InlineData("UI_Chat", typeof(ChatViewController))]
	[InlineData("UI_ProfileScreen", typeof(ProfileViewController))]
	[InlineData("UI_Tutorial", typeof(TutorialController))]
	[InlineData("UI_TutorialCap", typeof(TutorialController))]
	[InlineData("UI_TutorialDone", typeof(TutorialController))]
	[InlineData("UI_HelpScreen", typeof(GameScreen))]
	[InlineData("UI_ProgressLoader", typeof(GameScreen))]
	[InlineData("UI_LinkCopied", typeof(UILinkCopiedController))]
	public void EachScreenComesUpWithItsController(string name, System.Type controller)
	{
		Match.Begin();
		// Remembers how many log lines exist, so only the lines written while this screen opens
		// are checked.
		int logged = Debug.History.Count;

		GameObject screen = ScreenManager.instance.AddScreen(name);
		Engine.RunFrames(60);

		Assert.NotNull(screen.GetComponent(controller));
		// Every screen must carry a GameScreen as well as its own controller.
		Assert.NotNull(screen.GetComponent<GameScreen>());
		Assert.DoesNotContain(Debug.History.Skip(logged), l => l.StartsWith("Exception") || l.StartsWith("Error"));
	}
}
