/*
 * Runs the in-game top HUD and turns game state into string-keyed Messenger broadcasts that other
 * HUD pieces listen for, such as the wit count, player name, turn label and replay, sneak and
 * enemy-intro panels. It subscribes to the current GameState's action-point and turn-start events.
 * Its button handlers send end turn, give up, replay navigation, chat and help through
 * GameStateService, ActionManager and ScreenManager. When wits reach zero it schedules an
 * automatic end turn one second later, which onEndTurn cancels by clearing a flag. A unit move is
 * held from showMoveConfirm until onConfirmMove or onCancelMove, which share the stored action and
 * game state.
 */
using UnityEngine;
using Random=UnityEngine.Random;


public class TopMenuController : MonoBehaviour {
	/// <summary>
	/// Holds the controller that most recently ran Awake. The static unit-tip helpers call through
	/// it, so they need an awakened controller.
	/// </summary>
	private static TopMenuController _instance;
	
	/// <summary>
	/// The current skin colour. Start applies the serialized value, and ChangeColor overwrites it
	/// afterwards.
	/// </summary>
	public UISkinColor color;

	public static int TWEENGROUP_DONENAG = 4;

	//static notification constants
	public static string MSG_ChangeTopMenuWitAmount = "changeTopMenuWitAmount";
	/// <summary>
	/// These strings are Messenger keys. A listener must use the same string and the same generic
	/// argument types as the sender. For example, MSG_SetTurnlabel is sent as &lt;string, int,
	/// string&gt; and MSG_TransitionToEnemyIntro as &lt;string, string&gt;.
	/// </summary>
	public static string MSG_ChangeTopMenuPlayerName = "changeTopMenuPlayerName";
	public static string MSG_EnemyIntro = "gotoEnemyIntro";
	public static string MSG_ChangeTopRightOffline = "changeTopRightOffline";
	public static string MSG_SetTurnlabel = "setTurnLabel";
	public static string MSG_ShowUnitTip = "showUnitTip";
	public static string MSG_HideReplayHUD = "onEndReplay";
	public static string MSG_OnPauseReplay = "pauseReplay";
	public static string MSG_OnUnpauseReplay = "unpauseReplay";
	public static string MSG_OnStartReplay = "onStartReplay";
	public static string MSG_ShowSingleSkipButton = "showSingleSkipButton";
	public static string MSG_ShowSneakHUD = "showSneakHUD";
	public static string MSG_HideSneakHUD = "hideSneakHUD";
	public static string MSG_TransitionToEnemyIntro = "transitionToEnemyIntro";
	public static string MSG_UpdateChatCount = "UpdateChatCount";
	public static string MSG_StartDoneNag = "goToDoneNag";
	public static string MSG_StopDoneNag = "disableDoneNag";
    public static string MSG_HideWits = "hideWitAmount";

	public static int TWEENGROUP_TIP_IN = 5;
	public static int TWEENGROUP_TIP_OUT = 6;

	public static int TWEENGROUP_MOVECONFIRM_IN = 7;
	public static int TWEENGROUP_MOVECONFIRM_OUT = 8;
	/// <summary>
	/// Confirmation popup for a pending move. HideMovePopUp reads its activeSelf to tell whether a
	/// move is still waiting.
	/// </summary>
	public MoveConfirmHandler moveHandler;

	public static int TWEENGROUP_REPLAYHUD_IN = 9;
	public static int TWEENGROUP_REPLAYHUD_OUT = 10;

	public static int TWEENGROUP_ENEMYHUD_TRANSITION_IN = 11;

	/// <summary>
	/// The HUD piece that AnimateEnemyHUDTransition slides 200 units left and back while it swaps
	/// player name and colour.
	/// </summary>
	public GameObject witHUDContainer;
	/// <summary>
	/// Update shows or hides this to match whether the game is in the spawn-selection context.
	/// </summary>
	public GameObject spawnMenu;
	
	public static TopMenuController instance
	{
		get { 
			return _instance;
		}
	}

    private void Awake()
    {
		_instance = this;
		// Paired with the RemoveListener in OnDestroy. transitionToEnemyHUDInfo reaches
		// AnimateEnemyHUDTransition only through this registration.
		Messenger<string, string>.AddListener(MSG_TransitionToEnemyIntro, AnimateEnemyHUDTransition);
    }

	private void Start () {
		// Applies the serialized colour first; preprocess may then recolour the HUD to the current
		// player's colour.
		ChangeColor(color);
		preprocess();
	}

	private void OnDestroy()
	{
		GameState gs = GameStateService.GetCurrentGameState();

		// Null when no game is loaded; in that case nothing was subscribed in preprocess either.
		if (gs != null)
		{
			gs.OnActionPointsChanged -= OnActionPointsChanged;
			gs.OnStartTurnEvent      -= OnTurnStart;
		}

		Messenger<string, string>.RemoveListener(MSG_TransitionToEnemyIntro, AnimateEnemyHUDTransition);
	}


	private void preprocess ()
	{
		GameState gs = GameStateService.GetCurrentGameState();
		// Returning here leaves the controller with no GameState event subscriptions.
		if(gs == null) {
			// Likely due to loading through the titlescreen, which is deprecated
			return;
		}
		// attach events
		gs.OnActionPointsChanged += OnActionPointsChanged;
		gs.OnStartTurnEvent      += OnTurnStart;

		// When the current player is not local, the enemy intro is shown and the wits are hidden,
		// instead of the full local HUD refresh.
		if (!gs.isLocallyControlled())
        {
			Player plr = gs.getCurrentPlayer();
			string colorStr = GameDataFunctions.GetColorShortString(plr.color);
			string plrName = plr.name;
			if (plr.isPlaceHolder)
			{
				plrName = "Waiting...";
			}
			Messenger.Invoke(TopMenuController.MSG_EnemyIntro);
            Messenger.Invoke(TopMenuController.MSG_HideWits);
			Messenger<string>.Invoke(TopMenuController.MSG_ChangeTopMenuPlayerName, plrName);
            ChangeColor(colorStr);
        }
        else
        {
            updateTopLeftHUDInfo();
        }

		//show the right hand side for offline or online
		if (!gs.isOnline()) {
			// Switches the right-hand side to its offline layout. Online games keep the default.
			Messenger.Invoke(TopMenuController.MSG_ChangeTopRightOffline);
		}
	}

	//recaches the top menu controller to listen back where it's supposed to be
	public void reregisterForGameEvents(GameState gs)
	{
		// Adds the handlers to the given state, which may differ from the one preprocess
		// subscribed to.
		gs.OnActionPointsChanged += OnActionPointsChanged;
		gs.OnStartTurnEvent      += OnTurnStart;
		// Online with a remote current player, the HUD is animated over to that player through the
		// transition message; otherwise the local HUD is refreshed at once.
		if(gs.isOnline() == true && gs.isLocallyControlled() == false) {  // online and currentPlayer is not local
			transitionToEnemyHUDInfo();
		}
		else {
			updateTopLeftHUDInfo();
		}
	}
	
	/// <summary>
	/// Raised by GameState at each turn start, so name, colour and wits follow the new current
	/// player.
	/// </summary>
	private void OnTurnStart()
	{
		updateTopLeftHUDInfo();
	}
	
	private void Update () {
		// The back button skips the replay during a replay and otherwise leaves to the main menu.
		if (ScreenManager.instance.BackButtonPressed(gameObject)) {
			// android back button should act as skip if in replay and back to main otherwise
			GameState gs = GameStateService.GetCurrentGameState();
			if(gs.isInReplay()) {
				onSkipReplay();
			}
			else {
				onGamesButton();
			}
		}
		// The spawn menu is up while a spawn point is picked, its start button describing itself.
		GameState current = GameStateService.GetCurrentGameState();
		bool spawning = current != null && current.isInContext("SelectSpawnUnitContext");
		// Acts only when the state changes, so the race togglers and character buttons are set up
		// once per opening rather than every frame.
		if (spawnMenu.activeSelf != spawning) {
			spawnMenu.SetActive(spawning);
			// The special unit offered is the current player's race's own.
			foreach (UIRaceToggler toggler in spawnMenu.GetComponentsInChildren<UIRaceToggler>())
				toggler.SetRace(current.getCurrentPlayer().race);
			// Init runs after SetRace, so the buttons start with the current player's race already
			// set.
			foreach (UICharacterButton button in spawnMenu.GetComponentsInChildren<UICharacterButton>())
				button.Init();
		}
	}

	/// <summary>
	/// Set when wits reach zero and cleared by onEndTurn. A pending AutoSubmitTurn call that finds
	/// it false does nothing.
	/// </summary>
	private bool _autoSubmitTurn = false;
	/// <summary>
	/// Called by name through Invoke("AutoSubmitTurn", 1f), so renaming it breaks the timer
	/// silently.
	/// </summary>
	private void AutoSubmitTurn()
	{
		if (!_autoSubmitTurn)
			return;

		GameState gs = GameStateService.GetCurrentGameState();
		
		if (gs.isInReplay()) return;
		if(gs.getOutcome() != GameOutcome.GO_None) return;

		Player localP = gs.getCurrentPlayer();

		// Rechecked when the timer fires, because a second has passed. Control, outcome and the
		// zero balance must all still hold.
		if (localP != null && gs.isLocallyControlled() == true && localP.actionPoints == 0)
		{
			onEndTurn();
		}
	}
	
	public void onEndTurn()
	{
		// Cleared first so that a pending auto-submit cannot end the turn a second time.
		_autoSubmitTurn = false;

		GameState gs = GameStateService.GetCurrentGameState();

		if(gs.isInReplay()) return;
		if(gs.getOutcome() != GameOutcome.GO_None) return;

		// Any unconfirmed move is cancelled before the turn ends.
		HideMovePopUp();

		if(gs.isOnline()) {
			// Online turns save a rollback state before the end-turn action changes anything.
			GameStateUtil.SaveRollbackGameState();

			if ( Preferences.ShouldShowOnlineAd() )
				Preferences.ShowAd();
		}
		else if( Preferences.ShouldShowOfflineAd() )
			Preferences.ShowAd();

		//try to do the action
		EndTurnAction etAction = new EndTurnAction();

		if(ActionManager.instance.isValid(etAction, gs)) {

			// After the action, the manager is cleared and the resulting state is pushed onto the
			// timeline before any send or cache step.
			ActionManager.instance.doAction(etAction, gs);
			
			//clear the action manager
			ActionManager.instance.clear();
			
			//pushes any and all changes that might have been remembered.
			gs.pushOntoTimeline(GameStateTimeline.CreateStateTimelineData(gs));
			
			// show intermediate screen if necessary
			if(gs.isOnline()) {
				// open the send turn screen for online games
				GameObject go = ScreenManager.instance.AddScreen("UI_SendTurn");
				// The send-turn screen receives the state after the end-turn action and the
				// timeline push.
				SendTurnController stc = go.GetComponent<SendTurnController>();
				stc.Initialize(gs);
			}
			else  {
				// offline caches local turn automatically
				TurnListCacheService.GetTurnListCacheService().updateRoom(gs, true);
			}

			// On a local online turn, local control is dropped first so that the HUD transition
			// shows the opponent who now holds the turn.
			if(gs.isOnline() && gs.isLocallyControlled()) {
				//if it's our turn and it's an online game... just hide the HUD info temporarily
				gs.setLocalControl(false);
				transitionToEnemyHUDInfo();
			}
			
			//let's try to start the next turn immediately!  (or we know it's not our turn in an online game)
			StartTurnAction stAction = new StartTurnAction();
			// Tried whether or not the previous turn belonged to this device; if it is not valid,
			// nothing happens.
			if(ActionManager.instance.isValid(stAction, gs)) {
				ActionManager.instance.doAction(stAction, gs);  // this isn't a state change so it's always local.  update HUD manually and fall through
			} 

			// Offline, the next player's wits stay hidden after the hand-off.
			if(gs.isOnline() == false) {
                Messenger.Invoke(MSG_HideWits);
			}
		}

		// Runs even when the end-turn action was invalid, but not after the replay or
		// finished-game returns above.
		UnityThreadHelper.TaskDistributor.Dispatch(GameStateUtil.FinalizeGameStateToDisk);
	}

	/// <summary>
	/// Leaves to the main menu, refreshing the turn-list cache first.
	/// </summary>
	public  void onGamesButton()
	{
		GameScreen gameScreen = GetComponent<GameScreen>();
        // Guards against leaving twice while the screen is already exiting.
        if(gameScreen.IsExiting)
            return;

		GameState gs = GameStateService.GetCurrentGameState();
		// Offline refreshes the whole turn list; online updates only this room's cache entry.
		if(!gs.isOnline()) {
			TurnListCacheService.GetTurnListCacheService().forceRefresh();
		}
		else {
			TurnListCacheService.GetTurnListCacheService().updateRoom(gs, false);
		}

		// A replay still being fetched is dropped, so it does not arrive after leaving the game.
		if(OutwittersOnlineService.IsFetchingReplay()) {
			OutwittersOnlineService.instance.clearFetchedReplay();
		}

 		exit();
        GameUtil.GoToMainMenuFromInGame();
	}

	private void exit()
	{
		GetComponent<GameScreen>().ExitScreen();
	}

	/// <summary>
	/// Asks for confirmation first, and giveUpGame runs only from the alert's confirm callback.
	/// </summary>
	public void onGiveUpButton()
	{
		GameState gs = GameStateService.GetCurrentGameState();

		if(gs.isPublicReplay()) return; // don't go into giveUpDialoge if you're in publicReplay

		if(gs.getOutcome() != GameOutcome.GO_None) return;

		if(gs.isInReplay()) return;

		HideMovePopUp();

		UIPopUpController.ShowAlert("Giving Up?", "Are you sure you want to give up? Giving up counts as a loss.", false, () => { giveUpGame(); }, null);
	}

	private void giveUpGame()
	{
		// Dispatched before the checks below, so the state is written even if the give-up itself
		// is refused.
		UnityThreadHelper.TaskDistributor.Dispatch(GameStateUtil.FinalizeGameStateToDisk);

		GameState gs = GameStateService.GetCurrentGameState();

		if(gs.isInReplay()) return;
		if(gs.getOutcome() != GameOutcome.GO_None) return;

		// Online, the player giving up is the local GameCenter player; offline, it is whoever
		// holds the turn.
		Player thisPlayer = null;
		if(gs.isOnline()) {
			string localPlayerGCID = GameCenterService.GetLocalPlayerGCID();
			thisPlayer = gs.getPlayer(localPlayerGCID);
		}
		else {
			thisPlayer = gs.getCurrentPlayer();
		}

		int plrCount = gs.getPlayerCount();
		for(int plrIndex = 0; plrIndex < plrCount; plrIndex++) {
			Player plr = gs.getPlayer(plrIndex);
			// The first player in index order on another team wins. With team A at indexes 0 and
			// 1, team B at index 2, and player 0 giving up, player 2 is shown as winner.
			if(plr.team != thisPlayer.team) {
				Actions.ShowWinner(gs, plr);
				break;
			}
		}
	}

	/// <summary>
	/// An active popup means a move is still pending, so it is cancelled rather than just hidden.
	/// </summary>
	private void HideMovePopUp()
	{
		if(moveHandler.gameObject.activeSelf)
			{
				onCancelMove();
			}
	}

	public void onReplayButton()
	{
		GameState gs = GameStateService.GetCurrentGameState();
		if(gs.isInReplay() == false) {
			GameStateService service = GameStateService.instance;
			if(service.canPlayReplay()) {
				HideMovePopUp();
				
				ClearTopMenuUnitTip();
				
				// Starts the replay and pauses it straight away; the replay step and continue
				// buttons then drive it.
				service.playReplay();
				service.pauseReplay();
			}
		}
	}

	public void onViewChat()
	{
		GameState gs = GameStateService.GetCurrentGameState();
		if(gs.isPublicReplay()) return; // don't go into chat in publicReplay
		HideMovePopUp();

		// Chat data is built from the current state before the screen opens, then handed over with
		// the room key.
		TinyJSON.ProxyObject chatData = ChatViewController.ConstructChatData(gs);

		GameObject go = ScreenManager.instance.AddScreen("UI_Chat");
		ChatViewController chatViewController = go.GetComponent<ChatViewController>();
		chatViewController.Initialize (chatData, GameStateService.GetCurrentGameState().getOnlineRoomKey());
		// Broadcast after the chat opens so listeners can refresh the unread badge.
		Messenger.Invoke(TopMenuController.MSG_UpdateChatCount);
	}

	public int getUnreadChatCount()
	{
		return OutwittersOnlineService.instance.getNewMessageCount();
	}

	public void pauseReplay() { GameStateService.instance.pauseReplay(); }
	public void continueReplay() { GameStateService.instance.continueReplay(); }
	public void onSkipReplay() { GameStateService.instance.exitReplay(); }
	public void onGotoFirstTurn() { GameStateService.instance.gotoFirstTurn(); }
	public void onGotoLastTurn() 
	{
		GameStateService.instance.gotoLastTurn(); 
	}

	public void onGotoNextTurn() { GameStateService.instance.gotoNextTurn(); }
	public void onGotoPreviousTurn() { GameStateService.instance.gotoPreviousTurn(); }

	public void onHelpButton()
	{
		ClearTopMenuUnitTip();

        ScreenManager.instance.AddScreen("UI_HelpScreen");
	}

	
	
	// Event handlers
	private void OnActionPointsChanged(int newPointValue)
	{
		// During a replay the wits stay hidden and no auto-submit or nag is started.
		GameState gs = GameStateService.GetCurrentGameState();
		if(gs.isInReplay()) {
            Messenger.Invoke(TopMenuController.MSG_HideWits);
			return;
		}
		updateWitAmount(newPointValue);
		// At zero, the flag is set, AutoSubmitTurn is scheduled one second later, and the done nag
		// starts. If the count goes from 1 to 0 and nothing else happens, the turn ends a second
		// later. A non-zero count stops the nag.
		if(newPointValue == 0)
		{
			_autoSubmitTurn = true;
			Invoke("AutoSubmitTurn", 1f);
			Messenger.Invoke(TopMenuController.MSG_StartDoneNag);
		}
		else {
			Messenger.Invoke(TopMenuController.MSG_StopDoneNag);
		}
	}
	/// <summary>
	/// The move waiting for confirmation; null when none is pending.
	/// </summary>
	private MoveUnitAction _moveAction;
	/// <summary>
	/// Overlay created at the destination tile by showMoveConfirm. Confirm and cancel drop this
	/// reference.
	/// </summary>
	private GameObject _dragOverlay;
	public void onCancelMove()
	{
		// With no pending move, only the popup is dismissed.
		if(_moveAction != null)
		{
			// The cancelled action still goes through doAction, with the game state captured by
			// showMoveConfirm.
			_moveAction.setCancelled();
			ActionManager.instance.doAction(_moveAction, _moveHudGameState);
            _dragOverlay = null;
			// Re-enables the bubble-down input that showMoveConfirm turned off.
			Messenger<bool>.Invoke(GestureRecognizerComponent.MSG_SET_BUBBLE_DOWN_INPUT, true);
			_moveAction = null;
            AudioService.PlaySound("ui_move_or_cancel_button");
		}
		moveHandler.Dismiss();
	}
	public void onConfirmMove()
	{
		// Relies on showMoveConfirm having stored both the action and its game state.
		ActionManager.instance.doAction(_moveAction, _moveHudGameState);
        _dragOverlay = null;
		Messenger<bool>.Invoke(GestureRecognizerComponent.MSG_SET_BUBBLE_DOWN_INPUT, true);
        AudioService.PlaySound("ui_move_or_cancel_button");
		moveHandler.Dismiss();
		_moveAction = null;
	}
	
	private Vector3 getTilePos()
	{
		int dRow, dCol;
		_moveAction.getDestination(out dRow, out dCol);
		
		// Destination tile to world position, then to UI space, so the popup sits over the tile.
		Vector3 pos = HexViewComponent.instance.getWorldPositionOfTileIndex(dRow, dCol);
		return UICameraHelper.WorldToUISpace(pos);
	}
	
	/// <summary>
	/// Only broadcasts; whichever label listens shows the number.
	/// </summary>
	public void updateWitAmount(int value)
	{
		Messenger<int>.Invoke(MSG_ChangeTopMenuWitAmount, value);
	}
	
	public void ChangeColor(string colorStr)
	{
		// Maps the one-letter strings from GetColorShortString. Any other string leaves the colour
		// as it is.
		if(colorStr == "r") ChangeColor(UISkinColor.Red);
		else if(colorStr == "g") ChangeColor(UISkinColor.Green);
		else if(colorStr == "b") ChangeColor(UISkinColor.Blue);
		else if(colorStr == "y") ChangeColor(UISkinColor.Yellow);
	}

	private void updateTopLeftHUDInfo()
	{
		GameState gs = GameStateService.GetCurrentGameState();
		Player plr = gs.getCurrentPlayer();
		string colorStr = GameDataFunctions.GetColorShortString(plr.color);
		int actionPts = plr.actionPoints;
		string plrName = plr.name;
		// Placeholder players appear as "Waiting..." instead of their stored name.
		if(plr.isPlaceHolder) {
			plrName = "Waiting...";
		}
		// A local turn shows the wit count, or in a replay the turn label with turn number and
		// colour; either way the done nag stops.
		if (gs.isLocallyControlled())
		{
			if (gs.isInReplay())
			{
                Messenger.Invoke(TopMenuController.MSG_HideWits);
				Messenger<string, int, string>.Invoke(TopMenuController.MSG_SetTurnlabel, plrName, gs.getTurnCount(), colorStr);
			}
			else
			{
				updateWitAmount(actionPts);
			}

			Messenger.Invoke(TopMenuController.MSG_StopDoneNag);
		}
		else {
			// A remote turn shows the enemy intro with wits hidden.
			Messenger.Invoke(TopMenuController.MSG_EnemyIntro);
            Messenger.Invoke(TopMenuController.MSG_HideWits);
		}
		Messenger<string>.Invoke(TopMenuController.MSG_ChangeTopMenuPlayerName, plrName);
		ChangeColor(colorStr);

		// Name, colour and turn order are refreshed in every branch above.
		showTurnOrderHUD();
	}

	private void showTurnOrderHUD()
	{
		//update turn order HUD that is below the actual TopMenu unity object... but is a child
		TurnOrderHUDController turnOrderCtrl = gameObject.GetComponentInChildren<TurnOrderHUDController>();
		// The turn order HUD is an optional child; without it this step is skipped.
		if(turnOrderCtrl != null) {
			turnOrderCtrl.UpdateTurnStatus();
		}
	}

	public void hideReplayHUD()
	{
		Messenger.Invoke(MSG_HideReplayHUD);
	}

	public void hidePauseHUD()
	{
		Messenger.Invoke(MSG_OnUnpauseReplay);
	}
	
	public void onPauseReplay()
	{
		Messenger.Invoke(MSG_OnPauseReplay);
	}
	public void onStartReplay()
	{
		Messenger.Invoke(MSG_OnStartReplay);
	}
	public void showSingleSkipButton()
	{
		Messenger.Invoke(MSG_ShowSingleSkipButton);
	}

	public void showSneakHUD()
	{
		Messenger.Invoke(MSG_ShowSneakHUD);
	}
	public void hideSneakHUD()
	{
		Messenger.Invoke(MSG_HideSneakHUD);
	}

	/// <summary>
	/// Stores the action and the state it belongs to for onConfirmMove and onCancelMove, and marks
	/// the destination with an overlay in the current player's team colour.
	/// </summary>
	public void showMoveConfirm(MoveUnitAction action, GameState gs)
	{
		this._moveAction = action;
		_moveHudGameState = gs;

        TeamColor col = _moveHudGameState.getCurrentPlayer().color;

		int destRow, destCol;
		_moveAction.getDestination(out destRow, out destCol);

		Vector3 moveWorldLoc3d = HexViewComponent.instance.getWorldPositionOfTileIndex(destRow, destCol);
		_dragOverlay = DragOverlayComponent.CreateDragOverlayObject(moveWorldLoc3d, col);
		
		// Bubble-down input stays off until the move is confirmed or cancelled.
		Messenger<bool>.Invoke(GestureRecognizerComponent.MSG_SET_BUBBLE_DOWN_INPUT, false);

		bool moveToggleEnabled = Preferences.GetMoveToggleIsEnabled();
		if (moveToggleEnabled)
		{
			moveHandler.ShowPopUp(getTilePos());
		}
		else
		{
			// With the move toggle off, the move is confirmed immediately, which also restores
			// input and clears the overlay reference.
			onConfirmMove();
		}
	}
	
	private void transitionToEnemyHUDInfo()
	{
		GameState gs = GameStateService.GetCurrentGameState();
		Player plr = gs.getCurrentPlayer();
		string colorStr = GameDataFunctions.GetColorShortString(plr.color);
		string plrName = plr.name;
		if(plr.isPlaceHolder) {
			plrName = "Waiting...";
		}
		// Sent through Messenger rather than as a direct call; this controller receives it through
		// the listener added in Awake.
		Messenger<string, string>.Invoke(TopMenuController.MSG_TransitionToEnemyIntro, plrName, colorStr);
	}
	
	private GameState _moveHudGameState;
	private void AnimateEnemyHUDTransition(string plrName, string colorStr)
	{
		//animate hud elements offscreen into onscreen (There's gotta be a cleaner way to do this)
		Vector3 pos = witHUDContainer.transform.localPosition;
		// The pos captured by the closure is shifted back by the same amount. A starting x of 50
		// goes to -150 and then back to 50.
		pos.x -= 200;
		Transform trans = witHUDContainer.transform;
		// Over 0.3 s the piece slides out (SineIn). When it finishes, wits are hidden and colour
		// and name are swapped while it is offscreen, then it slides back over 0.3 s (SineOut).
		Go.to(trans, .3f, new GoTweenConfig().localPosition(pos, false).setEaseType(GoEaseType.SineIn).onComplete(delegate(AbstractGoTween tween) {
            Messenger.Invoke(TopMenuController.MSG_HideWits);

			ChangeColor(colorStr);
			Messenger<string>.Invoke(TopMenuController.MSG_ChangeTopMenuPlayerName, plrName);
			
			pos.x += 200;
			Go.to(trans, .3f, new GoTweenConfig().localPosition(pos, false).setEaseType(GoEaseType.SineOut));
		}));
	}

	public void ChangeColor(UISkinColor col)
	{
		color = col;
		
		// The true argument includes inactive children, so hidden panels already match the colour
		// when they are shown.
		UISkinSwapper[] swapper = this.gameObject.GetComponentsInChildren<UISkinSwapper>(true);
		foreach(UISkinSwapper o in swapper)
		{
			o.SwapColor(color);
		}
	}

	public void clearUnitTip()
	{
		// PC_NIL serves as the value that tells listeners to clear the tip.
		Messenger<PawnClass>.Invoke(MSG_ShowUnitTip, PawnClass.PC_NIL);
	}

	public void showUnitTip(PawnClass unitClass)
	{
		Messenger<PawnClass>.Invoke(MSG_ShowUnitTip, unitClass);	
	}

	//statics for interacting with :
	public static void ClearTopMenuUnitTip() {
		// Goes through the static instance, so it needs a controller that has already run Awake.
		instance.clearUnitTip();		
	}
	/// <summary>
	/// Same route as ClearTopMenuUnitTip, with the given class shown instead.
	/// </summary>
	public static void ShowTopMenuUnitTip(PawnClass className) {
		instance.showUnitTip(className);
	}

	/// <summary>
	/// Returns the object that ScreenManager adds for the "UI_topmenu" screen.
	/// </summary>
	public static GameObject CreateTopMenu()
	{
		return ScreenManager.instance.AddScreen("UI_topmenu");
	}

}
