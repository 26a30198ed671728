using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A pass-and-play match on the board, from its loading screen, played with fed input.</summary>
public class PassAndPlayTests : Fresh
{
	GameState gs;

	GameState StartMatch()
	{
		Prefabs.TopMenu();
		Prefabs.TurnBanner();
		Prefabs.PopUp();
		Prefabs.WhiteOut();
		Prefabs.Cameras();
		GameObject loading = new GameObject("UI_LoadingScreen");
		loading.AddComponent<GameScreen>();
		loading.AddComponent<LoadingScreenController>().Initialize(Match.Settings(false), "crossing.bytes", null);
		// The first player is drawn at random; this draw seats blue (player 0) first.
		Random.InitState(1);
		Engine.RunFrames(60);
		GameState match = GameStateService.GetCurrentGameState();
		Assert.Equal(0, match.getCurrentPlayerIndex());
		return match;
	}

	static void Tap(int i, int j)
	{
		Vector3 screen = Camera.main.WorldToScreenPoint(HexViewComponent.instance.getWorldPositionOfTileIndex(i, j));
		Input.FeedPress(screen);
		Input.FeedRelease(screen);
		Engine.RunFrames(3);
	}

	static T Screen<T>() where T : Component
	{
		return ScreenManager.instance.AllScreens.Select(s => s.GetComponent<T>()).LastOrDefault(c => c != null);
	}

	[Fact]
	public void TheLoadingScreenStartsAMatchOnTheBoardWithTheFirstPlayersTurn()
	{
		gs = StartMatch();

		Assert.NotNull(gs);
		Assert.Equal("crossing.bytes", System.IO.Path.GetFileName(gs.getMapName()));
		Assert.NotNull(HexViewComponent.instance);
		Assert.NotNull(TopMenuController.instance);
		Assert.Equal(GameObject.FindGameObjectWithTag("HexView"), HexViewComponent.instance.gameObject);
		Player first = gs.getCurrentPlayer();
		Assert.Equal(5, first.actionPoints);
		Assert.Equal(first.name + "'s Turn", Screen<TurnStartController>().nameLabel.text);
		Assert.Contains("bg_crossing", Debug.History.Last(l => l.StartsWith("Loading level")));
		Assert.Null(Object.FindObjectOfType<LoadingScreenController>());
	}

	[Fact]
	public void TapsSelectAUnitAndMoveItOnceTheMoveIsConfirmed()
	{
		gs = StartMatch();
		Pawn soldier = gs.getPawnAtPosition(2, 3);

		Tap(2, 3);
		Assert.True(gs.isInContext("SelectUnitContext"));
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("RangeView"));

		Tap(3, 4);
		Assert.True(TopMenuController.instance.moveHandler.gameObject.activeSelf);
		Assert.Same(soldier, gs.getPawnAtPosition(2, 3));
		TopMenuController.instance.onConfirmMove();
		Engine.RunFrames(30);

		Assert.Same(soldier, gs.getPawnAtPosition(3, 4));
		Assert.False(TopMenuController.instance.moveHandler.gameObject.activeSelf);
		Assert.Empty(GameObject.FindGameObjectsWithTag("DragOverlay"));
	}

	[Fact]
	public void AUnitPickedInTheSpawnMenuIsSpawnedOnTheTappedSpawnPoint()
	{
		gs = StartMatch();
		CharacterSpawnData runner = ScriptableObject.CreateInstance<CharacterSpawnData>();
		runner.role = PawnClass.PC_RUNNER;
		UICharacterButton button = new GameObject("RunnerButton").AddComponent<UICharacterButton>();
		button.data = runner;
		button.dimmer = button.gameObject.AddComponent<UIWidgetColorController>();

		Tap(1, 1);
		Assert.True(gs.isInContext("SelectSpawnUnitContext"));
		button.UpdateDescription();

		Assert.Equal(PawnClass.PC_RUNNER, gs.getPawnAtPosition(1, 1).role);
		Assert.Equal(4, gs.getCurrentPlayer().actionPoints);
	}

	[Fact]
	public void EndingTheTurnPassesItAndTheBannerNamesTheNextPlayer()
	{
		gs = StartMatch();
		Player next = gs.getPlayer((gs.getCurrentPlayerIndex() + 1) % 2);

		TopMenuController.instance.onEndTurn();
		Engine.RunFrames(5);

		Assert.Same(next, gs.getCurrentPlayer());
		Assert.Equal(next.name + "'s Turn", Screen<TurnStartController>().nameLabel.text);
		Assert.Equal("Turn 2", Screen<TurnStartController>().turnLabel.text);
	}

	[Fact]
	public void GivingUpEndsTheGameForTheOtherSide()
	{
		gs = StartMatch();

		TopMenuController.instance.onGiveUpButton();
		Engine.RunFrames(2);
		Screen<UIPopUpController>().ConfirmPopUp();

		Assert.Equal(GameOutcome.GO_Player2Wins, gs.getOutcome());
		Assert.NotNull(Screen<WhiteOutController>());
	}

	[Fact]
	public void ADestroyedBaseEndsAnOfflineGameRemovesItsSaveAndAsksForTheGameOverScreen()
	{
		gs = StartMatch();
		GameStateUtil.FinalizeGameStateToDisk();
		Assert.True(GameStateUtil.LocalGameHasBeenSaved(gs.getLocalKey()));
		Pawn soldier = gs.getPawnAtPosition(2, 3);
		gs.moveUnit(soldier.identifier, 7, 3);
		soldier.hasMoved = false;
		gs.addHPToBase(-3, PlayerIdentifier.PI_1);

		Tap(7, 3);
		Tap(8, 3);
		Engine.RunFrames(2);

		Assert.Equal(GameOutcome.GO_Player1Wins, gs.getOutcome());
		GameStateUtil.FinalizeGameStateToDisk();
		Assert.False(GameStateUtil.LocalGameHasBeenSaved(gs.getLocalKey()));
		Assert.Equal(GameConstants.baseExplosionDuration, Screen<WhiteOutController>().baseExplosionDelay);
	}

	[Fact]
	public void BoardInputIsIgnoredWhileTurnedOff()
	{
		gs = StartMatch();

		Messenger<bool>.Invoke(GestureRecognizerComponent.MSG_SET_BUBBLE_DOWN_INPUT, false);
		Tap(2, 3);
		Assert.Null(gs.getActionContext());

		Messenger<bool>.Invoke(GestureRecognizerComponent.MSG_SET_BUBBLE_DOWN_INPUT, true);
		Tap(2, 3);
		Assert.True(gs.isInContext("SelectUnitContext"));
	}

	[Fact]
	public void WithNoWitsLeftTheTurnIsSubmittedByItself()
	{
		gs = StartMatch();
		int first = gs.getCurrentPlayerIndex();

		gs.addActionPointsToCurrentPlayer(-gs.getCurrentPlayer().actionPoints);
		Engine.RunFrames(30);
		Assert.Equal(first, gs.getCurrentPlayerIndex());
		Engine.RunFrames(40);

		Assert.NotEqual(first, gs.getCurrentPlayerIndex());
	}
}
