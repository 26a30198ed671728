using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Two players, each on their own device, playing online against the game server stand-in.</summary>
public class OnlineTests : Served
{
	/// <summary>
	/// The games-list controller on the current player's phone; each call to As replaces it.
	/// </summary>
	GameSetupController setup;
	/// <summary>
	/// The games list's progress icon. The list is read only once this is hidden, and Relisted
	/// refreshes only then.
	/// </summary>
	GameObject spinner;
	/// <summary>
	/// The fixed-reply listener started by ServerAnswers. It stays null in tests that never call
	/// ServerAnswers.
	/// </summary>
	System.Net.HttpListener fixedReply;

	/// <summary>The server's address now answers every request with the same body.</summary>
	void ServerAnswers(string body)
	{
		server.Dispose();
		fixedReply = new System.Net.HttpListener();
		fixedReply.Prefixes.Add(server.Url + "/");
		fixedReply.Start();
		// A background thread, so a listener still waiting for a request does not keep the test
		// process alive.
		new System.Threading.Thread(() =>
		{
			try
			{
				// The body is encoded once, and the loop answers each request with it and an exact
				// Content-Length. An empty body gives a zero-length reply.
				for (byte[] bytes = System.Text.Encoding.UTF8.GetBytes(body); ; )
				{
					// GetContext blocks until a request comes in. When Close shuts the listener,
					// this throws, and the empty catch ends the thread.
					System.Net.HttpListenerContext context = fixedReply.GetContext();
					context.Response.ContentLength64 = bytes.Length;
					context.Response.OutputStream.Write(bytes, 0, bytes.Length);
					context.Response.Close();
				}
			}
			catch (Exception) { }
		}) { IsBackground = true }.Start();
	}

	protected override void Close()
	{
		// fixedReply is null unless ServerAnswers ran, so only a listener that was started is
		// closed.
		if (fixedReply != null) fixedReply.Close();
		base.Close();
	}

	/// <summary>The player's own phone started up to the games list, signed in (a first start logs in with the name).</summary>
	void As(string name)
	{
		// The app is relaunched before the data path is set, so the new player's saves go under
		// DataDir/name and are kept apart from the other players' saves.
		Relaunch();
		Application.persistentDataPath = Path.Combine(DataDir, name);
		GameStateUtil.SetDataPath(Application.persistentDataPath);
		// The player id "g-" + name is the gcID that later assertions compare against.
		Environment.SetEnvironmentVariable("GAME_PLAYER_ID", "g-" + name);
		FirstScene.Load();
		Until(() => UnityEngine.Object.FindObjectOfType<GameSetupController>() != null);
		LoginScreenController login = UnityEngine.Object.FindObjectOfType<LoginScreenController>();
		// The login screen appears only on a player's first start. Later starts sign in without
		// it.
		if (login != null)
		{
			login.usernameInput.value = name;
			Press(login, "LoginButton");
		}
		Until(() => GameCenterService.instance.isSignedIn() && !GameCenterService.instance.Authenticating);
		setup = UnityEngine.Object.FindObjectOfType<GameSetupController>();
		spinner = setup.GetComponent<GamesListViewController>().listProgressIcon;
		// The list is ready once the spinner is hidden and either a game cell or a
		// VersionMismatchCell is shown. The VersionMismatchCell also stands in for an empty list
		// (see the reply theory).
		Until(() => !spinner.activeSelf && (UnityEngine.Object.FindObjectOfType<ActiveGameCell>() != null || UnityEngine.Object.FindObjectOfType<VersionMismatchCell>() != null));
	}

	/// <summary>The player leaves the app and comes back to the games list, until the list shows what they wait for.</summary>
	void Relisted(Func<bool> shows)
	{
		Until(() =>
		{
			// The condition is checked before any refresh, so a list that already shows it returns
			// at once.
			if (shows()) return true;
			// A refresh starts only while no fetch is showing. It sends OnApplicationPause(false)
			// as if the app came back from the background, then switches tabs to rebuild the list.
			if (!spinner.activeSelf)
			{
				UnityEngine.Object.FindObjectOfType<ServiceLocator>().SendMessage("OnApplicationPause", false);
				ChooseTab("Profile");
				ChooseTab("Games");
			}
			return false;
		});
	}

	/// <summary>The games list's first cell shows the game as the condition wants it.</summary>
	static bool Listed(Func<ActiveGameCell, bool> shows)
	{
		ActiveGameCell cell = UnityEngine.Object.FindObjectOfType<ActiveGameCell>();
		return cell != null && shows(cell);
	}

	static GameState Loaded()
	{
		// The player's turn starts with its banner, or with the replay of the turns since their last, skipped with whichever Skip it shows.
		Func<Transform> skip = () => new[] { "Replay/HUD/Buttons/Skip", "Replay/HUD/Skip/Skip" }.Select(path => TopMenuController.instance.transform.Find(path)).FirstOrDefault(t => t.gameObject.activeInHierarchy);
		// The last condition lets this return when it is not this phone's turn, or when a replay
		// is shown; then neither a Skip button nor the turn-start screen comes up.
		Until(() => TopMenuController.instance != null && UnityEngine.Object.FindObjectOfType<LoadingScreenController>() == null
			&& (skip() != null || Screen<TurnStartController>() != null || !GameStateService.GetCurrentGameState().isLocallyControlled()));
		if (skip() != null) Press(skip());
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
		// Done hands the turn on, and the wait ends only when the main menu is back.
		Press(TopMenuController.instance, "DoneButton");
		Until(() => UnityEngine.Object.FindObjectOfType<MainMenuViewController>() != null);
	}

	/// <summary>A search from the random-opponent or league screen, with the first race picked.</summary>
	GameObject StartSearch(string gameType)
	{
		// A random game uses the "FriendlyRandom" screen; other types use the screen of their own
		// name. Find must stay disabled until a race is picked.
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
		// Ann searches first, gets a room and ends her first turn. Ben's search then joins that
		// room, so he sits in seat 1 and it is his turn.
		As("Ann");
		Search("Random");
		EndTurn();
		As("Ben");
		return Search("Random");
	}

	/// <summary>Ann invites Ben to a friendly game on the first map and plays her first turn; a 2v2 has Cat as her partner and Dan with Ben.</summary>
	void Invite(bool twoVsTwo = false)
	{
		// Ben's phone is started once before Ann's, so he has signed in before she invites g-Ben.
		As("Ben");
		As("Ann");
		GameObject friendly = NewGame(setup, "Friendly", "FriendlyCreate");
		Press(friendly.transform, "Race");
		// The 1v1 toggle is turned off for a 2v2, and only then are the partner and
		// second-opponent slots filled.
		friendly.transform.Find("Toggle1v1").GetComponent<UIToggle>().value = !twoVsTwo;
		if (twoVsTwo)
		{
			friendly.transform.Find("Partner").GetComponent<PlayerSlotData>().SetPlayer("g-Cat", "Cat");
			friendly.transform.Find("Opponent2").GetComponent<PlayerSlotData>().SetPlayer("g-Dan", "Dan");
		}
		friendly.transform.Find("Opponent").GetComponent<PlayerSlotData>().SetPlayer("g-Ben", "Ben");
		Press(friendly.transform, "Next");
		MapSelectController maps = UnityEngine.Object.FindObjectOfType<MapSelectController>();
		Press(maps, "NextMap");
		Press(maps, "Start");
		// Ann's game loads and she ends her first turn at once, then the phone goes to Ben for the
		// checks.
		Loaded();
		EndTurn();
		As("Ben");
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AFriendlyGameIsListedToTheInvitedPlayerWhoJoinsItWithTheRaceTheyPick(bool twoVsTwo)
	{
		Invite(twoVsTwo);
		ActiveGameCell cell = Cell();
		Assert.Equal(GameStatus.GS_Invited, cell.status);
		Assert.Equal(twoVsTwo ? new[] { "Ann", "Ben", "Cat", "Dan" } : new[] { "Ann", "Ben" }, cell.playerNames);

		Press(cell, "BG");
		InviteSetupController invite = UnityEngine.Object.FindObjectOfType<InviteSetupController>();
		// Three taps step the 1v1 race chooser to the race asserted for Ben below. Ann keeps the
		// race from her single Race press.
		for (int taps = 0; taps < 3; taps++) invite.raceChooser1v1.SendMessage("OnClick");
		Press(invite, "Join");
		GameState gs = Loaded();

		Player ben = gs.getPlayer("g-Ben");
		Assert.Equal(TeamRace.TR_SCALLYWAGS, ben.race);
		// Ann has already played her turn, so after joining it is Ben's turn on his own phone.
		Assert.Same(ben, gs.getCurrentPlayer());
		Assert.True(gs.isLocallyControlled());
		Assert.Equal(TeamRace.TR_FEEDBACK, gs.getPlayer("g-Ann").race);
	}

	[Fact]
	public void ADeclinedInviteLeavesTheList()
	{
		Invite();
		// Decline removes the cell on Ben's phone at once. Ann's list loses it only after
		// refreshes, through Relisted.
		Press(Cell(), "Status/GS_Invited/Decline");
		Until(() => UnityEngine.Object.FindObjectOfType<ActiveGameCell>() == null);

		As("Ann");
		Relisted(() => UnityEngine.Object.FindObjectOfType<ActiveGameCell>() == null);
	}

	[Fact]
	public void TwoPlayersSearchingForARandomOneVersusOneArePairedInOneRoom()
	{
		GameState gs = Paired();

		Assert.Equal(2, gs.getPlayerCount());
		Assert.Equal("g-Ann", gs.getPlayer(0).gcID);
		Assert.Equal("g-Ben", gs.getPlayer(1).gcID);
		// Seat 1 is held by Ben himself, not by a placeholder.
		Assert.False(gs.getPlayer(1).isPlaceHolder);
		Assert.Same(gs.getPlayer(1), gs.getCurrentPlayer());
		Assert.True(gs.isLocallyControlled());
	}

	[Fact]
	public void AMoveSentAsATurnIsTheOtherPlayersTurnWithTheUnitMoved()
	{
		GameState gs = Paired();
		int fromI = 0, fromJ = 0;
		// The scan keeps the last red soldier found, in order of column then row. The soldier
		// moves one column left in the same row.
		for (int i = 0; i < GameConstants.kMaxMapWidth; i++)
			for (int j = 0; j < GameConstants.kMaxMapHeight; j++)
				if (gs.getPawnAtPosition(i, j) != null && gs.getPawnAtPosition(i, j).owner == PlayerIdentifier.PI_1 && gs.getPawnAtPosition(i, j).role == PawnClass.PC_SOLDIER) { fromI = i; fromJ = j; }
		int id = gs.getPawnAtPosition(fromI, fromJ).identifier;
		// The unit is selected first, as a player would do before moving it.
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
		// Ann's loaded board shows the same pawn identifier at the new tile and nothing at the old
		// one, and it is her turn.
		Assert.Equal(id, ann.getPawnAtPosition(fromI - 1, fromJ).identifier);
		Assert.Null(ann.getPawnAtPosition(fromI, fromJ));
		Assert.Same(ann.getPlayer("g-Ann"), ann.getCurrentPlayer());
	}

	[Fact]
	public void AChatMessageReachesTheOtherPlayerOnceTeamMessagesStayInTheTeamAndViewingClearsTheCount()
	{
		Paired();
		// Ben sends "hello" to everyone. Scope then switches to team chat and "our plan" is sent.
		// His own chat data holds both messages.
		Press(TopMenuController.instance, "ChatButton");
		ChatViewController chat = Screen<ChatViewController>();
		chat.chatInputField.value = "hello";
		Press(chat, "Send");
		Press(chat, "Scope");
		chat.chatInputField.value = "our plan";
		Press(chat, "Send");
		Assert.Equal(2, OutwittersOnlineService.instance.getChatData().Count);

		As("Ann");
		// Ann's cell shows one unread message, because the team message stays within Ben's team.
		Relisted(() => Listed(cell => cell.chatCount == 1));
		Press(Cell(), "BG");
		Loaded();
		TinyJSON.ProxyArray history = OutwittersOnlineService.instance.getChatData();
		Assert.Equal(new[] { "hello" }, history.Select(m => (string)m["message"]));
		Func<bool> chatShown = () => Screen<ChatViewController>() != null && Screen<ChatViewController>().textlist.lines.Count > 0;
		Press(TopMenuController.instance, "ChatButton");
		Until(chatShown);
		// The line count is noted, and reopening the chat must show the same count, so messages
		// are not added twice.
		int lines = Screen<ChatViewController>().textlist.lines.Count;
		Press(Screen<ChatViewController>(), "Close");
		Until(() => Screen<ChatViewController>() == null);
		Press(TopMenuController.instance, "ChatButton");
		Until(chatShown);
		Assert.Equal(lines, Screen<ChatViewController>().textlist.lines.Count);
		Press(TopMenuController.instance, "Games");
		Until(() => UnityEngine.Object.FindObjectOfType<MainMenuViewController>() != null);
		// Viewing the chat clears the unread count on the games list.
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
		GiveUp();
		// After Ben gives up, the wait lasts until the end stats are marked as a league match.
		Until(() => GameStateService.GetCurrentNonReplayGameState().getEndGameStats().isLeagueMatch());

		EndGameStats stats = GameStateService.GetCurrentNonReplayGameState().getEndGameStats();
		PlayerStats ann = stats.getWinners()[0], ben = stats.getLosers()[0];
		// Ann gains 25 points and stays rank 1. Ben loses 25, his new rank is 2 with direction -1,
		// and he is in the Fluffy league.
		Assert.Equal(("g-Ann", 25, 1, 1), (ann.gcID, ann.leaguePointsDelta, ann.oldLeagueRank, ann.newLeagueRank));
		Assert.Equal(("g-Ben", -25, 2, -1), (ben.gcID, ben.leaguePointsDelta, ben.newLeagueRank, ben.rankDirection));
		Assert.Equal("Fluffy", ben.newLeague);

		As("Ann");
		// On Ann's relaunch, her win has unlocked the win award.
		Assert.Contains(AwardService.AWARD_WIN, GooglePlayManager.instance.unlockedAchievements);
		ChooseTab("Profile");
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<AchievementsButton>());
		ChooseTab("Games");
		GameObject league = NewGame(setup, "League", "League");
		LeagueFetchData rank = league.transform.Find("Rank/Fluffy").GetComponent<LeagueFetchData>();
		Until(() => rank.gameObject.activeSelf);
		Assert.Equal("1", rank.rankLabel.text);
		Press(league.transform, "Board");
		// The board waits for two rows. The first row is Ann, with her name and 25 points in bold
		// markup.
		Until(() => Screen<LeagueBoardController>() != null && Screen<LeagueBoardController>().tableView.GetChildList().Count == 2);
		LeaderboardCell first = Screen<LeagueBoardController>().tableView.GetChildList()[0].GetComponent<LeaderboardCell>();
		Assert.Equal(("[b]Ann[/b]", "[b]25[/b]"), (first.player1Label.text, first.pointsLabel.text));
	}

	[Fact]
	public void AClosedWonGameGoesToTheEndOfTheListAndTheGameAboveItOpensFromItsRow()
	{
		Paired();
		// Ben gives up, then Ann opens a second random game, so her list should hold the won game
		// first and the waiting game second.
		GiveUp();
		Until(() => Screen<GameOverController>() != null);
		As("Ann");
		Search("Random");
		EndTurn();
		Func<ActiveGameCell[]> cells = () => setup.GetComponent<GamesListViewController>().listGridContainer.GetChildList().Select(t => t.GetComponent<ActiveGameCell>()).ToArray();
		Relisted(() => cells().Length == 2 && cells()[0] != null && cells()[0].status == GameStatus.GS_YouWin);
		// The waiting cell is kept by reference, because closing the won game reorders the rows.
		ActiveGameCell waiting = cells()[1];

		Press(cells()[0], "Status/GS_YouWin/Close");
		// Closing the won game moves it to the end of the list as GS_YouWinOld. The waiting game
		// then opens from its own row, with its own room key.
		Assert.Equal(GameStatus.GS_YouWinOld, cells()[1].status);
		Press(waiting, "BG");
		Assert.Equal(waiting.roomKey, Loaded().getOnlineRoomKey());
	}

	[Theory]
	[InlineData("{\"error\":\"version mis-match\"}", true)]
	[InlineData("", false)]
	public void AGamesListReplyWithNoRoomsShowsTheVersionMismatchOrTheNoGamesCell(string reply, bool mismatch)
	{
		As("Ann");
		Search("Random");
		EndTurn();
		// The list fetch now gets the fixed reply. The error body should show the cell with
		// isVersionMisMatch true, and the empty body the same cell with it false.
		ServerAnswers(reply);
		Relisted(() => !spinner.activeSelf && UnityEngine.Object.FindObjectOfType<ActiveGameCell>() == null
			&& UnityEngine.Object.FindObjectOfType<VersionMismatchCell>() != null && UnityEngine.Object.FindObjectOfType<VersionMismatchCell>().isVersionMisMatch == mismatch);
	}

	[Fact]
	public void ALaunchLinkWithNoGameIdOpensNoReplayAndTheGamesListComesUp()
	{
		// The launch link has an empty id, so no replay is fetched and sign-in goes on to the
		// games list.
		Environment.SetEnvironmentVariable("GAME_LAUNCH_URL", "outwitters://viewgame?id=");
		As("Ann");
		Assert.False(OutwittersOnlineService.IsFetchingReplay());
	}

	[Fact]
	public void ASearchWithTheServerOutOfReachShowsTheCodesMessage()
	{
		As("Ann");
		server.Dispose();
		GameObject search = StartSearch("Random");
		Until(() => Screen<UIPopUpController>() != null && Screen<UIPopUpController>().messageLabel.text == "Could not contact server. Please check network connection.");
		Assert.True(search.transform.Find("Find").GetComponent<UIButton>().isEnabled);
	}

	[Fact]
	public void AFriendAddedFromAProfileIsListedWithTheirLeagueAndCanBePickedAsPartner()
	{
		Paired();
		Press(TopMenuController.instance, "ChatButton");
		// Ben opens Player0's profile from chat and waits until it is Ann's before adding her as a
		// friend.
		Press(Screen<ChatViewController>(), "Players/Player0");
		Until(() => Screen<ProfileViewController>() != null && Screen<ProfileViewController>().GetComponentInChildren<AddFriendButton>().playerID == "g-Ann");
		Press(Screen<ProfileViewController>().GetComponentInChildren<AddFriendButton>());

		As("Ben");
		ChooseTab("Profile");
		FriendCell friend = UnityEngine.Object.FindObjectOfType<FriendCell>();
		Assert.Equal("Ann", friend.nameLabel.text);
		// On relaunch, Ben's friend cell for Ann fills in her league badge later, hence the wait.
		Until(() => friend.transform.Find("League/Fluffy").gameObject.activeSelf);

		ChooseTab("Games");
		GameObject league = NewGame(setup, "League", "League");
		// Turning on ChoosePartner lists friends. Picking Ann fills the Partner slot and the setup
		// data's PartnerID.
		league.transform.Find("ChoosePartner").GetComponent<UIToggle>().value = true;
		Until(() => league.transform.Find("PickPartner").GetComponentInChildren<FriendCell>() != null);
		Press(league.transform.Find("PickPartner").GetComponentInChildren<FriendCell>(), "BG");
		Until(() => league.transform.Find("Partner").GetComponent<PlayerSlotData>().PlayerID == "g-Ann");
		Assert.Equal("g-Ann", league.GetComponent<GameSetupDataHolder>().Data.PartnerID);
	}

	[Fact]
	public void TheWinnerIsAddedAsFriendOnTheGameOverScreenAndTheGamesLinkIsCopiedByALongPressAndOpensAsAReplay()
	{
		Paired();
		GiveUp();
		// Slot 0 of the game-over screen is the winner, Ann, since Ben gave up.
		Until(() => Screen<GameOverController>() != null && Screen<GameOverController>().slots[0].PlayerID == "g-Ann");
		GameOverSlot winner = Screen<GameOverController>().slots[0];
		Press(winner, "Friend");
		Assert.True(LocalFriendsList.instance.IsFriend("g-Ann"));
		// Once Ann is a friend, the Friend button is hidden.
		Assert.False(winner.friendButton.activeSelf);

		As("Ann");
		Relisted(() => Listed(cell => cell.status == GameStatus.GS_YouWin));
		ActiveGameCell cell = Cell();
		GameObject row = cell.transform.Find("BG").gameObject;
		// A press held for 70 frames counts as a long press. It copies the game's view link with
		// its room key and shows the link-copied screen.
		row.SendMessage("OnPress", true);
		Engine.RunFrames(70);
		row.SendMessage("OnPress", false);
		Assert.Equal("outwitters://viewgame?id=" + cell.roomKey, UniPasteBoard.text);
		Assert.NotNull(Screen<UILinkCopiedController>());

		// A third phone, Cat's, with no player id, is launched with the copied link and loads that
		// room directly as a public replay. It is not locally controlled and has an outcome set.
		Relaunch();
		Application.persistentDataPath = Path.Combine(DataDir, "Cat");
		Environment.SetEnvironmentVariable("GAME_PLAYER_ID", null);
		Environment.SetEnvironmentVariable("GAME_LAUNCH_URL", UniPasteBoard.text);
		FirstScene.Load();
		Until(() => TopMenuController.instance != null && UnityEngine.Object.FindObjectOfType<LoadingScreenController>() == null);

		GameState replay = GameStateService.GetCurrentNonReplayGameState();
		Assert.True(replay.isPublicReplay());
		Assert.False(replay.isLocallyControlled());
		Assert.Equal(cell.roomKey, replay.getOnlineRoomKey());
		Assert.NotEqual(GameOutcome.GO_None, replay.getOutcome());
		Press(TopMenuController.instance, "Games");
		// Leaving the replay for the games list leaves no replay being fetched.
		Assert.False(OutwittersOnlineService.IsFetchingReplay());
	}
}
