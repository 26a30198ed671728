using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Starts the current player's turn: every unit may act again, the player's damaged units heal
/// kHPForPassiveHeal up to their maximum, the spawn points open, and the player gets wits:
/// kPointsPerStartTurn, kPointsPerCaptureTile for each capture point the player holds, and on the
/// first turn of a later seat its head-start points. The turn banner names the player.
/// </summary>
public class StartTurnAction : IAction
{
	private bool _initialStart;

	public StartTurnAction()
	{
		_initialStart = false;
	}

	/// <summary>
	/// Set when a match is entered: the current turn starts only if it has not started yet, so a
	/// resumed game gives no wits twice.
	/// </summary>
	public void setInitialStart(bool initialStart)
	{
		_initialStart = initialStart;
	}

	public bool isValid (GameState gs)
	{
		if (gs.getOutcome() != GameOutcome.GO_None) return false;

		// Online, only the device that controls the current turn may start it.
		if (gs.isOnline() && !gs.isLocallyControlled()) return false;

		if (_initialStart && turnHasStarted(gs)) return false;

		return true;
	}

	/// <summary>
	/// A StartTurnAction recorded after the last EndTurnAction means this turn already began.
	/// </summary>
	private bool turnHasStarted(GameState gs)
	{
		bool started = false;
		foreach (string action in gs.getTimeline().getListOfActions())
		{
			string name = (string)TinyJSON.JSON.Load(action)["action"]["name"];
			if (name == getName()) started = true;
			if (name == "EndTurnAction") started = false;
		}
		return started;
	}

	public void apply (GameState gs)
	{
		Actions.ClearOverlays();
		gs.clearContext();
		gs.clearUsedSpawns();
		gs.startTurn();

		Player currentPlayer = gs.getCurrentPlayer();
		int wits = GameConstants.kPointsPerStartTurn;
		for (int i = 0; i < GameConstants.kMaxMapWidth; i++)
		{
			for (int j = 0; j < GameConstants.kMaxMapHeight; j++)
			{
				TileInstance tile = gs.getTileAtPosition(i, j);
				Pawn unit = gs.getPawnAtPosition(i, j);
				if (unit != null && unit.owner == currentPlayer.owner && unit.health < unit.maxHealth)
				{
					gs.addHealthToPawn(GameConstants.kHPForPassiveHeal, unit.identifier, true);
				}
				if (GameDataFunctions.IsCaptureTileSameTeam(tile.logicalType, currentPlayer.owner))
				{
					wits += GameConstants.kPointsPerCaptureTile;
					Pawn holder = gs.getPawnAtPosition(i, j);
					if (holder != null)
					{
						gs.showWitGiveAboveUnit(holder.identifier);
					}
				}
			}
		}
		wits += getFirstTurnBonus(gs);
		gs.addActionPointsToCurrentPlayer(wits);

		gs.calculateFogOfWar();
		if (!gs.isInReplay())
		{
			TurnStartController.ShowTurnBanner(currentPlayer, gs);
		}
	}

	/// <summary>
	/// Turn 2 is the second seat's first turn: it gets kPointsForPlayer2 in a 1v1; in a 2v2 the
	/// second seat gets k2v2PointsForP2 and the fourth, on turn 4, k2v2PointsForP4.
	/// </summary>
	private int getFirstTurnBonus(GameState gs)
	{
		int turn = gs.getTurnCount();
		if (gs.getPlayerCount() == 2)
		{
			return turn == 2 ? GameConstants.kPointsForPlayer2 : 0;
		}
		if (turn == 2) return GameConstants.k2v2PointsForP2;
		if (turn == 4) return GameConstants.k2v2PointsForP4;
		return 0;
	}

	public void undo(GameState gs)
	{
	}

	/// <summary>
	/// A started turn cannot be taken back; doAction commits the game to disk after it.
	/// </summary>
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

		h["action"] = (object)a;
		return TinyJSON.JSON.Dump(h, false);
	}

	public string getName() { return "StartTurnAction"; }

	public bool isVisible(GameState gs) { return false; }
	public bool canAlterVisibility() { return true; }
	public void getFocalPoint(GameState gs, out int ix, out int iy) { ix = 0; iy = 0; }
}
