/*
 * Rebuilds game actions from JSON, and a singleton manager then applies each action, records it on
 * the game state's timeline, tracks the one step that can be undone, checks for the end of the
 * match and saves the state at commit points. The JSON has the form
 * {"action":{"name":...,fields}}, which is the shape ActiveHealAction.serialize writes and
 * loadAction reads back. Callers check an action with ActionManager.isValid before calling
 * doAction, because doAction applies an action without validating it. ActionManager.instance is
 * shared through its setter and has no lazy creation.
 */
using System.Collections;
using System.Collections.Generic;
using TinyJSON;
using UnityEngine;

public class ActionFactory
{
	/// <summary>
	/// Compares the action's name with each known action name in turn and reads that action's own
	/// keys, returning null for an unknown name. For example,
	/// {"action":{"name":"ActiveHealAction","desti":3,"destj":5,"pawnID":12}} becomes new
	/// ActiveHealAction(gs, 12, 3, 5).
	/// </summary>
	public static IAction loadAction(GameState gs, string actionData)
	{
		Variant v = JSON.Load(actionData);

		Variant action = v["action"];
		
		string actionName = (string)action["name"];
		
		if (actionName == "SelectSpawnTileAction")
		{
		    int x = (int)action["ix"];
		    int y = (int)action["iy"];
			
			return new SelectSpawnTileAction(gs, x, y);
		}
		if (actionName == "SpawnUnitAction")
		{
			// Colour and role are stored as ints and cast back to their enums.
			TeamColor teamColor = (TeamColor)(int)action["color"];
			PawnClass aClass = (PawnClass)(int)action["role"];

			return new SpawnUnitAction(teamColor, aClass);
		}
		if (actionName == "SelectUnitAction")
		{
			float touchX = (float)action["touchX"];
			float touchY = (float)action["touchY"];
			int pawnID = (int)action["pawnID"];
			
			return new SelectUnitAction(gs, pawnID, touchX, touchY, false); //TouchID is 0 for all kinds of serialized inputs
		}
		if (actionName == "MoveUnitAction")
		{
			int x = (int)action["desti"];
			int y = (int)action["destj"];
			int pawnID = (int)action["pawnID"];
			// The cancelled state is not a constructor argument, so it is set on the action after
			// it is built.
			bool cancel = (bool)action["cancelled"];

			MoveUnitAction a = new MoveUnitAction(gs, pawnID, x, y);
			if (cancel)
			{
				a.setCancelled();
			}
			return a;
		}
		if (actionName == "StartTurnAction")
		{
			return new StartTurnAction();
		}
		if (actionName == "EndTurnAction")
		{
			return new EndTurnAction();
		}
		if (actionName == "RangeAttackAction")
		{
				int x = (int)action["desti"];
			int y = (int)action["destj"];
			int pawnID = (int)action["pawnID"];
			return new RangeAttackAction(gs, pawnID, x, y);
		}
		if (actionName == "ActiveHealAction")
		{
				int x = (int)action["desti"];
			int y = (int)action["destj"];
			int pawnID = (int)action["pawnID"];
			return new ActiveHealAction(gs, pawnID, x, y);
		}
		if (actionName == "ScramblerSpellAction")
		{
				int x = (int)action["desti"];
			int y = (int)action["destj"];
			int pawnID = (int)action["pawnID"];
			return new ScramblerSpellAction(gs, pawnID, x, y);
		}

		if (actionName == "EatAction")
		{
			int x = (int)action["desti"];
			int y = (int)action["destj"];
			int pawnID = (int)action["pawnID"];
			
			return new EatAction(gs, pawnID, x, y);
		}
		if (actionName == "SpitAction")
		{
			int x = (int)action["desti"];
			int y = (int)action["destj"];
			int pawnID = (int)action["pawnID"];
			
			return new SpitAction(gs, pawnID, x, y);
		}
		if (actionName == "ToggleBombShellModeAction")
		{
			int x = (int)action["desti"];
			int y = (int)action["destj"];
			int pawnID = (int)action["pawnID"];
			// The slide-gesture flag is restored after construction, as with the cancelled move
			// above.
			bool usedSlide = (bool)action["usedSlide"];
			
			ToggleBombShellModeAction a = new ToggleBombShellModeAction(gs, pawnID, x, y);
			a.setUsedSlideGesture(usedSlide);
			return a;
		}
		if (actionName == "SpawnThornAction")
		{
			int x = (int)action["desti"];
			int y = (int)action["destj"];
			int pawnID = (int)action["pawnID"];
			// The thorn and bramble actions are built from the pawn ID and tile alone, without the
			// game state.
			return new SpawnThornAction(pawnID, x, y);
		}
		if (actionName == "RootBrambleAction")
		{
			int x = (int)action["desti"];
			int y = (int)action["destj"];
			int pawnID = (int)action["pawnID"];
			return new RootBrambleAction(pawnID, x, y);
		}
		if (actionName == "RetractThornAction")
		{
			int x = (int)action["desti"];
			int y = (int)action["destj"];
			int pawnID = (int)action["pawnID"];
			return new RetractThornAction(pawnID, x, y);
		}
		
		// Nothing matched.
		return null;
	}
}

public class ActionManager
{
	/// <summary>
	/// This is also read by undo after it undoes the action, to decide whether extra timeline
	/// entries must be popped.
	/// </summary>
	private IAction _lastAction;     // used for undo.
	/// <summary>
	/// True only between setAction and the next clear or undo, so each recorded step can be undone
	/// at most once.
	/// </summary>
	private bool _canUndo;
	
	// Singleton to validate and run actions
	private static ActionManager _instance;
	
	public ActionManager() {
		_lastAction = null;
		_canUndo = false;
	}
	
	/// <summary>
	/// The getter returns null until something assigns an instance.
	/// </summary>
	public static ActionManager instance {
	    get{
	        return _instance;
	    }
	    set{
	        _instance = value;
	    }
	}
	
	public void clear(){
	    _lastAction = null;
	    _canUndo = false;
	}
	
	private void setAction(IAction action) {
		_lastAction = action;
		_canUndo = true;
	}
	
	/// <summary>
	/// Only delegates to the action; doAction does not call this.
	/// </summary>
	public bool isValid(IAction action, GameState gs) {
		if (action.isValid(gs)) {
			return true;
		}
		else {
			return false;
		}
		
	}
	
	/// <summary>
	/// The action is applied first, then recorded, then the end of the match is checked, and the
	/// state is saved last.
	/// </summary>
	public void doAction(IAction action, GameState gs) {
		action.apply(gs);

		// Actions during a replay, and actions that are not serializable, change the state but
		// leave the timeline and the undo state alone; the end-game check and the save below still
		// run for them.
		if (action.isSerializable() && !gs.isInReplay()) 
		{
			// Remove that action if last one is SelectUnit or SelectSpawn to avoid blank spaces between players
			if ((action.getName() == "SelectUnitAction") && (gs.getLastActionName() == action.getName())) 
			{
				// Two selections in a row collapse, so only the newer selection stays on the
				// timeline.
				gs.popLastActionFromTimeline();	
			}
			if ((action.getName() == "SelectSpawnTileAction") && (gs.getLastActionName() == action.getName())) 
			{
				gs.popLastActionFromTimeline();	
			}
			gs.pushOntoTimeline(GameStateTimeline.CreateActionTimelineData(action));	
			// The last undoable step is kept for undo; a commit point ends what can be undone.
			if (action.isUndoable()) {
				setAction(action);
			} else {
				clear();
			}
		}
		
		checkForEndGame(gs);
		
		// A non-undoable action is a commit point. EndTurnAction is the one exception, which is
		// not saved here, and the rollback copy is kept only for online games.
		if (!action.isUndoable() && action.getName() != "EndTurnAction") {
			if (gs.isOnline()){GameStateUtil.SaveRollbackGameState();}	
			// Commit to disk at startup and after every turn change
			GameStateUtil.SaveGameStateToDisk(gs);
			// FinalizeGameStateToDisk writes cached match and timeline data to disk once app is backgrounding itself
			UnityThreadHelper.TaskDistributor.Dispatch(() => GameStateUtil.FinalizeGameStateToDisk());
		}
	}
	
	/// <summary>
	/// This does nothing unless an undoable action was recorded since the last clear or undo.
	/// </summary>
	public void undo(GameState gs) {
		if (canUndo()) {
			Actions.ClearOverlays();
			_lastAction.undo(gs);
			_canUndo = false;
			
            gs.clearContext();
			
			// Undo last person input, or last observer choice for onlines
			while (!gs.lastReplayActionIsUndoable()){
				gs.popLastActionFromTimeline();
			}
			
			// Undo last action in the timeline
			gs.popLastActionFromTimeline();

			// Undo the timeline entry for the spawn and toggle bomb shell, which were not undone 
			// by popping only one last action from the timeline
			string lastOfLastActionName = _lastAction.getName ();
			if (lastOfLastActionName == "SpawnUnitAction" || lastOfLastActionName == "SpitAction") {
				gs.popLastActionFromTimeline();
			}
		
			// The name was read above before this reference is dropped.
			_lastAction = null;
		}
	}
	
	/// <summary>
	/// Returns at once when an outcome is already set. A checkmate makes the current player the
	/// winner. Otherwise the first player whose base has hit points of 0 or below loses, and the
	/// winner is the first player, in index order, on another team. For example, with player 0 on
	/// team A and player 1 on team B, if player 1's base is at 0, player 0 is shown as the winner.
	/// </summary>
	private void checkForEndGame(GameState gs)
	{
		if (gs.getOutcome() != GameOutcome.GO_None) return;
		
		if (gs.isInCheckmateCondition())
		{
			Actions.ShowWinner(gs, gs.getCurrentPlayer());
			return;
		}
		
		// check if any player's base is dead
		for (int i = 0; i < gs.getPlayerCount(); i++)
		{
			Player aPlayer = gs.getPlayer(i);
			Base aBase = gs.getBase(aPlayer.owner);
			if (aBase.hitPoints <= 0)
			{
				Player winningPlayer = null;
				// find the appropriate player to congratulate
				for (int j = 0; j < gs.getPlayerCount(); j++)
				{
					Player potentialWinner = gs.getPlayer(j);
					if (potentialWinner.team != aPlayer.team)
					{
						winningPlayer = potentialWinner;
						break;
					}
				}
				
				Actions.ShowWinner(gs, winningPlayer);
				return;
			}
		}
	}
	
	public bool canUndo() {
    	return _canUndo;
	}
}

/*****************************************************************/

public class ActiveHealAction : IAction {
	/// <summary>
	/// The pawn is looked up once, in the game state given to the constructor.
	/// </summary>
	private Pawn _pawn;
	private int _desti;
	private int _destj;
	
	public ActiveHealAction(GameState gs, int pawnID, int desti, int destj) {
		_desti = desti;
		_destj = destj;
		_pawn = gs.getPawnWithID(pawnID);
	}
	
	/// <summary>
	/// Requires a medic on the current player's team with enough action points and no attack yet.
	/// The target must be a friendly pawn on another tile that the context allows as an attack
	/// tile, and it must not be full.
	/// </summary>
	public bool isValid(GameState gs) {
		if (_pawn.role != PawnClass.PC_MEDIC) {
			return false;
		}
		Player currentPlayer = gs.getCurrentPlayer();
		if (currentPlayer.actionPoints < GameConstants.kCostOfActiveHeal) {
			return false;
		}
		if (currentPlayer.team != _pawn.team) {
			return false;
		}
		Pawn target = gs.getPawnAtPosition(_desti,_destj);
		if (target == null) {
			return false;
		}
		
		if (target.team != _pawn.team) {
			return false;
		}
		int x;
		int y;
		
		gs.getPawnPosition(_pawn.identifier, out x, out y);
		if (((x == _desti) && (y == _destj))) {
			return false;
		}
		
		// The current action context must be an IUnitActionContext; otherwise the cast throws.
		IUnitActionContext context = (IUnitActionContext)gs.getActionContext();
		
		if (!context.canAttackTile(_desti, _destj)) {
			return false;
		}
		
		// A pawn counts as full only at maxHealth + 1, matching the overshoot in apply. For
		// example, with maxHealth 3 and health 3, the check is 3 >= 4, which is false, so the heal
		// is still allowed.
		if ((target.health >= target.maxHealth + 1) && (target.altHealth >= target.altMaxHealth)) {
			return false;
		}
		
		if (_pawn.hasAttacked) {
            return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Spends kCostOfActiveHeal action points, heals the target by its full maxHealth, adds a buff
	/// of 1 and sets hasAttacked so that isValid rejects a second heal. The hit is then reported
	/// with a one-pawn target list and no neutral building owners, and the context is cleared.
	/// </summary>
	public void apply(GameState gs) {
		Actions.ClearOverlays();
		
		gs.addActionPointsToCurrentPlayer(-GameConstants.kCostOfActiveHeal);
		Pawn target = gs.getPawnAtPosition(_desti,_destj);
		gs.addHealthToPawn(target.maxHealth,target.identifier, false); // overshoot heal of 1 to counteract passive healing
		gs.addBuffToPawn(1,target.identifier);
		_pawn.hasAttacked = true;

		List<int> targetPawns = new List<int>();
		List<PlayerIdentifier> neutralBuildingOwners = new List<PlayerIdentifier>();
		targetPawns.Add(target.identifier);
		gs.unitAttacked(_pawn.identifier, _desti, _destj);
		gs.onUnitHitTargets(_pawn.identifier, targetPawns, neutralBuildingOwners);
		gs.clearContext();
	}
	
	public void undo(GameState gs) {
		// Should never be called
	}
	
	/// <summary>
	/// Because this is false, doAction treats a heal as a commit point: it clears the undo state
	/// and saves the game.
	/// </summary>
	public bool isUndoable() {
		return false;
	}
	
	public bool isSerializable() {
		return true;
	}
	
	/// <summary>
	/// Writes exactly the keys that loadAction reads for "ActiveHealAction".
	/// </summary>
	public string serialize() {
		Hashtable archive = new Hashtable();

		Hashtable action = new Hashtable();

		action["name"] = getName();
		action["desti"] = _desti;
		action["destj"] = _destj;
		action["pawnID"] = _pawn.identifier;
		
		archive["action"] = action;
		
		return JSON.Dump(archive, false);
	}
	public string getName() {
		return "ActiveHealAction";	
	}
	
	/// <summary>
	/// The heal is visible if either the medic's tile or the target tile is visible.
	/// </summary>
	public bool isVisible(GameState gs) {
		int pawnX, pawnY;
		gs.getPawnPosition(_pawn.identifier, out pawnX, out pawnY);
    	bool visible = gs.isTileVisible(pawnX,pawnY);
		visible = visible || gs.isTileVisible(_desti,_destj);
    	return visible;
    }
    
    public void getFocalPoint(GameState gs, out int ix, out int iy) {
    	ix = _desti;
    	iy = _destj;
    }
    
    public bool canAlterVisibility() {
    	return true;
    }
}
