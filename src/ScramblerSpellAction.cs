/*
 * Casts a spell that converts the enemy pawn on a target tile to the caster's team and owner, at a
 * cost in action points. isValid checks the caster's role and attack state, the player's points
 * and ownership, and that the target is an enemy tile other than the caster's own. It also checks
 * that the current unit context can reach the tile. apply records the target's original color,
 * side and owner. It undoes a bramble's alternate form by killing its thorns and converts whole
 * chains of spawned thorns. It then resets the converted pawn to 1 health, reports the change and
 * recomputes fog of war. Online games outside replay also unlock an award.
 */
using System.Collections;

public class ScramblerSpellAction : IAction
{
	/// <summary>
	/// The caster, looked up once in the constructor; every check reads its live state through this
	/// reference.
	/// </summary>
	private Pawn _pawn;
	private int _desti;
	private int _destj;

	/// <summary>
	/// Snapshot of the target taken in apply before its team is changed.
	/// </summary>
	private TeamColor _origColor;
	private TeamSide _origSide;
	private PlayerIdentifier _origOwner;
	private int _unitID;

	public ScramblerSpellAction(GameState gs, int pawnID, int desti, int destj)
	{
		_desti = desti;
		_destj = destj;
		_pawn = gs.getPawnWithID(pawnID);
	}
	
	public bool isValid(GameState gs)
	{
		if (_pawn.hasAttacked)
		{
			return false;
		}
		
		if (_pawn.role != PawnClass.PC_SCRAMBLER)
		{
			return false;
		}

		// check action points
		Player curPlayer = gs.getCurrentPlayer();
		if (curPlayer.actionPoints < GameConstants.kCostOfScramblerSpell)
		{
			return false;
		}

		if (curPlayer.owner != _pawn.owner)
		{
			return false;
		}
		
		// make sure pawn isn't targeting itself
		int pawnX;
		int pawnY;
		gs.getPawnPosition(_pawn.identifier, out pawnX, out pawnY);
		
		if (pawnX == _desti && pawnY == _destj)
		{
			return false;
		}
		
		// make sure there is a unit there
		Pawn pawn = gs.getPawnAtPosition(_desti, _destj);
		if (pawn == null)
		{
			return false;
		}
		
		// only affect enemy units
		if (pawn.team == _pawn.team)
		{
			return false;
		}
		
		// The active context must implement IUnitActionContext; the range check is left to it.
		IUnitActionContext context = (IUnitActionContext)gs.getActionContext();
		
		if (!context.canAttackTile(_desti, _destj))
		{
			return false;
		}

		return true;
	}

	public void apply(GameState gs)
	{
		// remove the overlays so the effect can be seen
		Actions.ClearOverlays();

		// reduce the action points
		gs.addActionPointsToCurrentPlayer(-GameConstants.kCostOfScramblerSpell);

		// change the team and owner of the pawn
		TeamColor newColor = _pawn.color;
		// original team color and side of pawn
		Pawn unit = gs.getPawnAtPosition(_desti, _destj);
		// The target is looked up again at apply time, and these values are read before any
		// conversion.
		_origColor = unit.color;
		_origSide = unit.team;
		_origOwner = unit.owner;
		_unitID = unit.identifier;
		// An alternate-form bramble is forced back to normal form. Its thorns are matched on
		// unit.owner while that is still the old owner, so they are killed instead of staying with
		// the former side.
		if (unit.role == PawnClass.PC_BRAMBLE && unit.isAlt)
		{
			unit.isAlt = false;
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
		// Descendants are converted while the target is still on its old team, because
		// convertChildren matches children by team equality.
		if (unit.role == PawnClass.PC_THORNS)
		{
			convertChildren(gs, unit);
		}
		unit.color = newColor;
		unit.team = _pawn.team;
		unit.owner = _pawn.owner;
		// Every converted pawn starts at 1 health with no alternate health.
		unit.health = 1;
		unit.altHealth = 0;

		// After the spell cost is deducted, the range attack cost is added back to the current
		// player.
		gs.addActionPointsToCurrentPlayer(GameConstants.kCostOfRangeAttack);

		gs.unitChangedTeams(unit.identifier, newColor);
		// Marks the caster as having attacked, so isValid rejects another cast while the flag
		// stays set.
		_pawn.hasAttacked = true;
		gs.unitAttacked(_pawn.identifier, _desti, _destj); // UNIT ATTACKED
		gs.showWitGiveAboveUnit(unit.identifier);	// wit give
		gs.clearContext();
		gs.calculateFogOfWar();

		// unlock the award for online games
		if (gs.isOnline() && !gs.isInReplay())
		{
			AwardService.instance.UnlockAward(AwardService.AWARD_SCRAMBLE);
		}		
	}

	/// <summary>
	/// Scans the whole grid for thorns whose spawnedFromID is this thorn and that share its team.
	/// It recurses into each child before recoloring it, so grandchildren still match the old team.
	/// For a chain A→B→C, converting A finds B, the call for B finds and converts C, and then B is
	/// converted. The caller converts A itself.
	/// </summary>
	public void convertChildren(GameState gs, Pawn parentThorn)
	{
		// lookin for descendent thorns, convert to new team
		if (parentThorn.role == PawnClass.PC_THORNS)
		{
			for (int i = 0; i < GameConstants.kMaxMapWidth; i++)
			{
				for (int j = 0; j < GameConstants.kMaxMapHeight; j++)
				{
					Pawn tPawn = gs.getPawnAtPosition(i, j);
					if (tPawn != null && tPawn.role == PawnClass.PC_THORNS && tPawn.spawnedFromID == parentThorn.identifier && tPawn.team == parentThorn.team)
					{
						convertChildren(gs, tPawn);
						tPawn.color = _pawn.color;
						tPawn.team = _pawn.team;
						tPawn.owner = _pawn.owner;
						tPawn.health = 1;
						tPawn.altHealth = 0;
						gs.unitChangedTeams(tPawn.identifier, _pawn.color);
					}
				}
			}
		}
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

	/// <summary>
	/// Only the target and the caster's id are written; the snapshot fields are not.
	/// </summary>
	public string serialize()
	{
		Hashtable action = new Hashtable();
		Hashtable info = new Hashtable();
		
		info["name"] = getName();
		info["desti"] = _desti;
		info["destj"] = _destj; 
		info["pawnID"] = _pawn.identifier; 
		
		action["action"] = info;
		
		return TinyJSON.JSON.Dump(action, false);
	}

	public string getName()
	{
		return "ScramblerSpellAction";
	}
	
	/// <summary>
	/// The action counts as visible if either the caster's tile or the target tile is visible.
	/// </summary>
	public bool isVisible(GameState gs)
	{
		int ix;
		int iy;
		gs.getPawnPosition(_pawn.identifier, out ix, out iy);

		bool visible = gs.isTileVisible(ix,iy);
		visible = visible || gs.isTileVisible(_desti, _destj);
		return visible;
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
