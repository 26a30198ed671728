using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Two players, each on their own device, playing online against the game server stand-in.</summary>
public class OnlineTests : Served
{
	GameSetupController setup;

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
			Press(login, "LoginButton");
		}
		Until(() => GameCenterService.instance.isSignedIn() && !GameCenterService.instance.Authenticating);
		setup = UnityEngine.Object.FindObjectOfType<GameSetupController>();
		GameObject spinner = setup.GetComponent<GamesListViewController>().listProgressIcon;
		// The start and the sign-in may each ask for the list: it is taken once the server has had no new request for 20 frames.
		int asked = -1, quiet = 0;
		Until(() =>
		{
			int answered = server.Answered("");
			quiet = answered == asked ? quiet + 1 : 0;
			asked = answered;
			return quiet >= 20 && !spinner.activeSelf && (UnityEngine.Object.FindObjectOfType<ActiveGameCell>() != null || UnityEngine.Object.FindObjectOfType<VersionMismatchCell>() != null);
		});
	}

	/// <summary>Frames run until the server has answered that many requests to the path, which the game sends with no answer awaited.</summary>
	void Settle(string path, int count)
	{
		Engine.RunFrame();
		Until(() => server.Answered(path) >= count);
	}

	static GameState Loaded()
	{
		Until(() => TopMenuController.instance != null && UnityEngine.Object.FindObjectOfType<LoadingScreenController>() == null);
		Engine.RunFrames(30);
		// The replay of the turns since the player's last is skipped with whichever Skip it shows.
		Transform skip = new[] { "Replay/HUD/Buttons/Skip", "Replay/HUD/Skip/Skip" }.Select(path => TopMenuController.instance.transform.Find(path)).FirstOrDefault(t => t.gameObject.activeInHierarchy);
		if (skip != null) Press(skip);
		return GameStateService.GetCurrentGameState();
	}

	ActiveGameCell Cell()
	{
		Until(() => UnityEngine.Object.FindObjectOfType<ActiveGameCell>() != null);
		return UnityEngine.Object.FindObjectOfType<ActiveGameCell>();
	}

	/// <summary>The turn is handed on and the player is back on the games list.</summary>
	static void EndTurn()
	{
		Press(TopMenuController.instance, "DoneButton");
		Until(() => UnityEngine.Object.FindObjectOfType<MainMenuViewController>() != null);
		Engine.RunFrames(30);
	}

	/// <summary>A search from the random-opponent or league screen, with the first race picked.</summary>
	GameObject StartSearch(string gameType)
	{
		GameObject search = NewGame(setup, gameType, gameType == "Random" ? "FriendlyRandom" : gameType);
		Assert.False(search.transform.Find("Find").GetComponent<UIButton>().isEnabled);
		Press(search.transform, "Race");
		Press(search.transform, "Find");
		return search;
	}

	GameState Search(string gameType)
	{
		StartSearch(gameType);
		return Loaded();
	}

	/// <summary>Ann opens a random 1v1 and plays her first turn; Ben's search seats him in her room.</summary>
	GameState Paired()
	{
		As("Ann");
		Search("Random");
		EndTurn();
		As("Ben");
		return Search("Random");
	}

	/// <summary>Ann invites Ben to a friendly 1v1 on the first map and plays her first turn.</summary>
	void Invite()
	{
		As("Ben");
		As("Ann");
		GameObject friendly = NewGame(setup, "Friendly", "FriendlyCreate");
		Press(friendly.transform, "Race");
		friendly.transform.Find("Opponent").GetComponent<PlayerSlotData>().SetPlayer("g-Ben", "Ben");
		Press(friendly.transform, "Next");
		MapSelectController maps = UnityEngine.Object.FindObjectOfType<MapSelectController>();
		Press(maps, "NextMap");
		Press(maps, "Start");
		Loaded();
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

		Press(cell, "BG");
		InviteSetupController invite = UnityEngine.Object.FindObjectOfType<InviteSetupController>();
		for (int taps = 0; taps < 3; taps++) invite.raceChooser1v1.SendMessage("OnClick");
		Press(invite, "Join");
		GameState gs = Loaded();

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
		Press(Cell(), "Status/GS_Invited/Decline");
		Settle("/declineInvite", 1);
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

	[Fact]
	public void AMoveSentAsATurnIsTheOtherPlayersTurnWithTheUnitMoved()
	{
		GameState gs = Paired();
		int fromI = 0, fromJ = 0;
		for (int i = 0; i < GameConstants.kMaxMapWidth; i++)
			for (int j = 0; j < GameConstants.kMaxMapHeight; j++)
				if (gs.getPawnAtPosition(i, j) != null && gs.getPawnAtPosition(i, j).owner == PlayerIdentifier.PI_1 && gs.getPawnAtPosition(i, j).role == PawnClass.PC_SOLDIER) { fromI = i; fromJ = j; }
		int id = gs.getPawnAtPosition(fromI, fromJ).identifier;
		global::Match.Select(gs, gs.getPawnAtPosition(fromI, fromJ));
		IAction move = global::Match.Action(gs, "MoveUnitAction", global::Match.At(id, fromI - 1, fromJ) + ",\"cancelled\":false");
		Assert.True(ActionManager.instance.isValid(move, gs));
		ActionManager.instance.doAction(move, gs);
		EndTurn();

		As("Ann");
		ActiveGameCell cell = Cell();
		Assert.Equal(GameStatus.GS_MyTurn, cell.status);
		// a short press opens the game
		cell.transform.Find("BG").SendMessage("OnPress", true);
		cell.transform.Find("BG").SendMessage("OnPress", false);
		Press(cell, "BG");
		GameState ann = Loaded();
		Assert.Equal(id, ann.getPawnAtPosition(fromI - 1, fromJ).identifier);
		Assert.Null(ann.getPawnAtPosition(fromI, fromJ));
		Assert.Same(ann.getPlayer("g-Ann"), ann.getCurrentPlayer());
	}

	[Fact]
	public void AChatMessageReachesTheOtherPlayerOnceTeamMessagesStayInTheTeamAndViewingClearsTheCount()
	{
		Paired();
		Press(TopMenuController.instance, "ChatButton");
		ChatViewController chat = Screen<ChatViewController>();
		chat.chatInputField.value = "hello";
		Press(chat, "Send");
		Press(chat, "Scope");
		chat.chatInputField.value = "our plan";
		Press(chat, "Send");
		Assert.Equal(2, OutwittersOnlineService.instance.getChatData().Count);
		Settle("/sendChat", 2);

		As("Ann");
		ActiveGameCell cell = Cell();
		Assert.Equal(1, cell.chatCount);
		Press(cell, "BG");
		Loaded();
		TinyJSON.ProxyArray history = OutwittersOnlineService.instance.getChatData();
		Assert.Equal(new[] { "hello" }, history.Select(m => (string)m["message"]));
		Press(TopMenuController.instance, "ChatButton");
		Engine.RunFrames(2);
		int lines = Screen<ChatViewController>().textlist.lines.Count;
		Press(Screen<ChatViewController>(), "Close");
		Engine.RunFrames(60);
		Press(TopMenuController.instance, "ChatButton");
		Engine.RunFrames(2);
		Assert.Equal(lines, Screen<ChatViewController>().textlist.lines.Count);
		Press(TopMenuController.instance, "Games");
		Until(() => UnityEngine.Object.FindObjectOfType<MainMenuViewController>() != null);
		Assert.Equal(0, Cell().chatCount);
	}

	[Fact]
	public void ALeagueGameWonMovesTheWinnersPointsAndRankAndTheLeagueScreensShowThem()
	{
		As("Ann");
		Search("League");
		EndTurn();
		As("Ben");
		Search("League");
		Press(TopMenuController.instance, "GiveUp");
		Engine.RunFrames(2);
		Press(Screen<UIPopUpController>(), "Multi/Yes");
		Until(() => GameStateService.GetCurrentNonReplayGameState().getEndGameStats().isLeagueMatch());

		EndGameStats stats = GameStateService.GetCurrentNonReplayGameState().getEndGameStats();
		PlayerStats ann = stats.getWinners()[0], ben = stats.getLosers()[0];
		Assert.Equal(("g-Ann", 25, 1, 1), (ann.gcID, ann.leaguePointsDelta, ann.oldLeagueRank, ann.newLeagueRank));
		Assert.Equal(("g-Ben", -25, 2, -1), (ben.gcID, ben.leaguePointsDelta, ben.newLeagueRank, ben.rankDirection));
		Assert.Equal("Fluffy", ben.newLeague);

		As("Ann");
		Assert.Contains(AwardService.AWARD_WIN, GooglePlayManager.instance.unlockedAchievements);
		ChooseTab("Profile");
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<AchievementsButton>());
		ChooseTab("Games");
		GameObject league = NewGame(setup, "League", "League");
		LeagueFetchData rank = league.transform.Find("Rank/Fluffy").GetComponent<LeagueFetchData>();
		Until(() => rank.gameObject.activeSelf);
		Assert.Equal("1", rank.rankLabel.text);
		Press(league.transform, "Board");
		Until(() => Screen<LeagueBoardController>() != null && Screen<LeagueBoardController>().tableView.GetChildList().Count == 2);
		LeaderboardCell first = Screen<LeagueBoardController>().tableView.GetChildList()[0].GetComponent<LeaderboardCell>();
		Assert.Equal(("[b]Ann[/b]", "[b]25[/b]"), (first.player1Label.text, first.pointsLabel.text));
	}

	[Fact]
	public void ASearchWithTheServerOutOfReachShowsTheCodesMessage()
	{
		As("Ann");
		server.Dispose();
		GameObject search = StartSearch("Random");
		Until(() => Screen<UIPopUpController>() != null);
		Engine.RunFrames(2);

		Assert.Equal("Could not contact server. Please check network connection.", Screen<UIPopUpController>().messageLabel.text);
		Assert.True(search.transform.Find("Find").GetComponent<UIButton>().isEnabled);
	}

	[Fact]
	public void AFriendAddedFromAProfileIsListedWithTheirLeagueAndCanBePickedAsPartner()
	{
		Paired();
		Press(TopMenuController.instance, "ChatButton");
		Press(Screen<ChatViewController>(), "Players/Player0");
		Engine.RunFrames(2);
		AddFriendButton add = Screen<ProfileViewController>().GetComponentInChildren<AddFriendButton>();
		Assert.Equal("g-Ann", add.playerID);
		Press(add);

		As("Ben");
		ChooseTab("Profile");
		FriendCell friend = UnityEngine.Object.FindObjectOfType<FriendCell>();
		Assert.Equal("Ann", friend.nameLabel.text);
		Until(() => friend.transform.Find("League/Fluffy").gameObject.activeSelf);

		ChooseTab("Games");
		GameObject league = NewGame(setup, "League", "League");
		league.transform.Find("ChoosePartner").GetComponent<UIToggle>().value = true;
		Engine.RunFrames(2);
		Press(league.transform.Find("PickPartner").GetComponentInChildren<FriendCell>(), "BG");
		Until(() => league.transform.Find("Partner").GetComponent<PlayerSlotData>().PlayerID == "g-Ann");
		Assert.Equal("g-Ann", league.GetComponent<GameSetupDataHolder>().Data.PartnerID);
	}

	[Fact]
	public void TheWinnerIsAddedAsFriendOnTheGameOverScreenAndTheGamesLinkIsCopiedByALongPressAndOpensAsAReplay()
	{
		Paired();
		Press(TopMenuController.instance, "GiveUp");
		Engine.RunFrames(2);
		Press(Screen<UIPopUpController>(), "Multi/Yes");
		Until(() => Screen<GameOverController>() != null && Screen<GameOverController>().gameObject.activeSelf);
		Engine.RunFrames(2);
		GameOverSlot winner = Screen<GameOverController>().slots[0];
		Press(winner, "Friend");
		Assert.True(LocalFriendsList.instance.IsFriend("g-Ann"));
		Assert.False(winner.friendButton.activeSelf);
		Settle("/sendTurn", 2);

		As("Ann");
		ActiveGameCell cell = Cell();
		Assert.Equal(GameStatus.GS_YouWin, cell.status);
		GameObject row = cell.transform.Find("BG").gameObject;
		row.SendMessage("OnPress", true);
		Engine.RunFrames(70);
		row.SendMessage("OnPress", false);
		Assert.Equal("outwitters://viewgame?id=" + cell.roomKey, UniPasteBoard.text);
		Assert.NotNull(Screen<UILinkCopiedController>());

		Relaunch();
		Application.persistentDataPath = Path.Combine(DataDir, "Cat");
		Environment.SetEnvironmentVariable("GAME_PLAYER_ID", null);
		Environment.SetEnvironmentVariable("GAME_LAUNCH_URL", UniPasteBoard.text);
		FirstScene.Load();
		Until(() => TopMenuController.instance != null);
		Engine.RunFrames(30);

		GameState replay = GameStateService.GetCurrentNonReplayGameState();
		Assert.True(replay.isPublicReplay());
		Assert.False(replay.isLocallyControlled());
		Assert.Equal(cell.roomKey, replay.getOnlineRoomKey());
		Assert.NotEqual(GameOutcome.GO_None, replay.getOutcome());
		Press(TopMenuController.instance, "Games");
		Assert.False(OutwittersOnlineService.IsFetchingReplay());
	}
}
