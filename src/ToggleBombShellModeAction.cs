/*
 * Lets the current player switch their bombshell between its two forms once per turn, on its own
 * tile, for kCostOfBombShellTransform wits. isValid checks the conditions, and apply pays the
 * cost, flips isAlt and sets hasTransformed. apply then reports the change to the game state,
 * clears the context and recomputes fog of war. undo flips the form back, clears the flag and
 * refunds the cost. serialize writes the constructor's arguments plus the slide flag under
 * "action".
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Switches a bombshell between its two forms in place, once a turn, for
/// kCostOfBombShellTransform wits. Only the alt form can attack.
/// </summary>
public class ToggleBombShellModeAction : IAction
{
	private Pawn _pawn;
	private int _desti;
	private int _destj;
	private bool _usedSlideGesture;

	public ToggleBombShellModeAction(GameState gs, int pawnID, int desti, int destj)
	{
		_desti = desti;
		_destj = destj;
		_usedSlideGesture = false;
		// The pawn is looked up once here, so isValid, apply and undo all act on this same Pawn
		// object.
		_pawn = gs.getPawnWithID(pawnID);
	}

	public void setUsedSlideGesture(bool used)
	{
		_usedSlideGesture = used;
	}

	public bool isValid (GameState gs)
	{
		// A slide means the bombshell is being aimed, not switched.
		if (_usedSlideGesture) return false;

		if (_pawn.role != PawnClass.PC_BOMBSHELL) return false;

		if (_pawn.hasTransformed) return false;

		// The switch happens in place, so the target must be the bombshell's own tile.
		int pawnX;
		int pawnY;
		gs.getPawnPosition(_pawn.identifier, out pawnX, out pawnY);
		if (pawnX != _desti || pawnY != _destj) return false;

		Player currentPlayer = gs.getCurrentPlayer();
		if (currentPlayer.owner != _pawn.owner) return false;

		if (currentPlayer.actionPoints < GameConstants.kCostOfBombShellTransform) return false;

		// A bombshell in its alt form that has already attacked this turn cannot switch.
		if (_pawn.isAlt && _pawn.hasAttacked) return false;

		if (!gs.isInContext("SelectUnitContext")) return false;

		return true;
	}

	public void apply (GameState gs)
	{
		Actions.ClearOverlays();
		gs.addActionPointsToCurrentPlayer(-GameConstants.kCostOfBombShellTransform);
		_pawn.hasTransformed = true;
		_pawn.isAlt = !_pawn.isAlt;

		// With only two forms, !isAlt is the form just left, so the call gets the new form first
		// and the old one second.
		gs.unitTransformed(_pawn.identifier, _pawn.isAlt, !_pawn.isAlt);
		gs.clearContext();
		gs.calculateFogOfWar();
	}

	public void undo(GameState gs)
	{
		// Flipping back and clearing hasTransformed lets isValid accept another switch this turn.
		// The refund restores the wits that apply took.
		_pawn.isAlt = !_pawn.isAlt;
		_pawn.hasTransformed = false;
		gs.addActionPointsToCurrentPlayer(GameConstants.kCostOfBombShellTransform);
		// This runs after the flip back, so here the arguments name the restored form first and
		// the abandoned one second.
		gs.unitTransformed(_pawn.identifier, _pawn.isAlt, !_pawn.isAlt);
		gs.calculateFogOfWar();
	}

	public bool isUndoable()
	{
		return true;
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
		a["usedSlide"] = (object)_usedSlideGesture;

		h["action"] = (object)a;
		return TinyJSON.JSON.Dump(h, false);
	}

	public string getName() { return "ToggleBombShellModeAction"; }

	public bool isVisible(GameState gs) { return gs.isTileVisible(_desti, _destj); }
	public bool canAlterVisibility() { return true; }
	public void getFocalPoint(GameState gs, out int ix, out int iy) { ix = _desti; iy = _destj; }
}
