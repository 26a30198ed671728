/*
 * Resolves a ranged attack. isValid sorts the target into one of three cases: a hittable enemy
 * base on an empty tile, an indirect bombshell hit on any other empty tile, or an enemy pawn. The
 * flags set there steer apply, so isValid must run on the same instance first. apply charges
 * kCostOfRangeAttack, damages the base or pawn, and refunds the cost on a kill. A bombshell also
 * splashes all six neighbours. The attacker is then flagged, targets are reported, the context is
 * cleared and fog is recomputed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;



public class RangeAttackAction : IAction
{
	private Pawn _pawn;
	private int _desti;
	private int _destj;
	/// <summary>
	/// isValid only ever sets these two flags to true and never resets them. A later call therefore
	/// keeps an earlier classification.
	/// </summary>
	private bool _isBaseAttack;
	private bool _isIndirectHit;
	/// <summary>
	/// Limits damage to one base per action, whether that base is hit directly or by splash.
	/// </summary>
	private bool _hitBaseAlready;

	public RangeAttackAction(GameState gs, int pawnID, int desti, int destj)
	{
		_desti = desti;
		_destj = destj;
		_isBaseAttack = false;
		_isIndirectHit = false;
		_hitBaseAlready = false;
		_pawn = gs.getPawnWithID(pawnID);

	}
	
	public bool isValid (GameState gs)
	{
		if(_pawn.hasAttacked) return false;
		
		Player currentPlayer = gs.getCurrentPlayer();
		
		if (currentPlayer.actionPoints < GameConstants.kCostOfRangeAttack) return false;
		
		if (currentPlayer.owner != _pawn.owner) return false;

		int mobiI, mobiJ;
		gs.getPawnPosition(_pawn.identifier, out mobiI, out mobiJ);
		
		// can't hit yourself...
		if (mobiI == _desti && mobiJ == _destj)
		{
			return false;
		}
		
		Pawn destinationPawn = gs.getPawnAtPosition(_desti,_destj);
		TileInstance destinationTile = gs.getTileAtPosition(_desti,_destj);
		if (destinationPawn == null)
		{
			// if the tile is proper base type and it is hittable by this players turn
			if ( GameDataFunctions.IsTileBaseType(destinationTile )
				&& gs.baseIsHittable ( destinationTile.logicalType, currentPlayer.owner ))
			{
				_isBaseAttack = true;
			}
			else if ( _pawn.role == PawnClass.PC_BOMBSHELL )
			{
				_isIndirectHit = true;
			}
			else
			{
				return false;
			}
		}
		// only hit enemies
		if (!_isBaseAttack && !_isIndirectHit && destinationPawn.team == _pawn.team)
		{
			return false;
		}
		
		if (GameDataFunctions.GetUnitAttackStrength(_pawn) <= 0)
		{
			return false;
		}
		
		IUnitActionContext context = (IUnitActionContext) gs.getActionContext();
		if (!context.canAttackTile(_desti,_destj)) return false;
		
		// Only thorns have a range limit in this method: one hex. The reach of other roles is left
		// to the context's canAttackTile.
		int distance = gs.getHexDistanceBetweenTwoTiles(mobiI, mobiJ, _desti, _destj );
		if (_pawn.role == PawnClass.PC_THORNS && distance > 1) return false;
		
		// Thorns may not target a base.
		if(_pawn.role ==PawnClass.PC_THORNS && _isBaseAttack) return false;
		
		return true;
		
	}
	
	public void apply (GameState gs)
	{
		Actions.ClearOverlays();
		
		List<int> targetlist = new List<int>();
		List<PlayerIdentifier> targetBases = new List<PlayerIdentifier>();  // this is for the Bomb Shell attack... all adjacent bases need to be brought onto the stack
		gs.addActionPointsToCurrentPlayer(-GameConstants.kCostOfRangeAttack);

		if (_isBaseAttack) {
			TileInstance destinationTile = gs.getTileAtPosition (_desti, _destj);
			Base destinationBase = gs.getBase (destinationTile.logicalType );
			// The base loses HP equal to the attacker's strength and is identified by its owner.
			gs.addHPToBase (-GameDataFunctions.GetUnitAttackStrength (_pawn), destinationBase.owner );
			targetBases.Add( destinationBase.owner );
			_hitBaseAlready = true;
		} else {
			Pawn destinationPawn = gs.getPawnAtPosition (_desti, _destj);
			if (destinationPawn != null) {
				targetlist.Add (destinationPawn.identifier);
				
				int strength = GameDataFunctions.GetUnitAttackStrength (_pawn);
				
				gs.addHealthToPawn (-strength, destinationPawn.identifier,false);
				
				// A kill refunds kCostOfRangeAttack, so a killing shot costs no action points
				// overall. Awards are granted only online and outside replay.
				if (destinationPawn.health <= 0) {
					gs.addActionPointsToCurrentPlayer (GameConstants.kCostOfRangeAttack);
					
					if(destinationPawn.role == PawnClass.PC_THORNS)
					{
						gs.showWitGiveAboveUnit(destinationPawn.identifier);
					}
					if( gs.isOnline() && !gs.isInReplay() && _pawn.role == PawnClass.PC_THORNS)
					{
						AwardService.instance.UnlockAward(AwardService.AWARD_THORN);
					}
					if( gs.isOnline() && !gs.isInReplay() && _pawn.role == PawnClass.PC_BOMBSHELL)
					{
						AwardService.instance.UnlockAward(AwardService.AWARD_BOMBSHELL);
					}
					// killUnit runs after the award checks. destinationPawn is nulled afterwards,
					// so it is not used again.
					gs.killUnit (destinationPawn.identifier);
					destinationPawn = null;
				}
			}
		}
		
		
		// The splash runs in every bombshell case, including a base hit or an indirect hit on an
		// empty tile.
		if(_pawn.role == PawnClass.PC_BOMBSHELL)
		{
			doSplashDamage(GameConstants.kBombShellSplashDamage, gs, _desti, _destj, targetlist, targetBases);

		}
		
		_pawn.hasAttacked = true;
		// A thorn that attacks is also marked as moved, which ends its turn activity.
		if ( _pawn.role == PawnClass.PC_THORNS )
			_pawn.hasMoved = true;

		// targetlist holds every pawn hit directly or by splash, including killed ones;
		// targetBases holds each damaged base owner once.
		gs.onUnitHitTargets(_pawn.identifier,targetlist,targetBases);
		gs.unitAttacked (_pawn.identifier, _desti, _destj);
		gs.clearContext ();

		gs.calculateFogOfWar();
	}

	/// <summary>
	/// Checks the six hex neighbours of (oi, oj); the centre tile was already handled in apply.
	/// Each enemy pawn takes the damage. A neighbour with no enemy pawn may instead be a base,
	/// which is damaged only if no base has been hit yet this action.
	/// </summary>
	public void doSplashDamage( int damage, GameState gs, int oi, int oj, List<int> targetlist, List<PlayerIdentifier> targetBases)
	{
		TileLocation[] tloc = new TileLocation[] {TileLocation.TL_North, TileLocation.TL_South, TileLocation.TL_NorthWest, TileLocation.TL_NorthEast, TileLocation.TL_SouthWest,TileLocation.TL_SouthEast};
		for( int i = 0; i < 6; i++ )
		{
			TileInstance tile = gs.getAdjacentTile( oi, oj, tloc[i] );
			if( tile != null )
			{
				Pawn pawn = gs.getPawnAtPosition(tile.ix,tile.iy);
				if(pawn != null && pawn.team != _pawn.team)
				{
					targetlist.Add (pawn.identifier);
					gs.addHealthToPawn(-damage, pawn.identifier, false);
					if(pawn.health <= 0)
					{
						// Splash kills refund kCostOfRangeAttack except for thorns, while a direct
						// kill refunds even a thorn. For example, one direct kill plus two
						// non-thorn splash kills refunds the cost three times.
						if(pawn.role != PawnClass.PC_THORNS)
						{
							gs.addActionPointsToCurrentPlayer(GameConstants.kCostOfRangeAttack);
						}


						if( gs.isOnline() && !gs.isInReplay() && _pawn.role == PawnClass.PC_BOMBSHELL)
						{
							AwardService.instance.UnlockAward(AwardService.AWARD_BOMBSHELL);
						}
						gs.killUnit(pawn.identifier);
					}
				}
				else
				{
					// add bases to the targets... if you destroy a base... you still get an Action Point if you kill something else with the BombShell
					Player thisPlayer = gs.getCurrentPlayer();
					// This branch covers empty tiles and tiles holding a friendly pawn.
					if(GameDataFunctions.IsTileBaseType(tile) && gs.baseIsHittable ( tile.logicalType, thisPlayer.owner ) && !_hitBaseAlready )
					{
						_hitBaseAlready = true;
						Base theBase = gs.getBase(tile.logicalType);
						gs.addHPToBase(-damage, theBase.owner);
						if(!targetBases.Contains( theBase.owner ) )
						{
							targetBases.Add( theBase.owner );
						}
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
	public string getName() { return "RangeAttackAction"; }
	
	/// <summary>
	/// Always visible, whatever the fog.
	/// </summary>
	public bool isVisible(GameState gs) {
		return true;
	}
	public void getFocalPoint(GameState gs, out int ix, out int iy) 
	{
		ix = _desti;
		iy = _destj;
	}
	public bool canAlterVisibility() { return true; }
}
