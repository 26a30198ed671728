/*
 * Removes the current player's own thorn pawn from the tile it stands on. This needs
 * SelectUnitContext to be active, the thorn not to have attacked yet, and no sliding gesture to
 * have been used. apply drains the thorn's health to zero, kills it, clears the context and
 * recomputes fog. The pawn is looked up by id on each call instead of being cached in the
 * constructor, and the action cannot be undone.
 */
using UnityEngine;
using System.Collections;

public class RetractThornAction : IAction
{
	private int _desti;
	private int _destj;
	private int _pawnID;
	private bool _usedSlidingGesture;

	/// <summary>
	/// Only the id and the tile are stored, so the pawn does not need to exist yet when the action
	/// is built.
	/// </summary>
	public RetractThornAction(int pawnID, int ix, int iy)
	{
		_desti = ix;
		_destj = iy;
		_usedSlidingGesture = false;
		_pawnID = pawnID;
	}

	public void setUsingSlideGesture( bool used )
	{
		_usedSlidingGesture = used;
	}

	public bool isValid (GameState gs)
	{
		// a sliding gesture means the thorn is being used, so it can't retract
		if(_usedSlidingGesture) return false;

		// pawn is a Thorn
		Pawn pawn = gs.getPawnWithID(_pawnID);
		if(pawn.role != PawnClass.PC_THORNS) return false;
	
		int mobiI, mobiJ;
		gs.getPawnPosition(_pawnID, out mobiI, out mobiJ);

		// pawn is at the destination
		if( mobiI != _desti || mobiJ != _destj ) return false;

		Player currentPlayer = gs.getCurrentPlayer();

		if (currentPlayer.owner != pawn.owner) return false;

		if ( pawn.hasAttacked )	return false;

		if ( pawn.hasMoved && pawn.hasAttacked ) return false;
		
		// Retraction is allowed only while the unit-selection context is active.
		if(!gs.isInContext("SelectUnitContext")) return false;

		return true;
	}
	public void apply (GameState gs)
	{
		Actions.ClearOverlays();

		Pawn pawn = gs.getPawnWithID(_pawnID);

		// Subtracting the pawn's current health leaves it at exactly zero before killUnit runs.
		gs.addHealthToPawn(-pawn.health, pawn.identifier, true);
		gs.killUnit(pawn.identifier);

		gs.clearContext();

		gs.calculateFogOfWar();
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
		a["pawnID"] = (object)_pawnID;
		
		h["action"] = (object)a;
		return TinyJSON.JSON.Dump(h, false);
		
	}
	public string getName() { return "RetractThornAction"; }
	
	/// <summary>
	/// Only the stored tile is checked; isValid requires that tile to be the thorn's own position.
	/// </summary>
	public bool isVisible(GameState gs) {

		int mobiI = _desti;
		int mobiJ = _destj;
		
		return gs.isTileVisible ( mobiI, mobiJ );
	}
	public void getFocalPoint(GameState gs, out int ix, out int iy) 
	{
		ix = _desti;
		iy = _destj;
	}
	public bool canAlterVisibility() { return true; }
}
