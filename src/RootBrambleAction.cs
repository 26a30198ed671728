/*
 * Toggles a bramble pawn between its normal and alternate form as an action on its own tile.
 * isValid checks that no slide gesture was used, the pawn's role, ownership, turn state and the
 * active context. apply flips isAlt and marks the pawn as transformed. When the pawn returns to
 * normal form, apply destroys the thorns pawns it spawned, then reports the change, clears the
 * context and recomputes fog of war.
 */
using System.Collections;

public class RootBrambleAction : IAction
{
	private int _desti;
	private int _destj;
	private int _pawnID;
	/// <summary>
	/// Set through setUsingSlideGesture; while true, isValid rejects the action whatever the pawn's
	/// state.
	/// </summary>
	private bool _usedSlidingGesture;

	public RootBrambleAction(int pawnID, int ix, int iy)
	{
		_desti = ix;
		_destj = iy;
		_pawnID = pawnID;
		_usedSlidingGesture = false;
	}

	public void setUsingSlideGesture(bool used)
	{
		_usedSlidingGesture = used;
	}

	public bool isValid(GameState gs)
	{
		if (_usedSlidingGesture)
		{
			return false;
		}

		Pawn unit = gs.getPawnWithID(_pawnID);

		if (unit.role != PawnClass.PC_BRAMBLE)
		{
			return false;
		}

		if (unit.hasTransformed)
		{
			return false;
		}

		int pawnX;
		int pawnY;
		gs.getPawnPosition(_pawnID, out pawnX, out pawnY);
		// The target must be the pawn's own tile: a pawn at (3,4) only validates with ix=3, iy=4.
		if (pawnX != _desti || pawnY != _destj)
		{
			return false;
		}

		Player currentPlayer = gs.getCurrentPlayer();
		if (currentPlayer.owner != unit.owner)
		{
			return false;
		}

		// An alternate-form pawn that has attacked cannot switch back. A normal-form pawn is only
		// blocked once it has both moved and attacked.
		if (unit.isAlt && unit.hasAttacked)
		{
			return false;
		}

		if (unit.hasMoved && unit.hasAttacked)
		{
			return false;
		}

		if (!gs.isInContext("SelectUnitContext"))
		{
			return false;
		}

		return true;
	}

	public void apply(GameState gs)
	{
		Actions.ClearOverlays();
		Pawn unit = gs.getPawnWithID(_pawnID);
		unit.hasTransformed = true;
		if (!unit.isAlt)
		{
			unit.isAlt = true;
		}
		else
		{
			unit.isAlt = false;
		}
		
		// kill child thorns
		if (!unit.isAlt)
		{
			// Runs only after switching back to normal form. It scans every tile up to the maximum
			// map size for thorns with the same owner whose originPawn is this bramble, drains
			// their health to zero and then kills them.
			for (int i = 0; i < GameConstants.kMaxMapWidth; i++)
			{
				for (int j = 0; j < GameConstants.kMaxMapHeight; j++)
				{
					Pawn tPawn = gs.getPawnAtPosition(i, j);
					if (tPawn != null && tPawn.role == PawnClass.PC_THORNS && tPawn.owner == unit.owner && tPawn.originPawn == unit.identifier)
					{
						gs.addHealthToPawn(-tPawn.health, tPawn.identifier, true);
						gs.killUnit(tPawn.identifier);
					}
				}
			}
		}

		// Passes the new form and its inverse, then reports an attack on the pawn's own tile. Fog
		// is recomputed because the change can alter what is visible.
		gs.unitTransformed(_pawnID, unit.isAlt, !unit.isAlt);
		gs.unitAttacked(_pawnID, _desti, _destj);
		gs.clearContext();
		gs.calculateFogOfWar();
	}

	public void undo(GameState gs)
	{}

	public bool isUndoable()
	{
		return false;
	}

	public bool isSerializable()
	{
		return true;
	}

	/// <summary>
	/// Produces {"action":{name, desti, destj, pawnID}}; the slide gesture flag is not written.
	/// </summary>
	public string serialize()
	{
		Hashtable action = new Hashtable();
		Hashtable info = new Hashtable();

		info["name"] = getName();
		info["desti"] = _desti;
		info["destj"] = _destj;
		info["pawnID"] = _pawnID;

		action["action"] = info;

		return TinyJSON.JSON.Dump(action, false);
	}

	public string getName()
	{
		return "RootBrambleAction";
	}
	
	/// <summary>
	/// Visibility is judged only from the tile the pawn currently stands on.
	/// </summary>
	public bool isVisible(GameState gs)
	{
		int ix;
		int iy;
		gs.getPawnPosition(_pawnID, out ix, out iy);

		return gs.isTileVisible(ix,iy);
	}
	
	public void getFocalPoint(GameState gs, out int ix, out int iy)
	{
		ix = _desti;
		iy = _destj;
	}
	
	public bool canAlterVisibility()
	{
		return true;
	}
}
