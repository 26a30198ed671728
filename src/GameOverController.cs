/*
 * Builds the game-over screen and routes the player away from it afterwards. On Start it plays
 * menu music, hides the third and fourth slots for two-player games and fills the slots with
 * end-game stats, winners first and then losers. It then hides league columns for casual games,
 * and hides friend controls offline or highlights the local player's slot online.
 * getPlayerStatData and getLocalPlayerStatIndex each rebuild the same winners-then-losers order,
 * so the local index matches the slot that shows that player. The static methods read the local
 * player's promotion or demotion and open the matching transition screen. backToGames and
 * onViewStore clear pending replay and notification state before leaving.
 */
using UnityEngine;
using System.Collections.Generic;
using TinyJSON;
public class GameOverController : MonoBehaviour {
	public GameObject ptsTitle;
	public GameObject rankTitle;
	public GameObject friendTitle;
	public List<GameOverSlot> slots;
	/// <summary>
	/// Set by the caller through PreviousScreen; when present it is exited on the way out as well.
	/// </summary>
	private GameScreen _previousScreen;
	/// <summary>
	/// Becomes true on the first backToGames call, so further back presses or clicks return at once
	/// instead of navigating again.
	/// </summary>
	private bool _backedOut;


	public GameScreen PreviousScreen
	{
		get { return _previousScreen; }

		set {_previousScreen = value;
		}
	}
	// Use this for initialization
	void Start () {
		preprocess ();
	}

	// Update is called once per frame
	void Update () 
	{
		if (ScreenManager.instance.BackButtonPressed (gameObject)) 
		{
			// Update polls the back button every frame, and the _backedOut guard keeps this from
			// running more than once.
			backToGames ();
		}
	}

	private void preprocess()
	{
		AudioService.instance.playBackgroundMusic ("main_menu_theme");
		string gameType = getGameType (); //1v1, 2v2
		//set player slot display
		if (gameType == "1v1" && slots.Count >= 4) {
			slots[3].gameObject.SetActive(false);
			slots[2].gameObject.SetActive(false);
		}
		// Slots are filled before the league and online tweaks below, which only hide or recolour
		// parts of already populated slots.
		getPlayerStatData ();
		//set if league or casual
		if (!isLeagueGame ()) {
			MakeNonLeagueGame ();
		}

		if (!isOnlineGame ()) {
			MakeOfflineGame ();
		} else {
			// Index into the winners-then-losers order. For example, if the local player lost a
			// 1v1 game, the index is 1, the second slot.
			int statsIndex = getLocalPlayerStatIndex();
			slots[statsIndex].MakeLocal ();
		}

		resetCamera ();
	}

	private void resetCamera()
	{
		Camera cam = Camera.main;
		CameraBoundsComponent bounds = cam.GetComponent<CameraBoundsComponent> ();
		//this may also be the final game over screen, so only apply
		//the additional zoom level when the bounds are not already enabled
		if (!bounds.enabled) {
			bounds.enabled = true;
			cam.orthographicSize += GameConstants.explosionCamZoom;		
		}

	}

	private void MakeNonLeagueGame()
	{
		ptsTitle.SetActive (false);
		rankTitle.SetActive (false);
		foreach (GameOverSlot s in slots) {

			s.MakeUnranked();
		}
	}

	private void MakeOfflineGame()
	{
		friendTitle.SetActive (false);
		foreach (GameOverSlot s in slots) {
			s.MakeOffline();
		}
	}

	/// <summary>
	/// Returns false when the end-game stats have no local player.
	/// </summary>
	public static bool hasPromotion()
	{
		GameState gameState = GameStateService.GetCurrentNonReplayGameState();
		EndGameStats stats = gameState.getEndGameStats ();
		bool result = false;
		PlayerStats localPlayer = stats.getLocalPlayer ();
		if (localPlayer != null) {
			result = localPlayer.wasPromoted;
		}
		return result;
		
	}

	/// <summary>
	/// Same pattern as hasPromotion, but reads the demotion flag.
	/// </summary>
	public static bool hasDemotion()
	{
		GameState gameState = GameStateService.GetCurrentNonReplayGameState();
		EndGameStats stats = gameState.getEndGameStats ();
		bool result = false;
		PlayerStats localPlayer = stats.getLocalPlayer ();
		if (localPlayer != null) {
			result = localPlayer.wasDemoted;
		}
		return result;

	}

	/// <summary>
	/// Falls back to "Placement" when there is no local player; getNewLeague uses the same default.
	/// </summary>
	public static string getOldLeague()
	{
		GameState gameState = GameStateService.GetCurrentNonReplayGameState();
		EndGameStats stats = gameState.getEndGameStats ();
		string result = "Placement";
		PlayerStats localPlayer = stats.getLocalPlayer ();
		if (localPlayer != null) {
			result = localPlayer.oldLeague;
		}
		return result;

	}

	public static string getNewLeague()
	{
		GameState gameState = GameStateService.GetCurrentNonReplayGameState();
		EndGameStats stats = gameState.getEndGameStats ();
		string result = "Placement";
		PlayerStats localPlayer = stats.getLocalPlayer ();
		if (localPlayer != null) {
			result = localPlayer.newLeague;
		}
		return result;

	}

	public void backToGames()
	{
		if (_backedOut) {
			return;
		}
		_backedOut = true;
	
		// Offline games force a turn list refresh before the player returns to the menu.
		GameState bg = GameStateService.GetCurrentNonReplayGameState();
		if (!bg.isOnline ()) {
			TurnListCacheService.instance.forceRefresh ();
		}
		if (OutwittersOnlineService.IsFetchingReplay ()) {
					Debug.Log ("clearing..");
					OutwittersOnlineService.instance.clearFetchedReplay ();
		
		}
			
		if (OutwittersOnlineService.IsLoadingFromRemoteNotification ()) {
			OutwittersOnlineService.ClearRemoteNotification ();
		}
		// The previous screen is exited before main-menu navigation begins.
		if (_previousScreen != null) {
			_previousScreen.ExitScreen ();
		}
		Debug.Log ("back to games");
		GameUtil.GoToMainMenuFromInGame ();
	}
	
	public void viewGame()
	{
		exit ();
	}

	/// <summary>
	/// Closes the previous screen and this object's own GameScreen. Unlike backToGames, it does no
	/// cleanup and no main-menu navigation.
	/// </summary>
	private void exit()
	{
		if (_previousScreen != null) {
			_previousScreen.ExitScreen();
		}
		GameScreen gs = this.GetComponent<GameScreen>();
		gs.ExitScreen();
	}

	private string getGameType()
	{
		string result = "1v1";
		// Any count above two counts as "2v2", so three players also give "2v2".
		if (GameStateService.GetCurrentNonReplayGameState().getPlayerCount() > 2) {
			result = "2v2";
		}
		return result;

	}

	private bool isLeagueGame()
	{
		GameState gameState = GameStateService.GetCurrentNonReplayGameState();
		EndGameStats stats = gameState.getEndGameStats ();
		return stats.isLeagueMatch ();
	}

	public bool isOnlineGame()
	{
		GameState gameState = GameStateService.GetCurrentNonReplayGameState();
		// Unlike the other helpers here, this one tolerates a missing game state and reports
		// offline.
		if (gameState != null)
			return gameState.isOnline();
		return false;
	}

	/// <summary>
	/// Entry x of the ordered list goes to slot x. Entries beyond slots.Count are dropped. When
	/// there are fewer entries than slots, the remaining slots keep whatever they already showed.
	/// </summary>
	private void getPlayerStatData()
	{
		List<PlayerStats> orderedListOfSlotStats = new List<PlayerStats>();

		EndGameStats stats = GameStateService.GetCurrentNonReplayGameState().getEndGameStats ();

		//winners are added to the beginning of the list
		//and losers are added to the end of the list
		List<PlayerStats> winnerStats = stats.getWinners ();
		orderedListOfSlotStats.AddRange (winnerStats);
		List<PlayerStats> loserStats = stats.getLosers ();
		orderedListOfSlotStats.AddRange (loserStats);

		for (int x = 0; x < orderedListOfSlotStats.Count; x++) {
			PlayerStats plrStat = orderedListOfSlotStats[x];
			if (x >= slots.Count) break;
			GameOverSlot slot = slots[x];
			slot.Race = plrStat.race;
			slot.PlayerColor = plrStat.color;
			slot.BaseHealth = plrStat.baseHealth;
			slot.LeaguePoints = plrStat.leaguePointsDelta;
			slot.PlayerName = plrStat.name;
			slot.RankDir = plrStat.rankDirection;
			slot.League = plrStat.newLeague;
			slot.NewRank = plrStat.newLeagueRank;
			slot.PlayerID = plrStat.gcID;
		}
	}

	/// <summary>
	/// Matches players by gcID against the same ordering used to fill the slots. Returns 0 when no
	/// entry matches.
	/// </summary>
	private int getLocalPlayerStatIndex()
	{
		List<PlayerStats> orderedListOfSlotStats = new List<PlayerStats>();
		
		EndGameStats stats = GameStateService.GetCurrentNonReplayGameState().getEndGameStats ();
		
		List<PlayerStats> winnerStats = stats.getWinners ();
		orderedListOfSlotStats.AddRange (winnerStats);
		List<PlayerStats> loserStats = stats.getLosers ();
		orderedListOfSlotStats.AddRange (loserStats);
	
		PlayerStats localStats = stats.getLocalPlayer();

		//there is no local in replays, so anything works so make it 0
		if (localStats == null && GameStateService.GetCurrentNonReplayGameState().isPublicReplay()) {
			localStats = orderedListOfSlotStats[0];
		}
			
		int result = 0;

		for (int x = 0; x < orderedListOfSlotStats.Count; x++) {
			PlayerStats plrStat = orderedListOfSlotStats[x];
			if (localStats.gcID == plrStat.gcID)
			{
				result = x;
				break;
			}
		}
		return result;
	}
	public int getUnreadChatCount()
	{

		return OutwittersOnlineService.instance.getNewMessageCount();
	}

	/// <summary>
	/// Public replays do nothing here. Otherwise it opens the chat screen and then broadcasts a
	/// message so the chat count display updates.
	/// </summary>
	public void onViewChat()
	{
		GameState game = GameStateService.GetCurrentNonReplayGameState();
		if (game.isPublicReplay()) {
			return;
		}
		ProxyObject chatData = ChatViewController.ConstructChatData (game);
		GameObject chatScreen = ScreenManager.instance.AddScreen ("UI_Chat");
		ChatViewController controller = chatScreen.GetComponent<ChatViewController>();
		// The room key comes from GetCurrentGameState, not from the non-replay state used
		// everywhere else in this class.
		controller.Initialize(chatData, GameStateService.GetCurrentGameState ().getOnlineRoomKey ());
		Messenger.Invoke (TopMenuController.MSG_UpdateChatCount);
	}

	/// <summary>
	/// Runs the same cleanup as backToGames, but without the _backedOut guard. It removes every
	/// screen before jumping to the store.
	/// </summary>
	public void onViewStore()
	{
		GameState bg = GameStateService.GetCurrentNonReplayGameState();
		if (!bg.isOnline ()) {
			TurnListCacheService.instance.forceRefresh ();
		}
		if (OutwittersOnlineService.IsFetchingReplay ()) {
			OutwittersOnlineService.instance.clearFetchedReplay ();	
		}
		if (OutwittersOnlineService.IsLoadingFromRemoteNotification ()) {
			OutwittersOnlineService.ClearRemoteNotification ();
		}
		ScreenManager.instance.RemoveAllScreens (true);
		MainMenuViewController.GoToStoreDirectly ();
	}

	public static GameObject ShowGameOverScreen()
	{
		// The same 0.3 offset is added to the promotion and demotion delays below.
		return ScreenManager.instance.AddScreen ("UI_GameOver",0.3f );
	}

	private static void setPromoteScreen(string newLeague, float delay)
	{
		GameObject promote = ScreenManager.instance.AddScreen("UI_PromotionScreen", 0.3f + delay);
		PromotionController pro = promote.GetComponent<PromotionController>();
		pro.League = newLeague;
	}

	private static void setDemoteScreen(string oldLeague, string newLeague, float delay)
	{
		GameObject demote = ScreenManager.instance.AddScreen("UI_DemotionScreen", 0.3f + delay);
		DemotionController d = demote.GetComponent<DemotionController>();
		d.NewLeague = newLeague;
		d.OldLeague = oldLeague;
	}

	private static void setDefaultScreen(float delay)
	{
		// No delay is passed to AddScreen here; the delay is handed to the transition component's
		// baseExplosionDelay instead.
		GameObject explode = ScreenManager.instance.AddScreen ("UI_WhiteOut");
		GameOverTransitionScreenBase gameOverLogic = explode.GetComponent<GameOverTransitionScreenBase> ();
		gameOverLogic.baseExplosionDelay = delay;
	}

	/// <summary>
	/// Promotion wins over demotion. The leagues are read only when either flag is set and
	/// otherwise stay empty. With neither flag, the white-out screen is shown with the given delay.
	/// </summary>
	public static void ShowGameOverScreenWithWhiteOut(float baseExplosionDelay)
	{
		bool isPromoted = hasPromotion();
		bool isDemoted = hasDemotion();

		string oldLeague = string.Empty;
		string newLeague = string.Empty;
		if (isPromoted || isDemoted) {
			oldLeague = getOldLeague();
			newLeague = getNewLeague();
		}
		if (isPromoted) {
			setPromoteScreen (newLeague, baseExplosionDelay);

		} else if (isDemoted) {
			setDemoteScreen(oldLeague, newLeague, baseExplosionDelay);
		}
		else {

			setDefaultScreen(baseExplosionDelay);
		}
	}
	
}
