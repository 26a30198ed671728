/*
 * Moves a pawn onto an empty walkable tile that the unit context allows. The move is charged
 * kCostOfMoving, the start position is recorded, and any capture tile at the destination is noted.
 * In a tutorial that is not finished and not in replay, reaching the first capture tile opens a
 * tooltip screen. A cancelled move always validates and only clears the context; the cancelled
 * flag is serialized so replays take the same path.
 */
using UnityEngine;
using System.Collections;

public class MoveUnitAction : IAction
{
	private Pawn _pawn;
	private int _desti;
	private int _destj;

	private int _starti;
	private int _startj;

	/// <summary>
	/// Set together with _hitCaptureTile, and only when the destination is a capture tile, from its
	/// logical type read before moveUnit runs.
	/// </summary>
	private TileLogicalType _previousType;

	private bool _hitCaptureTile;
	private bool _cancelled;

	public MoveUnitAction(GameState gs, int pawnID, int destI, int destJ)
	{
		_desti = destI;
		_destj = destJ;
		_hitCaptureTile = false;
		_cancelled = false;
		_pawn = gs.getPawnWithID(pawnID);

	}

	/// <summary>
	/// After this call, isValid returns true without further checks and apply only clears overlays
	/// and context, charging nothing.
	/// </summary>
	public void setCancelled()
	{
		_cancelled = true;
	}
	
	public void getDestination(out int i, out int j)
	{
		i = _desti;
		j = _destj;
	}
	
	public bool isValid (GameState gs)
	{
		if(_cancelled) return true;

		Player currentPlayer = gs.getCurrentPlayer();

		if (currentPlayer.owner != _pawn.owner) return false;

		// Validation needs at least one action point.
		if (currentPlayer.actionPoints < 1) return false;

		int mobiI, mobiJ;
		gs.getPawnPosition(_pawn.identifier, out mobiI, out mobiJ);
		
		// The cast assumes the active context implements IUnitActionContext; any other context
		// type throws InvalidCastException.
		IUnitActionContext context = (IUnitActionContext) gs.getActionContext();
		if (!context.canMoveToTile(_desti,_destj)) return false;

		TileInstance destinationTile = gs.getTileAtPosition(_desti,_destj);
		bool walkableTile = GameDataFunctions.IsTileWalkableType(destinationTile);
		if (!walkableTile) return false;

		Pawn destinationPawn = gs.getPawnAtPosition(_desti,_destj);
		// An occupied destination is rejected, so the move never stacks two pawns on one tile.
		if (destinationPawn != null) return false;

		if (mobiI == _desti && mobiJ == _destj) return false;

		// A pawn that has already moved this turn cannot move again.
		if (_pawn.hasMoved) return false;
		
		return true;
	}
	
	public void apply (GameState gs)
	{
		Actions.ClearOverlays();

		if(_cancelled)
		{
			gs.clearContext();
			return;
		}

		gs.addActionPointsToCurrentPlayer(-GameConstants.kCostOfMoving);
		// The start position is recorded before moveUnit changes it.
		gs.getPawnPosition(_pawn.identifier, out _starti, out _startj);

		TileInstance destinationTile = gs.getTileAtPosition(_desti,_destj);
		bool end0hit = false;
		if(GameDataFunctions.IsTileCaptureType(destinationTile))
		{
			_hitCaptureTile = true;
			_previousType = destinationTile.logicalType;
			// Only LT_CAPTURE0 triggers the tutorial; other capture types just set
			// _hitCaptureTile.
			if(_previousType == TileLogicalType.LT_CAPTURE0 )
			{
				end0hit = true;
			}
			
		}

		gs.moveUnit(_pawn.identifier, _desti, _destj);
		
		// if we moved onto the first capture point during the tutorial, we'll show a tool tip
		// as a tutorial for capturing
		if (end0hit && !Preferences.IsTutorialComplete(Preferences.kFlagTutorial) 	&& !gs.isInReplay())
		{
			// The screen is created and then given the destination tile to point at.
			GameObject screen = ScreenManager.instance.AddScreen("UI_TutorialCap");
			TutorialController tutorialController = screen.GetComponent<TutorialController>();
			tutorialController.setTileOfInterest( _desti, _destj );
		}

		gs.clearContext();

	}
	public void undo(GameState gs)
	{
	}
	public bool isUndoable()  
	{ 
		return false; 
	}

	public bool isSerializable()  
	{ 
		return true; 
	}

	public string serialize()
	{
		Hashtable h = new Hashtable();
		Hashtable a = new Hashtable();
		
		a["name"] = (object)getName();
		a["desti"] = (object)_desti;
		a["destj"] = (object)_destj;
		a["pawnID"] = (object)_pawn.identifier;
		// Stored so that a replayed cancelled move also takes the early-return path in apply.
		a["cancelled"] = (object)_cancelled;

		h["action"] = (object)a;
		return TinyJSON.JSON.Dump(h, false);

	}
	public string getName() { return "MoveUnitAction"; }
	
	/// <summary>
	/// Visible if either the destination or the pawn's current tile is visible. After apply, both
	/// are the same tile.
	/// </summary>
	public bool isVisible(GameState gs) {

		bool state = gs.isTileVisible ( _desti, _destj );

		int mobiI;
		int mobiJ;

		gs.getPawnPosition( _pawn.identifier, out mobiI, out mobiJ );

		state = state || gs.isTileVisible ( mobiI, mobiJ );
		return state;
	}
	public void getFocalPoint(GameState gs, out int ix, out int iy) 
	{
		// The camera focuses on the destination, not the start.
		ix = _desti;
		iy = _destj;
	}
	public bool canAlterVisibility() { return true; }
}
