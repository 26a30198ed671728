/*
 * Drives the main menu's login against the test server: it types a name, presses Login and waits
 * with Until for the sign-in, the games list or an error. The constructor sets the player id and
 * name read from the environment before each test. StartMenu loads the first scene and keeps its
 * login screen for LogIn. The tests cover a new name, an empty or taken name, an unreachable
 * server, logout and recover after a match, the games list's two-minute cache and the restore of
 * purchases on a first run.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Sign-in and login on the main menu, against the game server stand-in.</summary>
public class SignInTests : Served
{
	LoginScreenController login;

	public SignInTests()
	{
		// This id is what GameCenterService reports as the local player's id once signed in.
		Environment.SetEnvironmentVariable("GAME_PLAYER_ID", "g-rowan");
		Environment.SetEnvironmentVariable("GAME_PLAYER_NAME", "Rowan G.");
	}

	void StartMenu()
	{
		FirstScene.Load();
		Engine.RunFrames(5);
		// Looked up after five frames, once the main menu has come up.
		login = UnityEngine.Object.FindObjectOfType<LoginScreenController>();
	}

	/// <summary>The name typed on the login screen, and Login pressed.</summary>
	void LogIn(string name)
	{
		login.usernameInput.value = name;
		Press(login, "LoginButton");
	}

	[Fact]
	public void LoggingInWithANewNameSignsThePlayerInAndTheGamesListAsksTheServer()
	{
		StartMenu();
		Assert.False(GameCenterService.instance.isSignedIn());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<LogoutButton>());
		string signedIn = null;
		// Records the name the sign-in event carries, so the wait below ends on sign-in.
		GameCenterService.instance.OnSignInEvent += name => signedIn = name;

		LogIn("Rowan");
		Until(() => signedIn != null);

		Assert.Equal("Rowan", signedIn);
		Assert.Equal("g-rowan", GameCenterService.GetLocalPlayerGCID());
		Assert.Equal("Rowan", PlayerPrefs.GetString(OutwittersLocalUser.kRegNameKey));
		Until(() => !login.gameObject.activeSelf);
		// A version-mismatch cell appearing marks the games list as filled from the server, and
		// its mismatch flag must be false.
		Until(() => UnityEngine.Object.FindObjectOfType<VersionMismatchCell>() != null);
		Assert.Null(UnityEngine.Object.FindObjectOfType<LogoutButton>());
		Assert.False(UnityEngine.Object.FindObjectOfType<VersionMismatchCell>().isVersionMisMatch);
	}

	[Fact]
	public void LoggingInWithNoNameOrATakenNameShowsWhy()
	{
		StartMenu();
		LogIn("");
		// An empty name is refused at once, without asking the server.
		Assert.Equal("Please Enter Your Username.", login.errorLabel.text);

		bool taken = false;
		// Asks the server about Rowan and waits until the callback's first argument is true; the
		// login with that name that follows is refused as taken.
		OutwittersOnlineService.instance.IsUsernameValid("Rowan", (unique, message) => taken = unique);
		Until(() => taken);
		LogIn("Rowan");
		Until(() => login.errorContainer.activeSelf);

		Assert.Equal("The name Rowan is already taken.", login.errorLabel.text);
		// After the refusal the login button is enabled again, and nothing is signed in or stored.
		Assert.True(login.loginButton.isEnabled);
		Assert.False(PlayerPrefs.HasKey(OutwittersLocalUser.kRegNameKey));
		Assert.False(GameCenterService.instance.isSignedIn());
	}

	[Fact]
	public void WhenTheServerCannotBeReachedTheGamesListStillComesBack()
	{
		StartMenu();
		LogIn("Rowan");
		GamesListViewController list = UnityEngine.Object.FindObjectOfType<GamesListViewController>();
		Func<bool> listed = () => !list.listProgressIcon.activeSelf && UnityEngine.Object.FindObjectOfType<VersionMismatchCell>() != null;
		Until(listed);

		// Disposing the server makes it unreachable. A forced refresh shows the progress icon at
		// once, and the list must still finish.
		server.Dispose();
		TurnListCacheService.instance.forceRefresh();
		Messenger.Invoke("RefreshGamesList");
		Assert.True(list.listProgressIcon.activeSelf);
		Until(listed);
	}

	[Fact]
	public void LoggingOutAfterAMatchShowsTheLoginPanelOfTheOneNavigationScreenAndRecoverSignsThePlayerBackIn()
	{
		StartMenu();
		LogIn("Rowan");
		Until(() => GameCenterService.instance.isSignedIn() && !GameCenterService.instance.Authenticating);
		GameSetupController setup = UnityEngine.Object.FindObjectOfType<GameSetupController>();
		// Sets up and starts a pass-and-play match, then goes back to the games list, so the
		// logout happens after a match.
		NewGame(setup, "PassNPlay", "PassNPlay");
		Press(setup, "PassNPlay/Slot0/Race");
		Press(setup, "PassNPlay/Slot1/Race");
		Press(setup, "PassNPlay/Next");
		Press(setup, "MapSelect/NextMap");
		Press(setup, "MapSelect/Start");
		Engine.RunFrames(60);
		Press(TopMenuController.instance, "Games");
		Engine.RunFrames(60);

		ChooseTab("Options");
		Press(UnityEngine.Object.FindObjectOfType<MainMenuViewController>(), "Options/Logout");
		Engine.RunFrames(5);
		// one navigation screen: the screens hold one, and no other is left in the scene before it
		MainMenuViewController menu = Assert.Single(ScreenManager.instance.AllScreens.Select(s => s.GetComponent<MainMenuViewController>()).Where(c => c != null));
		Assert.Same(menu, UnityEngine.Object.FindObjectOfType<MainMenuViewController>());
		Assert.True(menu.login.activeSelf);
		Assert.False(PlayerPrefs.HasKey(OutwittersLocalUser.kRegNameKey));

		// Recover signs back in under the stored name without any typing.
		Press(menu, "Login/RecoverButton");
		Until(() => !menu.login.activeSelf);
		Assert.Equal("Rowan", PlayerPrefs.GetString(OutwittersLocalUser.kRegNameKey));
		Assert.True(GameCenterService.instance.isSignedIn());
	}

	[Fact]
	public void TheGamesListIsKeptForTwoMinutesThenAskedForAgain()
	{
		StartMenu();
		LogIn("Rowan");
		Until(() => UnityEngine.Object.FindObjectOfType<VersionMismatchCell>() != null);
		bool listed = false;
		// Right after the list has loaded, fetchList answers from its cache before returning.
		TurnListCacheService.instance.fetchList((outdated, rooms) => listed = true);
		Assert.True(listed);

		// 121 × 60 frames is 121 seconds, one past the two minutes the list is kept. fetchList
		// then returns without calling back, and the answer comes later.
		Engine.RunFrames(121 * 60);
		listed = false;
		TurnListCacheService.instance.fetchList((outdated, rooms) => listed = true);
		Assert.False(listed);
		Until(() => listed);
	}

	[Fact]
	public void AFirstRunRestoresThePurchasesOnceThePlayerSignsIn()
	{
		FirstScene.Load();
		Engine.RunFrames(5);
		Unibiller.RecordPurchaseForTest(GameConstants.kIAPMapPack1);
		try
		{
			Relaunch();
			// A separate data directory makes this launch look like a new device with no local
			// unlocks.
			Application.persistentDataPath = System.IO.Path.Combine(DataDir, "new-phone");
			StartMenu();
			Assert.False(Preferences.IsItemUnlocked(GameConstants.kIAPMapPack1));
			LogIn("Rowan");
			Until(() => GameCenterService.instance.isSignedIn() && !GameCenterService.instance.Authenticating);

			Assert.True(Preferences.IsItemUnlocked(GameConstants.kIAPMapPack1));
		}
		finally
		{
			// Clearing the recorded purchase keeps it from reaching other tests, even when an
			// assertion fails.
			Unibiller.ClearPurchasesForTest();
		}
	}
}
