/*
 * Works out, when a pawn is picked, which tiles it can move to and attack, and tracks the touch
 * point while the player drags. The constructor records the start cell and calls initTileList,
 * which pathfinds from the start tile to every tile within the larger of speed and attack range.
 * That fills the valid move, valid attack and possible attack lists, and role-specific passes then
 * prune, extend or replace the attack lists. Callers read the lists or query coordinates through
 * canMoveToTile and canAttackTile. Touch coordinates are converted to world space and mapped to a
 * board cell through the HexView object.
 */
using UnityEngine;
using System.Collections.Generic;

// Unit has been selected and action is ready to be selected
public class SelectUnitContext : ActionContext, IUnitActionContext
{	
	// Pawn's original position in tile
	private Pawn _unit;
	private int _startxIndex;
	private int _startyIndex;

	// user's final destination
	private float _touchX;
	private float _touchY;
	
	// calculated valid tiles
	private List<TileInstance> _validMoveTiles;
	private List<TileInstance> _validAttackTiles;
	private List<TileInstance> _possibleAttackTiles;
	/// <summary>
	/// Set only by callers through setInEnemyContext. The tile calculations don't read it.
	/// </summary>
	private bool _isInEnemyContext = false;

	public SelectUnitContext( Pawn pawn, int ix, int iy, float touchX, float touchY )
	{
		_unit = pawn;
		_startxIndex = ix;
		_startyIndex = iy;
		_validMoveTiles = new List<TileInstance>();
		_validAttackTiles = new List<TileInstance>();
		_possibleAttackTiles = new List<TileInstance>();
		_touchX = touchX;
		_touchY = touchY;
		_isInEnemyContext = false;
		
		// The tile lists are filled before the constructor returns.
		initTileList();
	}

	public string getContextType()
	{
		return "SelectUnitContext";
	}

	/*
	 *	Calculates the valid move tiles and attack tiles
	 */
	public void initTileList()
	{
		// Clearing first lets initTileList be called again after the board changes without keeping
		// stale tiles.
		_validMoveTiles.Clear();
		_validAttackTiles.Clear();
		_possibleAttackTiles.Clear();
		
		GameState curState = GameStateService.GetCurrentGameState();
		int movementRange = GameDataFunctions.GetUnitSpeed( _unit );
		int attackRange = GameDataFunctions.GetUnitAttackRange( _unit );
		// Example: speed 2 and attack range 3 give a search radius of 3, so attack targets beyond
		// walking reach are still considered.
		if( attackRange > movementRange )
		{
			movementRange = attackRange;
		}
		
		// calculate valid movement paths
		List<TileInstance > tilesInRange = curState.getTilesInRange( _startxIndex, _startyIndex, movementRange );
		TileInstance baseTile = curState.getTileAtPosition( _startxIndex, _startyIndex );
		
		// One pathfinder is reused for both passes. Its blocked-type set is rebuilt before each
		// findPath because each search uses whatever set is current.
		AStar pathfinding = new AStar( curState, _unit.owner );
		for( int i = 0; i < tilesInRange.Count; i++ )
		{
			TileInstance destTile = tilesInRange[ i ];
			List<TileInstance> outPath = new List<TileInstance>(); 
			
			// check valid attack tiles
			pathfinding.clearInvalidLogicalTypes();
			// The attack pass blocks walls, LT_NONE tiles and the unit's own team bases. Pits are
			// not blocked here, but the move pass below blocks them along with all four base
			// types.
			pathfinding.addInvalidLogicalType( TileLogicalType.LT_WALL );
			pathfinding.addInvalidLogicalType( TileLogicalType.LT_NONE );
            List<TileLogicalType> baseTypes = curState.getTeamBases( _unit.team );
            for( int k = 0; k < baseTypes.Count; k++ )
            {
                pathfinding.addInvalidLogicalType( baseTypes[ k ] );
            }
            pathfinding.setHomeTeam( _unit.team );
			
			Pawn targetPawn = curState.getPawnAtPosition( destTile.ix, destTile.iy );
			bool isValidBaseTile = false;
			// A tile is a direct target if it holds an enemy pawn (for units acting on enemies), a
			// teammate (for units acting on their own team), or a base this owner can hit.
			isValidBaseTile = targetPawn != null && !_unit.actionOnOwnTeam && targetPawn.team != _unit.team;
			isValidBaseTile = isValidBaseTile || ( targetPawn != null && _unit.actionOnOwnTeam && targetPawn.team == _unit.team );
			isValidBaseTile = isValidBaseTile || ( GameDataFunctions.IsTileBaseType( destTile ) && curState.baseIsHittable( destTile.logicalType, _unit.owner ) );
			
			if( isValidBaseTile )
			{
				outPath = pathfinding.findPath( baseTile, destTile );
				int pathLength = outPath.Count;
				// The +1 means a range of 2 accepts paths of up to 3 tiles. An empty path means no
				// route was found and is rejected.
				if( pathLength <= GameDataFunctions.GetUnitAttackRange( _unit ) + 1 && pathLength > 0 )
				{
					_validAttackTiles.Add( destTile );
				}
			}
			else if( targetPawn == null )
			{
				// long range attacks - possible tiles
				bool isPossibleAttackTile = GameDataFunctions.IsTileBaseType( destTile ) && curState.baseIsHittable( destTile.logicalType, _unit.owner );
				isPossibleAttackTile = isPossibleAttackTile || !GameDataFunctions.IsTileBaseType( destTile );
				if( isPossibleAttackTile )
				{
					outPath = pathfinding.findPath( baseTile, destTile );
					int pathLength = outPath.Count;
					if( pathLength <= GameDataFunctions.GetUnitAttackRange( _unit ) + 1 && pathLength > 0 )
					{
						_possibleAttackTiles.Add( destTile );
					}
				}
			}
			
			// check valid move tiles
			outPath.Clear();
			pathfinding.clearInvalidLogicalTypes();
			pathfinding.addInvalidLogicalType( TileLogicalType.LT_WALL );
			pathfinding.addInvalidLogicalType( TileLogicalType.LT_PIT );
			pathfinding.addInvalidLogicalType( TileLogicalType.LT_NONE );
			pathfinding.addInvalidLogicalType( TileLogicalType.LT_BASE0 );
			pathfinding.addInvalidLogicalType( TileLogicalType.LT_BASE1 );
			pathfinding.addInvalidLogicalType( TileLogicalType.LT_BASE2 );
			pathfinding.addInvalidLogicalType( TileLogicalType.LT_BASE3 );
            pathfinding.setHomeTeam( _unit.team );
			
			
			if( targetPawn == null )
			{
				outPath = pathfinding.findPath( baseTile, destTile );
				int pathLength = outPath.Count;
				if( pathLength <= GameDataFunctions.GetUnitSpeed( _unit ) + 1 && pathLength > 0 )
				{
					_validMoveTiles.Add( destTile );
				}
			}
		}
		
		// check if attack tiles are still accurate if the role is Sniper or if theres a building in the way
		if( _unit.role == PawnClass.PC_SNIPER || _unit.role == PawnClass.PC_BOMBSHELL )
		{
			processAttackTilesForSniper();
		}
		
		if( _unit.role == PawnClass.PC_BOMBSHELL )
		{
			processAttackTilesForBombshell();
		}
		
		// Mobi discards everything computed above and builds its own target list.
		if( _unit.role == PawnClass.PC_MOBI )
		{
			processAttackTilesForMobi();
		}
		if( _unit.role == PawnClass.PC_BRAMBLE || _unit.role == PawnClass.PC_THORNS ) 
		{
			processAttackTilesForBramble();
		}
	}
	
	// remove invalid attack tiles
	public void processAttackTilesForSniper()
	{
		GameState curState = GameStateService.GetCurrentGameState();
		int xIndex, yIndex;
		curState.getPawnPosition( _unit.identifier, out xIndex, out yIndex );
		TileInstance startTile = curState.getTileAtPosition( xIndex, yIndex );
		List<TileInstance> adjacentTiles = curState.getTilesInRange( xIndex, yIndex, 1 );
		
		for( int i = 0; i < adjacentTiles.Count; i++ )
		{
			TileInstance tile = adjacentTiles[ i ];
			Pawn pawn = curState.getPawnAtPosition( tile.ix, tile.iy );
			
			// is tile adjacent a building?
			if( tile.logicalType == TileLogicalType.LT_WALL || ( pawn != null && pawn.team != _unit.team ) )
			{
				TileLocation tileDir = GameDataFunctions.GetRelativeLocationOfAdjacentTiles( startTile, tile );
				// getAdjacentTile may give null at the board edge. List.Remove(null) then simply
				// returns false.
				TileInstance tileToRemove = curState.getAdjacentTile( tile.ix, tile.iy, tileDir );
				
				
				_validAttackTiles.Remove( tileToRemove );
				_possibleAttackTiles.Remove( tileToRemove );
			}
		}
	}
	
	// check if valid attack tiles have troops
	// otherwise, remove it.	
	public void processAttackTilesForBombshell()
	{
		GameState curState = GameStateService.GetCurrentGameState();
		// The six hex directions this grid uses; there is no east or west.
		TileLocation[] attackTileLocations = { TileLocation.TL_North, 
											   TileLocation.TL_South,
											   TileLocation.TL_NorthWest,
											   TileLocation.TL_NorthEast,
											   TileLocation.TL_SouthWest,
											   TileLocation.TL_SouthEast };
		
		// A possible tile becomes a valid attack tile when any of its six neighbours holds an
		// enemy pawn or a hittable base. The Contains check stops the same tile being added more
		// than once.
		for( int i = 0; i < _possibleAttackTiles.Count; i++ )
		{
			TileInstance possibleTarget = _possibleAttackTiles[ i ];
			for( int j = 0; j < 6; j++ )
			{
				TileInstance targetTile = curState.getAdjacentTile( possibleTarget.ix, possibleTarget.iy, attackTileLocations[ j ] );
				if( targetTile != null && !_validAttackTiles.Contains( possibleTarget ) ) 
				{
					Pawn targetPawn = curState.getPawnAtPosition( targetTile.ix, targetTile.iy );
					bool isValidTarget = targetPawn != null && targetPawn.team != _unit.team;
					isValidTarget = isValidTarget || ( GameDataFunctions.IsTileBaseType( targetTile ) && curState.baseIsHittable( targetTile.logicalType, _unit.owner ) );
					
					if( isValidTarget )
					{
						_validAttackTiles.Add( possibleTarget );
					}
				}
			}
		}
	}

	/// <summary>
	/// For Bramble and Thorns, every empty, walkable possible tile becomes an attack target, and
	/// tiles already present are not added twice.
	/// </summary>
	public void processAttackTilesForBramble()
	{
		GameState curState = GameStateService.GetCurrentGameState();
		for( int i = 0; i < _possibleAttackTiles.Count; i++ )
		{
			TileInstance tile = _possibleAttackTiles[ i ];
			Pawn targetPawn = curState.getPawnAtPosition( tile.ix, tile.iy );
			if( targetPawn == null && GameDataFunctions.IsTileWalkableType( tile ) && !_validAttackTiles.Contains( tile ) )
			{
				_validAttackTiles.Add( tile );
			}
		}
	}
	
	/// <summary>
	/// Every teammate on the whole map grid, excluding the unit itself, becomes a target regardless
	/// of distance, because the scan covers kMaxMapWidth by kMaxMapHeight cells.
	/// </summary>
	public void processAttackTilesForMobi()
	{
		GameState curState = GameStateService.GetCurrentGameState();
		_possibleAttackTiles.Clear();
		_validAttackTiles.Clear();
		
		// get all teammates: can apply attack
		for( int i = 0; i < GameConstants.kMaxMapWidth; i++ )
		{
			for( int j = 0; j < GameConstants.kMaxMapHeight; j++ )
			{
				Pawn target = curState.getPawnAtPosition( i, j );
				if( target != null && target != _unit && target.team == _unit.team )
				{
					TileInstance tile = curState.getTileAtPosition( i, j );
					_validAttackTiles.Add( tile );
				}
			}
		}
	}
	
	/// <summary>
	/// Returns whatever was stored last: the constructor values as passed, or world coordinates
	/// after updateCurrentWorldPosition.
	/// </summary>
	public Vector2 getCurrentWorldPosition()
	{
		return new Vector2( _touchX, _touchY );
	}
	
	public void updateCurrentWorldPosition( float touchX, float touchY )
	{
		// The Vector2 converts to a point with z of 0, and the z of the result is dropped when it
		// is assigned back to a Vector2.
		Vector2 world = Camera.main.ScreenToWorldPoint( new Vector2( touchX, touchY ) );
		_touchX = world.x;
		_touchY = world.y;
	}
	
	/// <summary>
	/// Maps the stored world point to a cell through the board view. A point off the board yields
	/// (0, 0), which cannot be told apart from cell (0, 0).
	/// </summary>
	public void getCurrentBoardIndex( out int i, out int j )
	{
		Vector2 temp = getCurrentWorldPosition();
		// Looks up the tagged view on every call, so a "HexView"-tagged object with a
		// HexViewComponent must exist in the scene.
		GameObject gameOb = GameObject.FindGameObjectWithTag( "HexView" );
		HexViewComponent boardComponent = gameOb.GetComponent< HexViewComponent >();
		TileInstance instance = boardComponent.getTileFromWorldPoint( temp.x, temp.y );
		if( instance != null )
		{
			i = instance.ix;
			j = instance.iy;
		}
		else
		{
			i = 0;
			j = 0;
		}
	}
	
	
	public Pawn getUnit()
	{
		return _unit;
	}	
	
	/// <summary>
	/// The getters return the live lists rather than copies, so changes made by callers also change
	/// what canMoveToTile and canAttackTile report.
	/// </summary>
	public List< TileInstance > getValidMoveTiles()
	{
		return _validMoveTiles;
	}
	
	public List< TileInstance > getValidAttackTiles()
	{
		return _validAttackTiles;
	}
	
	public List< TileInstance > getPossibleAttackTiles()
	{
		return _possibleAttackTiles;
	}

	/// <summary>
	/// Same coordinate scan as in SelectUnitActionContext, run over this context's computed lists.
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
	
	public void setInEnemyContext( bool inEnemyContext )
	{
		_isInEnemyContext = inEnemyContext;
	}
	
	public bool isInEnemyContext()
	{
		return _isInEnemyContext;
	}
}
