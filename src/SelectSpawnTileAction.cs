using UnityEngine;
using System.Collections;

/// <summary>
/// Picks one of the current player's free spawn points; the unit to spawn there is chosen next,
/// with SpawnUnitAction.
/// </summary>
public class SelectSpawnTileAction : IAction
{
	private int _ix;
	private int _iy;
	private TileInstance _tile;

	public SelectSpawnTileAction(GameState gs, int ix, int iy)
	{
		_ix = ix;
		_iy = iy;
		_tile = gs.getTileAtPosition(ix, iy);
	}

	public bool isValid (GameState gs)
	{
		if (gs.getOutcome() != GameOutcome.GO_None) return false;

		if (gs.isOnline() && !gs.isLocallyControlled()) return false;

		// A carried unit must be spat out before anything else is done.
		if (gs.isInContext("SpitActionContext")) return false;

		Player currentPlayer = gs.getCurrentPlayer();
		if (!GameDataFunctions.IsSpawnTileSameTeam(_tile.logicalType, currentPlayer.owner)) return false;

		if (gs.getPawnAtPosition(_ix, _iy) != null) return false;

		if (gs.isSpawnPointUsed(_ix, _iy)) return false;

		return true;
	}

	public void apply (GameState gs)
	{
		Actions.ClearOverlays();
		gs.setActionContext(new SelectSpawnUnitContext(_tile));
	}

	public void undo(GameState gs)
	{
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

	public string serialize()
	{
		Hashtable h = new Hashtable();
		Hashtable a = new Hashtable();

		a["name"] = (object)getName();
		a["ix"] = (object)_ix;
		a["iy"] = (object)_iy;

		h["action"] = (object)a;
		return TinyJSON.JSON.Dump(h, false);
	}

	public string getName() { return "SelectSpawnTileAction"; }

	public bool isVisible(GameState gs) { return gs.isTileVisible(_ix, _iy); }
	public bool canAlterVisibility() { return false; }
	public void getFocalPoint(GameState gs, out int ix, out int iy) { ix = _ix; iy = _iy; }
}
