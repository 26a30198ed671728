using UnityEngine;
using System.Collections;

/// <summary>
/// Spawns a unit of the current player on the spawn point picked with SelectSpawnTileAction,
/// paying its cost in wits. The spawn point is then used until the next turn starts.
/// </summary>
public class SpawnUnitAction : IAction
{
	private TeamColor _color;
	private PawnClass _role;
	private TileInstance _tile;
	private int _pawnID;

	public SpawnUnitAction(TeamColor color, PawnClass role)
	{
		_color = color;
		_role = role;
		_pawnID = -1;
	}

	public bool isValid (GameState gs)
	{
		if (!gs.isInContext("SelectSpawnUnitContext")) return false;

		Player currentPlayer = gs.getCurrentPlayer();
		if (currentPlayer.color != _color) return false;

		if (currentPlayer.actionPoints < GameDataFunctions.GetCostOfUnit(_role)) return false;

		TileInstance tile = ((SelectSpawnUnitContext)gs.getActionContext()).getTile();
		if (gs.getPawnAtPosition(tile.ix, tile.iy) != null) return false;

		if (gs.isSpawnPointUsed(tile.ix, tile.iy)) return false;

		return true;
	}

	public void apply (GameState gs)
	{
		Actions.ClearOverlays();
		_tile = ((SelectSpawnUnitContext)gs.getActionContext()).getTile();

		Player currentPlayer = gs.getCurrentPlayer();
		gs.addActionPointsToCurrentPlayer(-GameDataFunctions.GetCostOfUnit(_role));
		Pawn pawn = gs.createPawnAtPosition(_tile.ix, _tile.iy, _color, _role, currentPlayer.owner, currentPlayer.race, currentPlayer.team);
		_pawnID = pawn.identifier;

		gs.clearContext();
		gs.calculateFogOfWar();
	}

	/// <summary>
	/// Takes the unit away and gives its wits and spawn point back.
	/// </summary>
	public void undo(GameState gs)
	{
		gs.deletePawnWithID(_pawnID);
		gs.removeUsedSpawn(_tile.ix, _tile.iy);
		gs.addActionPointsToCurrentPlayer(GameDataFunctions.GetCostOfUnit(_role));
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
		a["color"] = (object)_color;
		a["role"] = (object)_role;

		h["action"] = (object)a;
		return TinyJSON.JSON.Dump(h, false);
	}

	public string getName() { return "SpawnUnitAction"; }

	public bool isVisible(GameState gs)
	{
		return _tile != null && gs.isTileVisible(_tile.ix, _tile.iy);
	}

	public bool canAlterVisibility() { return true; }

	public void getFocalPoint(GameState gs, out int ix, out int iy)
	{
		ix = _tile != null ? _tile.ix : 0;
		iy = _tile != null ? _tile.iy : 0;
	}
}
