using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Two players, each on their own device, playing online against the game server stand-in.</summary>
public class OnlineTests : Fresh, IDisposable
{
	readonly GameServer server = GameServer.Start();
	GameSetupController setup;

	public OnlineTests()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
	}

	void IDisposable.Dispose()
	{
		foreach (string setting in new[] { "GAME_SERVER_URL", "GAME_PLAYER_ID", "GAME_PLAYER_NAME" }) Environment.SetEnvironmentVariable(setting, null);
		server.Dispose();
		Dispose();
	}

	/// <summary>The player's own phone started up to the games list, signed in (a first start logs in with the name).</summary>
	void As(string name)
	{
		Relaunch();
		Application.persistentDataPath = Path.Combine(DataDir, name);
		GameStateUtil.SetDataPath(Application.persistentDataPath);
		Environment.SetEnvironmentVariable("GAME_PLAYER_ID", "g-" + name);
		FirstScene.Load();
		Engine.RunFrames(5);
		LoginScreenController login = UnityEngine.Object.FindObjectOfType<LoginScreenController>();
		if (login != null)
		{
			login.usernameInput.value = name;
			login.Login();
		}
		Until(() => GameCenterService.instance.isSignedIn() && !GameCenterService.instance.Authenticating);
		setup = UnityEngine.Object.FindObjectOfType<GameSetupController>();
		GameObject spinner = setup.GetComponent<GamesListViewController>().listProgressIcon;
		Until(() => !spinner.activeSelf && (UnityEngine.Object.FindObjectOfType<ActiveGameCell>() != null || UnityEngine.Object.FindObjectOfType<VersionMismatchCell>() != null));
	}

	static T Screen<T>() where T : Component
	{
		return ScreenManager.instance.AllScreens.Select(s => s.GetComponent<T>()).LastOrDefault(c => c != null);
	}

	static GameState Match()
	{
		Until(() => TopMenuController.instance != null && UnityEngine.Object.FindObjectOfType<LoadingScreenController>() == null);
		Engine.RunFrames(30);
		return GameStateService.GetCurrentNonReplayGameState();
	}

	ActiveGameCell Cell()
	{
		Until(() => UnityEngine.Object.FindObjectOfType<ActiveGameCell>() != null);
		return UnityEngine.Object.FindObjectOfType<ActiveGameCell>();
	}

	/// <summary>The turn is handed on and the player is back on the games list.</summary>
	static void EndTurn()
	{
		TopMenuController.instance.onEndTurn();
		Until(() => UnityEngine.Object.FindObjectOfType<MainMenuViewController>() != null);
		Engine.RunFrames(30);
	}

	/// <summary>A search from the random-opponent or league screen, with the first race picked.</summary>
	GameState Search(GSSubScreen screen)
	{
		GameObject search = setup.PushScreen(screen);
		Engine.RunFrames(2);
		search.transform.Find("Race").SendMessage("OnClick");
		search.SendMessage("OnFindMatch");
		return Match();
	}

	/// <summary>Ann opens a random 1v1 and plays her first turn; Ben's search seats him in her room.</summary>
	GameState Paired()
	{
		As("Ann");
		Search(GSSubScreen.FriendlyRandom);
		EndTurn();
		As("Ben");
		return Search(GSSubScreen.FriendlyRandom);
	}

	/// <summary>Ann invites Ben to a friendly 1v1 on the first map and plays her first turn.</summary>
	void Invite()
	{
		As("Ben");
		As("Ann");
		GameObject friendly = setup.PushScreen(GSSubScreen.FriendlyCreate);
		Engine.RunFrames(2);
		friendly.transform.Find("Race").SendMessage("OnClick");
		friendly.transform.Find("Opponent").GetComponent<PlayerSlotData>().SetPlayer("g-Ben", "Ben");
		friendly.transform.Find("Next").GetComponent<GoToMapSelectButton>().OnTapNextButton();
		MapSelectController maps = UnityEngine.Object.FindObjectOfType<MapSelectController>();
		maps.SelectMap(0);
		maps.OnStartTap();
		Match();
		EndTurn();
		As("Ben");
	}

	[Fact]
	public void AFriendlyGameIsListedToTheInvitedPlayerWhoJoinsItWithTheRaceTheyPick()
	{
		Invite();
		ActiveGameCell cell = Cell();
		Assert.Equal(GameStatus.GS_Invited, cell.status);
		Assert.Equal(new[] { "Ann", "Ben" }, cell.playerNames);

		cell.OnTappedRow();
		InviteSetupController invite = UnityEngine.Object.FindObjectOfType<InviteSetupController>();
		for (int taps = 0; taps < 3; taps++) invite.raceChooser1v1.SendMessage("OnClick");
		invite.JoinGame();
		GameState gs = Match();

		Player ben = gs.getPlayer("g-Ben");
		Assert.Equal(TeamRace.TR_SCALLYWAGS, ben.race);
		Assert.Same(ben, gs.getCurrentPlayer());
		Assert.True(gs.isLocallyControlled());
		Assert.Equal(TeamRace.TR_FEEDBACK, gs.getPlayer("g-Ann").race);
	}

	[Fact]
	public void ADeclinedInviteLeavesTheList()
	{
		Invite();
		Cell().OnDeclineInvite();
		for (int frame = 0; frame < 30; frame++) { Engine.RunFrame(); System.Threading.Thread.Sleep(10); }
		Assert.Null(UnityEngine.Object.FindObjectOfType<ActiveGameCell>());

		As("Ann");
		Assert.Null(UnityEngine.Object.FindObjectOfType<ActiveGameCell>());
	}

	[Fact]
	public void TwoPlayersSearchingForARandomOneVersusOneArePairedInOneRoom()
	{
		GameState gs = Paired();

		Assert.Equal(2, gs.getPlayerCount());
		Assert.Equal("g-Ann", gs.getPlayer(0).gcID);
		Assert.Equal("g-Ben", gs.getPlayer(1).gcID);
		Assert.False(gs.getPlayer(1).isPlaceHolder);
		Assert.Same(gs.getPlayer(1), gs.getCurrentPlayer());
		Assert.True(gs.isLocallyControlled());
	}
}
