/*
 * Grows a thorn in two steps. isValid checks the spawner, the owner, the wits, the target tile and
 * the selected unit's reach, and apply then charges the wits and creates and links the thorn. The
 * spawner is found again by ID in each call, so nothing about it is kept between calls. The action
 * is sent as JSON with only the spawner and the destination.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// A rooted bramble, or one of its thorns, grows a new thorn on an empty tile it can reach, for
/// the thorn's cost in wits. The new thorn remembers its bramble (originPawn) and the unit it grew
/// from (spawnedFromID), so killing either takes it with them.
/// </summary>
public class SpawnThornAction : IAction
{
	private int _desti;
	private int _destj;
	private int _pawnID;

	public SpawnThornAction(int pawnID, int desti, int destj)
	{
		_desti = desti;
		_destj = destj;
		_pawnID = pawnID;
	}

	public bool isValid (GameState gs)
	{
		Pawn spawner = gs.getPawnWithID(_pawnID);
		if (spawner == null) return false;

		bool rootedBramble = spawner.role == PawnClass.PC_BRAMBLE && spawner.isAlt;
		// Only a bramble whose isAlt is set, or an existing thorn, passes; an unrooted bramble or
		// any other unit is refused.
		if (!rootedBramble && spawner.role != PawnClass.PC_THORNS) return false;

		Player currentPlayer = gs.getCurrentPlayer();
		if (currentPlayer.owner != spawner.owner) return false;

		if (currentPlayer.actionPoints < GameDataFunctions.GetCostOfUnit(PawnClass.PC_THORNS)) return false;

		// apply sets hasAttacked, so a spawner that has already attacked or grown a thorn is
		// refused here.
		if (spawner.hasAttacked) return false;

		if (gs.getPawnAtPosition(_desti, _destj) != null) return false;

		if (!GameDataFunctions.IsTileWalkableType(gs.getTileAtPosition(_desti, _destj))) return false;

		// This context check must come first, because the next line casts the current context to
		// IUnitActionContext.
		if (!gs.isInContext("SelectUnitContext")) return false;

		// The reach is the selected unit's attack reach, not its movement, so a thorn grows where
		// the spawner could strike.
		IUnitActionContext context = (IUnitActionContext)gs.getActionContext();
		if (!context.canAttackTile(_desti, _destj)) return false;

		return true;
	}

	public void apply (GameState gs)
	{
		Actions.ClearOverlays();
		Pawn spawner = gs.getPawnWithID(_pawnID);

		gs.addActionPointsToCurrentPlayer(-GameDataFunctions.GetCostOfUnit(PawnClass.PC_THORNS));
		Pawn thorn = gs.createPawnAtPosition(_desti, _destj, spawner.color, PawnClass.PC_THORNS, spawner.owner, spawner.race, spawner.team);
		// A thorn always points back to the root bramble. If bramble 7 grows thorn 12, thorn 12
		// gets origin 7. If thorn 12 then grows thorn 15, thorn 15 gets origin 7 and spawnedFromID
		// 12.
		thorn.originPawn = spawner.role == PawnClass.PC_BRAMBLE ? spawner.identifier : spawner.originPawn;
		thorn.spawnedFromID = spawner.identifier;
		spawner.hasAttacked = true;

		gs.unitAttacked(_pawnID, _desti, _destj);
		gs.clearContext();
		gs.calculateFogOfWar();
	}

	/// <summary>
	/// Empty because isUndoable returns false.
	/// </summary>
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
		Hashtable action = new Hashtable();
		Hashtable info = new Hashtable();

		info["name"] = getName();
		info["desti"] = _desti;
		info["destj"] = _destj;
		info["pawnID"] = _pawnID;

		action["action"] = info;

		return TinyJSON.JSON.Dump(action, false);
	}

	public string getName() { return "SpawnThornAction"; }

	public bool isVisible(GameState gs) { return gs.isTileVisible(_desti, _destj); }
	public bool canAlterVisibility() { return true; }
	public void getFocalPoint(GameState gs, out int ix, out int iy) { ix = _desti; iy = _destj; }
}
