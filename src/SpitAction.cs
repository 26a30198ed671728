/*
 * Drops the unit a mobi carries. isValid needs a SpitActionContext whose mobi is this pawn, the
 * owner's turn, kCostOfSpitting in wits and a free, walkable tile the context allows. apply takes
 * the carried unit's ID from that context, records its position and hasMoved, and then unloads it.
 * undo uses those recorded values, so it works only after apply. The JSON holds just the mobi and
 * the destination, and the carried unit comes from the context on replay.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Follows EatAction: the mobi spits the unit it carries onto a tile the SpitActionContext
/// allows, paying kCostOfSpitting. The mobi has then acted for the turn.
/// </summary>
public class SpitAction : IAction
{
	private Pawn _pawn;
	private int _desti;
	private int _destj;

	/// <summary>
	/// These fields are filled by apply and read only by undo.
	/// </summary>
	private int _launchedID;
	private int _starti;
	private int _startj;
	private bool _launchedHadMoved;

	public SpitAction(GameState gs, int pawnID, int desti, int destj)
	{
		_desti = desti;
		_destj = destj;
		_pawn = gs.getPawnWithID(pawnID);
	}

	public bool isValid (GameState gs)
	{
		if (!gs.isInContext("SpitActionContext")) return false;

		SpitActionContext context = (SpitActionContext)gs.getActionContext();
		// A context opened for a different mobi is refused, so only the mobi that ate the unit can
		// spit it.
		if (context.getMobiID() != _pawn.identifier) return false;

		Player currentPlayer = gs.getCurrentPlayer();
		if (currentPlayer.owner != _pawn.owner) return false;

		if (currentPlayer.actionPoints < GameConstants.kCostOfSpitting) return false;

		if (!context.canMoveToTile(_desti, _destj)) return false;

		if (gs.getPawnAtPosition(_desti, _destj) != null) return false;

		if (!GameDataFunctions.IsTileWalkableType(gs.getTileAtPosition(_desti, _destj))) return false;

		return true;
	}

	public void apply (GameState gs)
	{
		Actions.ClearOverlays();

		SpitActionContext context = (SpitActionContext)gs.getActionContext();
		_launchedID = context.getLaunchingUnitID();
		// Where the carried unit stood and whether it had moved, for undo.
		gs.getPawnPosition(_launchedID, out _starti, out _startj);
		// Read before unloadTransportUnit runs, so undo gets back the flag as it was before the
		// spit.
		_launchedHadMoved = gs.getPawnWithID(_launchedID).hasMoved;

		gs.addActionPointsToCurrentPlayer(-GameConstants.kCostOfSpitting);
		gs.unloadTransportUnit(_pawn.identifier, _launchedID, _desti, _destj);
		// Marks the mobi as having acted; undo clears this again.
		_pawn.hasAttacked = true;

		gs.clearContext();
		gs.calculateFogOfWar();
	}

	/// <summary>
	/// Puts the carried unit back where it stood and gives the wits back.
	/// </summary>
	public void undo(GameState gs)
	{
		// The pawn object is fetched before it is deleted, so the same unit can be placed back at
		// its recorded tile.
		Pawn launched = gs.getPawnWithID(_launchedID);
		gs.deletePawnWithID(_launchedID);
		gs.addPawnAtPosition(launched, _starti, _startj);
		launched.hasMoved = _launchedHadMoved;
		_pawn.hasAttacked = false;
		gs.addActionPointsToCurrentPlayer(GameConstants.kCostOfSpitting);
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

		h["action"] = (object)a;
		return TinyJSON.JSON.Dump(h, false);
	}

	public string getName() { return "SpitAction"; }

	public bool isVisible(GameState gs)
	{
		int mobiI;
		int mobiJ;
		gs.getPawnPosition(_pawn.identifier, out mobiI, out mobiJ);
		// A spit counts as seen if the watcher sees either the mobi's tile or the landing tile.
		return gs.isTileVisible(mobiI, mobiJ) || gs.isTileVisible(_desti, _destj);
	}

	public bool canAlterVisibility() { return true; }

	public void getFocalPoint(GameState gs, out int ix, out int iy)
	{
		ix = _desti;
		iy = _destj;
	}
}
