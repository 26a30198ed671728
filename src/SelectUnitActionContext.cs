/*
 * Holds a selected pawn, its destination, and the move, attack and jump-attack tile sets fixed at
 * construction. It answers whether given board coordinates fall in each set.
 */
using UnityEngine;
using System.Collections.Generic;

// Unit has been selected and action is ready to be selected
public class SelectUnitActionContext : ActionContext, IUnitActionContext
{	
	private Pawn _pawn;

	// Destination
	private int _desti;
	private int _destj;

	// Calculated valid tiles
	private List<TileInstance> _validMoveTiles;
	private List<TileInstance> _validAttackTiles;
	private List<TileInstance> _validJumpAttackTiles;
	
	public SelectUnitActionContext( Pawn p, int desti, int destj, List<TileInstance> moveTiles, List<TileInstance> attackTiles, List<TileInstance> baseAttackTiles )
	{
		_pawn = p;
		_desti = desti;
		_destj = destj;
		// The lists are copied, so the caller can clear or reuse its own lists without changing
		// what this context reports.
		_validMoveTiles = new List<TileInstance>( moveTiles );
		_validAttackTiles = new List<TileInstance>( attackTiles );
		_validJumpAttackTiles = new List<TileInstance>( baseAttackTiles );
	}

	public string getContextType()
	{
		return "SelectUnitActionContext";
	}

	public Pawn getPawn()
	{
		return _pawn;
	}

	/// <summary>
	/// Returns the destination passed to the constructor.
	/// </summary>
	public void getDestination( out int i, out int j )
	{
		i = _desti;
		j = _destj;
	}

	/// <summary>
	/// Matches on ix/iy coordinates, not object identity, by a linear scan. canAttackTile and
	/// canJumpAttackBaseTile do the same on their own lists.
	/// </summary>
	public bool canMoveToTile( int desti, int destj )
	{
		for ( int i = 0; i < _validMoveTiles.Count; i++ )
		{
			TileInstance tileInstance = _validMoveTiles[ i ];
			if ( tileInstance.ix == desti && tileInstance.iy == destj )
			{
				return true;
			}
		}
		return false;
	}
	
	public bool canAttackTile( int desti, int destj )
	{
		for ( int i = 0; i < _validAttackTiles.Count; i++ )
		{
			TileInstance tileInstance = _validAttackTiles[ i ];
			if ( tileInstance.ix == desti && tileInstance.iy == destj )
			{
				return true;
			}
		}
		return false;
	}

	public bool canJumpAttackBaseTile( int desti, int destj )
	{
		for ( int i = 0; i < _validJumpAttackTiles.Count; i++ )
		{
			TileInstance tileInstance = _validJumpAttackTiles[ i ];
			if ( tileInstance.ix == desti && tileInstance.iy == destj )
			{
				return true;
			}
		}
		return false;
	}
}
