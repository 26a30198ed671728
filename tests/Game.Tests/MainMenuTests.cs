/*
 * Drives the real main menu frame by frame from FirstScene.Load: tests press named controls with
 * Fresh's helpers, run frames so screens change, then check the GameState that GameStateService
 * reports and which screens are active. StartMenu fills setup and must come first. PassAndPlay,
 * MapSelect and StartPassAndPlay chain the setup screens so a test can start a match from the
 * menu. One test relaunches to find a saved match in the games list, and the account test waits
 * with Until for the sign-up answer.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The main menu from the Player's start: setting up a match and the games list.</summary>
public class MainMenuTests : Fresh
{
	/// <summary>
	/// Null until StartMenu runs; every helper below that uses it needs StartMenu first.
	/// </summary>
	GameSetupController setup;

	/// <summary>The Player's start up to the navigation screen on the games tab.</summary>
	void StartMenu()
	{
		FirstScene.Load();
		Engine.RunFrames(5);
		setup = Object.FindObjectOfType<GameSetupController>();
	}

	static T Find<T>(GameObject screen, string path) where T : Component
	{
		// Transform.Find gives null for a missing path, so a wrong path here fails with a
		// NullReferenceException.
		return screen.transform.Find(path).GetComponent<T>();
	}

	/// <summary>The pass-and-play screen with a race picked in each shown slot (feedback, adorables, ...).</summary>
	GameObject PassAndPlay(bool twoVsTwo)
	{
		GameObject pnp = NewGame(setup, "PassNPlay", "PassNPlay");
		if (twoVsTwo)
		{
			// Turning 1v1 off shows slots 2 and 3; the two frames let the screen update.
			Find<UIToggle>(pnp, "Toggle1v1").value = false;
			Engine.RunFrames(2);
		}
		for (int slot = 0; slot < (twoVsTwo ? 4 : 2); slot++)
		{
			// Slot n gets n + 1 taps on its race button, so each slot gets a different race. Slot
			// 0 gets one tap (TR_FEEDBACK) and slot 1 gets two (TR_ADORABLES), as the first test
			// checks.
			for (int taps = 0; taps <= slot; taps++) Press(pnp.transform, "Slot" + slot + "/Race");
		}
		return pnp;
	}

	MapSelectController MapSelect(GameObject pnp)
	{
		Press(pnp.transform, "Next");
		Engine.RunFrames(2);
		return Object.FindObjectOfType<MapSelectController>();
	}

	/// <summary>A pass-and-play match on the first map of its game type, started from the menu.</summary>
	void StartPassAndPlay(bool twoVsTwo)
	{
		MapSelectController maps = MapSelect(PassAndPlay(twoVsTwo));
		// One NextMap picks the first map: crossing.bytes for 1v1, fourcorners.bytes for 2v2.
		Press(maps, "NextMap");
		Press(maps, "Start");
		Engine.RunFrames(60);
	}

	[Fact]
	public void APassAndPlayMatchSetUpOnTheMenuStartsWithItsPlayersAndGameOverReturnsToTheMenu()
	{
		StartMenu();
		GameObject pnp = PassAndPlay(false);
		Press(pnp.transform, "Slot0/Color");
		Press(pnp.transform, "Slot1/Name");
		PlayerNameEditorController editor = Screen<PlayerNameEditorController>();
		// The name is typed into the editor's input and confirmed with Done; it becomes the second
		// player's name.
		editor.nameInput.value = "Rowan";
		Press(editor, "Done");
		MapSelectController maps = MapSelect(pnp);
		Press(maps, "NextMap");
		// The seed is fixed just before Start, so whatever the start draws at random is
		// repeatable.
		UnityEngine.Random.InitState(1);
		Press(maps, "Start");
		Engine.RunFrames(60);

		GameState gs = GameStateService.GetCurrentGameState();
		Assert.Equal("crossing.bytes", System.IO.Path.GetFileName(gs.getMapName()));
		Assert.Equal(2, gs.getPlayerCount());
		Player first = gs.getPlayer(0), second = gs.getPlayer(1);
		Assert.Equal(("Player 1", TeamColor.TC_GREEN, TeamRace.TR_FEEDBACK), (first.name, first.color, first.race));
		Assert.Equal(("Rowan", TeamColor.TC_RED, TeamRace.TR_ADORABLES), (second.name, second.color, second.race));
		// The navigation screen is the setup controller's parent: hidden while the match runs,
		// shown again after Back.
		GameObject navScreen = setup.transform.parent.gameObject;
		Assert.False(navScreen.activeSelf);

		// The banner's tap starts the turn, and the tutorial a new player is shown is skipped.
		Press(Screen<TurnStartController>());
		Engine.RunFrames(60);
		Press(Screen<TutorialController>(), "Skip");
		Engine.RunFrames(30);
		Assert.Null(Screen<TutorialController>());
		Assert.True(Preferences.IsTutorialComplete(Preferences.kMainTutorial));
		Player quitter = gs.getCurrentPlayer();

		GiveUp();
		// If the first player gave up, player 2 wins; otherwise player 1 wins.
		Assert.Equal(quitter == first ? GameOutcome.GO_Player2Wins : GameOutcome.GO_Player1Wins, gs.getOutcome());
		// At 60 frames a second, this runs the explosion's length plus two seconds before the game
		// over screen is used.
		Engine.RunFrames((int)((GameConstants.baseExplosionDuration + 2f) * 60));
		Press(Screen<GameOverController>(), "Back");
		Engine.RunFrames(60);

		Assert.True(navScreen.activeSelf);
		Assert.True(setup.listView.activeSelf);
		Assert.False(maps.gameObject.activeSelf);
		Assert.Same(navScreen, ScreenManager.instance.TopScreenObject);
		// No object tagged MainNavScreenRefHolder is left once the menu is back.
		Assert.Null(GameObject.FindGameObjectWithTag("MainNavScreenRefHolder"));
	}

	[Fact]
	public void TheGameOverScreensStoreButtonReturnsToTheMenuOnTheStoreTab()
	{
		StartMenu();
		StartPassAndPlay(false);
		GiveUp();
		Engine.RunFrames((int)((GameConstants.baseExplosionDuration + 2f) * 60));
		Press(Screen<GameOverController>(), "Store");
		Engine.RunFrames(60);

		MainMenuViewController menu = Object.FindObjectOfType<MainMenuViewController>();
		Assert.Same(menu.gameObject, ScreenManager.instance.TopScreenObject);
		Assert.True(menu.gameObject.activeSelf);
		// Store lands on the Unlocks panel with its tab toggled on.
		Assert.True(menu.transform.Find("Unlocks").gameObject.activeSelf);
		Assert.True(menu.transform.Find("Tabs/Unlocks").GetComponent<UIToggle>().value);
		Assert.Null(GameObject.FindGameObjectWithTag("MainNavScreenRefHolder"));
	}

	[Fact]
	public void ATwoVersusTwoSetupSeatsFourPlayersInTeamTurns()
	{
		StartMenu();
		StartPassAndPlay(true);

		GameState gs = GameStateService.GetCurrentGameState();
		Assert.Equal("fourcorners.bytes", System.IO.Path.GetFileName(gs.getMapName()));
		Assert.Equal(4, gs.getPlayerCount());
		Assert.Equal(new[] { "Player 1", "Player 2", "Player 3", "Player 4" }, Enumerable.Range(0, 4).Select(i => gs.getPlayer(i).name));
		// Seats 0 and 2 share a team and seat 1 does not, so turns alternate between the teams.
		Assert.Equal(gs.getPlayer(0).team, gs.getPlayer(2).team);
		Assert.NotEqual(gs.getPlayer(0).team, gs.getPlayer(1).team);
	}

	[Fact]
	public void TheStartWaitsForEveryRaceAndAMapOfALockedPackCannotBeStarted()
	{
		StartMenu();
		GameObject pnp = NewGame(setup, "PassNPlay", "PassNPlay");
		UIButton next = Find<UIButton>(pnp, "Next");
		// Next stays disabled until each shown slot has a race, and pressing it while disabled
		// does not open map select.
		Assert.False(next.isEnabled);
		Press(next);
		Assert.False(setup.transform.Find("MapSelect").gameObject.activeSelf);
		Press(pnp.transform, "Slot0/Race");
		Assert.False(next.isEnabled);
		Press(pnp.transform, "Slot1/Race");
		Assert.True(next.isEnabled);
		// 2v2 shows two more slots, with no race picked yet
		Find<UIToggle>(pnp, "Toggle1v1").value = false;
		Assert.False(next.isEnabled);
		Find<UIToggle>(pnp, "Toggle1v1").value = true;
		Assert.True(next.isEnabled);

		MapSelectController maps = MapSelect(pnp);
		Press(maps, "NextMap");
		Press(maps, "NextMap");
		// Two NextMaps reach Open Field, a map of a locked pack. Its Start is disabled, and
		// pressing it starts no match and stays on MainMenu.
		Assert.Equal("Open Field", maps.mapLabel.text);
		Assert.False(maps.startButton.isEnabled);
		Press(maps, "Start");
		Engine.RunFrames(30);
		Assert.Null(GameStateService.GetCurrentGameState());
		Assert.Equal("MainMenu", Application.loadedLevelName);

		// Random draws from the maps the player may start: this seed would draw the locked one.
		Press(maps, "NextMap");
		Assert.Equal("Random", maps.mapLabel.text);
		UnityEngine.Random.InitState(0);
		Press(maps, "Start");
		Engine.RunFrames(60);
		// The locked map is passed over and crossing.bytes is started instead.
		Assert.Equal("crossing.bytes", System.IO.Path.GetFileName(GameStateService.GetCurrentGameState().getMapName()));
	}

	[Fact]
	public void ASavedLocalMatchIsListedAndATapResumesIt()
	{
		StartMenu();
		StartPassAndPlay(false);
		string key = GameStateService.GetCurrentGameState().getLocalKey();
		int wits = GameStateService.GetCurrentGameState().getCurrentPlayer().actionPoints;
		// The save is written out now so the relaunch below can read it.
		GameStateUtil.FinalizeGameStateToDisk();

		// Relaunch resets the engine and the preferences but keeps DataDir, so the saved match
		// survives.
		Relaunch();
		StartMenu();
		// Nothing is loaded until the cell is tapped.
		Assert.Null(GameStateService.GetCurrentGameState());
		ActiveGameCell cell = Object.FindObjectOfType<ActiveGameCell>();
		Assert.Equal(GameStatus.GS_PassNPlay, cell.status);
		Assert.Equal(new[] { "Player 1", "Player 2" }, cell.playerNames);
		Press(cell, "BG");
		Engine.RunFrames(60);

		Assert.Equal(key, GameStateService.GetCurrentGameState().getLocalKey());
		// The turn had started before the save, so no wits are given twice.
		Assert.Equal(wits, GameStateService.GetCurrentGameState().getCurrentPlayer().actionPoints);
		Assert.NotNull(TopMenuController.instance);

		Press(TopMenuController.instance, "Games");
		Engine.RunFrames(60);
		// Going back to Games builds a new cell rather than reusing the first one.
		ActiveGameCell relisted = Object.FindObjectOfType<ActiveGameCell>();
		Assert.NotNull(relisted);
		Assert.NotSame(cell, relisted);
	}

	[Fact]
	public void AccountCreationChecksEachFieldSignsUpAndRefusesATakenName()
	{
		StartMenu();
		ChooseTab("Options");
		AccountCreationController account = Object.FindObjectOfType<AccountCreationController>();
		// An 8-character random suffix gives a name unlikely to be taken already.
		string name = "rowan" + System.Guid.NewGuid().ToString("N").Substring(0, 8);
		System.Action<string, string, string, string> fill = (user, pw, pw2, email) =>
		{
			account.usernameInput.value = user;
			account.pw1Input.value = pw;
			account.pw2Input.value = pw2;
			account.emailInput.value = email;
			Press(account, "Create");
		};
		// Each row holds one bad input and its message: an empty name, 26 characters (one over
		// 25), passwords that differ, a 5-character password, no email, and an email with no dot
		// after the @.
		foreach (var (user, pw, pw2, email, message) in new[] {
			("", "password1", "password1", "r@example.org", "Please enter a username."),
			(new string('r', 26), "password1", "password1", "r@example.org", "Username too long: Max length is 25."),
			(name, "password1", "password2", "r@example.org", "Passwords do not match."),
			(name, "short", "short", "r@example.org", "Password must be at least be 8 characters."),
			(name, "password1", "password1", "", "Please enter an email address for password recovery."),
			(name, "password1", "password1", "r@example", "Invalid Email Address.") })
		{
			fill(user, pw, pw2, email);
			Assert.Equal(message, account.errorLabel.text);
		}

		fill(name, "password1", "password1", "r@example.org");
		// The button is enabled again once the sign-up has an answer; after that, the new user is
		// the current one.
		Until(() => account.createButton.isEnabled);
		Assert.Equal(name, Parse.ParseUser.CurrentUser.Username);
		Until(() => !account.errorContainer.activeSelf);

		// The same name a second time is refused as taken.
		fill(name, "password1", "password1", "r@example.org");
		Until(() => account.createButton.isEnabled);
		Assert.Equal("Username " + name + " already taken.", account.errorLabel.text);
	}
}
