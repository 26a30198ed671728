/*
 * Lets a mobi pawn swallow a friendly unit on a target tile. isValid checks the mobi's role, the
 * player's action points and ownership, the target's team and kind, the current unit context, and
 * that the mobi has a free walkable neighbour. apply transports the target into the mobi, records
 * the attack, and replaces the context with a SpitActionContext holding both pawn ids, so the
 * follow-up spit knows who is carrying whom. undo sends an unload message for the same pair and
 * clears the context.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class EatAction : IAction
{
	/// <summary>
	/// Resolved once from the id in the constructor, so later calls read this pawn's current flags
	/// and position through the same reference.
	/// </summary>
	private Pawn _pawn;
	private int _desti;
	private int _destj;

	public EatAction(GameState gs, int pawnID, int desti, int destj)
	{
		_desti = desti;
		_destj = destj;
		_pawn = gs.getPawnWithID(pawnID);

	}

	public bool isValid (GameState gs)
	{
		// Only a mobi can eat; every other role fails here before any other lookup.
		if (_pawn.role != PawnClass.PC_MOBI)
				return false;

		Player currentPlayer = gs.getCurrentPlayer();

		if (currentPlayer.actionPoints < GameConstants.kCostOfEating) return false;

		int mobiI, mobiJ;
		gs.getPawnPosition(_pawn.identifier, out mobiI, out mobiJ);

		// Ownership is compared with the current player, while the team check below compares the
		// target with the mobi's own team.
		if (_pawn.owner != currentPlayer.owner) return false;

		Pawn destinationPawn = gs.getPawnAtPosition(_desti, _destj);
		// The target tile must hold a pawn of the mobi's own team, so an empty tile or an enemy
		// never passes.
		if (destinationPawn == null) return false;
		if (destinationPawn.team != _pawn.team) return false;

		if (_pawn.hasAttacked) return false;

		if (_pawn == destinationPawn) return false;

		// Thorns can never be eaten, and a bramble only while its isAlt flag is false.
		if (destinationPawn.role == PawnClass.PC_THORNS) return false;

		if (destinationPawn.role == PawnClass.PC_BRAMBLE)
			if (destinationPawn.isAlt == true)
				return false;

		// The cast assumes the active context implements IUnitActionContext; any other context
		// type throws InvalidCastException.
		IUnitActionContext context = (IUnitActionContext) gs.getActionContext();
		if (!context.canAttackTile(_desti, _destj)) return false;

		// check to see if you can move anywhere
		bool openTile = false;
		// Scans the tiles within range 1 of the mobi and stops at the first one that is walkable
		// and holds no pawn; if none is found the eat is rejected.
		List<TileInstance> listoftiles = gs.getTilesInRange(mobiI, mobiJ, 1);
		for(int i = 0; i < listoftiles.Count; i++)
		{
			TileInstance ti = listoftiles[i];
			Pawn p = gs.getPawnAtPosition(ti.ix,ti.iy);
			if(GameDataFunctions.IsTileWalkableType(ti) && p == null)
			{
				openTile = true;
				break;
			}

		}

		if(!openTile) return false;

		return true;
	}
	public void apply (GameState gs)
	{
		Actions.ClearOverlays();

		// Runs before unitAttacked, so the transport is recorded before the attack is marked.
		transportHelper(_pawn, gs);
		
		gs.unitAttacked(_pawn.identifier, _desti, _destj);
		gs.clearContext();

		// Expects a pawn to still be found at the destination after the transport, because its
		// identifier is read without a null check.
		Pawn spitTarget = gs.getPawnAtPosition(_desti,_destj);
		SpitActionContext sac = new SpitActionContext(_pawn.identifier, spitTarget.identifier);
		gs.setActionContext( sac );

		// if we're not in replay, we'll need to create a spit range view object
		if ( !gs.isInReplay() )
		{
			Debug.Log("creating spit view");
			int newI, newJ;
			// The position is read again after the transport rather than reusing an older value,
			// and is used to place the spit range view.
			gs.getPawnPosition(_pawn.identifier,out newI,out newJ);
			SpitRangeViewComponent.CreateSpitRangeViewObject(_pawn.color, newI, newJ);
		}

		gs.calculateFogOfWar();
	}

	/// <summary>
	/// Transports only when the destination pawn belongs to the current player's team; an empty
	/// tile or an enemy leaves the state unchanged.
	/// </summary>
	public void transportHelper(Pawn mobi, GameState gs)
	{
		TeamSide tside = gs.getCurrentPlayer().team;
		int mI,mJ;
		gs.getPawnPosition(mobi.identifier,out mI, out mJ);

		Pawn destPawn = gs.getPawnAtPosition(_desti,_destj);
		if (destPawn != null && destPawn.team == tside)
		{
			gs.transportUnit(mobi.identifier, destPawn.identifier);
		}
	}

	/// <summary>
	/// Looks up the carried pawn at the stored destination, unloads it from the mobi, then calls
	/// unitAttacked and clears the context.
	/// </summary>
	public void undo(GameState gs)
	{
		Pawn spitTarget = gs.getPawnAtPosition(_desti,_destj);
		gs.sendUnloadTransportUnitMessage(_pawn.identifier, spitTarget.identifier);
		gs.unitAttacked(_pawn.identifier, _desti, _destj);
		gs.clearContext();
	}
	public bool isUndoable()  
	{ 
		return true; 
	}

	public bool isSerializable()  
	{ 
		return true; 
	}

	/// <summary>
	/// Writes {"action":{name, desti, destj, pawnID}}, the same values the constructor takes.
	/// </summary>
	public string serialize()
	{
		Hashtable h = new Hashtable();
		Hashtable a = new Hashtable();
		
		a["name"] = (object)getName();
		a["desti"] = (object)_desti;
		a["destj"] = (object)_destj;
		a["pawnID"] = (object)(_pawn.identifier);

		h["action"] = (object)a;
		return TinyJSON.JSON.Dump(h, false);

	}
	public string getName() { return "EatAction"; }

	/// <summary>
	/// Counts as visible when either the mobi's current tile or the target tile is visible.
	/// </summary>
	public bool isVisible(GameState gs) {
		
		int mobiI;
		int mobiJ;

		gs.getPawnPosition( _pawn.identifier, out mobiI, out mobiJ );
		
		bool state = gs.isTileVisible ( mobiI, mobiJ );
		state = state || gs.isTileVisible(_desti, _destj );
		return state;
	}
	public void getFocalPoint(GameState gs, out int ix, out int iy) 
	{
		gs.getPawnPosition( _pawn.identifier, out ix, out iy );
	}
	public bool canAlterVisibility() { return true; }
}
