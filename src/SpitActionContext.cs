/*
 * Holds the tiles a pawn (the mobi) may move to in this action, computed once in the constructor;
 * canMoveToTile answers from that list and canAttackTile always refuses. initTileList pathfinds to
 * each empty walkable tile within the mobi's altAttackRange and keeps those reached within its
 * speed plus one path entries. removeOverWallSpitting then drops any tile lying directly behind an
 * adjacent wall or enemy pawn. When the game state is in this context, UndoSpitContextAction sends
 * an unload-transport message and an attack at the launching unit's position for the mobi, then
 * pops two timeline entries.
 */
using UnityEngine;
using System.Collections.Generic;


public class SpitActionContext : ActionContext , IUnitActionContext
{
     private int _mobiID;
     /// <summary>
     /// Returned by getLaunchingUnitID; UndoSpitContextAction uses it to find the second pawn.
     /// </summary>
     private int _otherUnitID;
     private List<TileInstance> _validMoveTiles;
     private List<TileInstance> _validAttackTiles;
     private List<TileInstance> _possibleAttackTiles;
     public SpitActionContext( int mobiID, int otherUnitID ) 
     {
        _mobiID = mobiID;
        _otherUnitID = otherUnitID;
        _validMoveTiles = new List<TileInstance>();
        _validAttackTiles = new List<TileInstance>();
        _possibleAttackTiles = new List<TileInstance>();
        initTileList();
     }
	 /// <summary>
	 /// This string must match the name UndoSpitContextAction passes to isInContext.
	 /// </summary>
	 public string getContextType() { return "SpitActionContext"; }
     private void initTileList()
     {
        _validMoveTiles.Clear();
        _validAttackTiles.Clear();
        _possibleAttackTiles.Clear();

        GameState gs = GameStateService.GetCurrentGameState();
        Pawn mUnit = gs.getPawnWithID( _mobiID );
        TileInstance rangeTile;

        int mSpace_i, mSpace_j;
        gs.getPawnPosition( _mobiID, out mSpace_i, out mSpace_j );
        // The search area is set by altAttackRange, not speed; speed only limits path length
        // below.
        int altAttackRange = mUnit.altAttackRange;

        
        List<TileInstance> rangeTiles = gs.getTilesInRange( mSpace_i, mSpace_j, altAttackRange );
        TileInstance start = gs.getTileAtPosition( mSpace_i, mSpace_j );
		AStar astar = new AStar( gs, mUnit.owner );
        for (int i=0; i<rangeTiles.Count; i++)
        {
            // Loop through the tiles in range
            rangeTile = rangeTiles[i];
            List<TileInstance> tileResults = new List<TileInstance>();
            Pawn pOnTile = gs.getPawnAtPosition( rangeTile.ix, rangeTile.iy );


            // The blocked types are reset on every pass, so walls, empty cells and all four base
            // types always block the path.
            astar.clearInvalidLogicalTypes();
            astar.addInvalidLogicalType( TileLogicalType.LT_WALL );
            astar.addInvalidLogicalType( TileLogicalType.LT_NONE );
            astar.addInvalidLogicalType( TileLogicalType.LT_BASE0 );
            astar.addInvalidLogicalType( TileLogicalType.LT_BASE1 );
            astar.addInvalidLogicalType( TileLogicalType.LT_BASE2 );
            astar.addInvalidLogicalType( TileLogicalType.LT_BASE3 );
            astar.setHomeTeam( mUnit.team );

            // First check for move spaces
            if( pOnTile == null && GameDataFunctions.IsTileWalkableType( rangeTile ) )
            {

                // PATHFINDING
                tileResults = astar.findPath( start, rangeTile  );
                int countPath = tileResults.Count;
                
                // With speed 2, paths of 1 to 3 entries are accepted; an empty result means no
                // path was found and the tile is rejected.
                if( countPath <= (GameDataFunctions.GetUnitSpeed( mUnit ) +1) && countPath > 0 )
                {
                    _validMoveTiles.Add( rangeTile );
                }
                else
                {
                    continue;
                }
            }
            
        }

        // This must run after the move list is built, or there would be nothing for it to remove.
        removeOverWallSpitting();
     }
     public void removeOverWallSpitting( )
     {
        GameState gs = GameStateService.GetCurrentGameState();
        
        int mSpace_i, mSpace_j;
        Pawn mUnit = gs.getPawnWithID( _mobiID );
        gs.getPawnPosition( _mobiID, out mSpace_i, out mSpace_j );
        TileInstance start = gs.getTileAtPosition( mSpace_i, mSpace_j );
        List<TileInstance> tilesInCloseRange = gs.getTilesInRange( mSpace_i, mSpace_j, 1 );
        
        for (int i=0; i<tilesInCloseRange.Count;i++)
        {
            
            TileInstance rangeTile = tilesInCloseRange[i];
            Pawn pawnOnTile = gs.getPawnAtPosition( rangeTile.ix, rangeTile.iy  );

            // For example, if the mobi's east neighbour is a wall or an enemy pawn, the tile one
            // step further east is removed from all three lists, so the mobi cannot land behind
            // that blocker. Removing a tile that is not in a list has no effect.
            if(rangeTile.logicalType==TileLogicalType.LT_WALL||(pawnOnTile != null && pawnOnTile.team != mUnit.team))
            {

                TileLocation location = GameDataFunctions.GetRelativeLocationOfAdjacentTiles( start, rangeTile  );
                TileInstance tileBelow = gs.getAdjacentTile( rangeTile.ix, rangeTile.iy, location );
                _validAttackTiles.Remove(tileBelow);
                _possibleAttackTiles.Remove(tileBelow);
                _validMoveTiles.Remove(tileBelow);
            
            }    
            
        }
        
     } 
    public  int getMobiID(){ return _mobiID; }
    public int getLaunchingUnitID(){ return _otherUnitID; }
    public bool canMoveToTile( int desti, int destj )
     {
     	// Linear scan comparing grid coordinates, not tile references.
     	for (int i = 0; i < _validMoveTiles.Count; i++)
		{
			TileInstance tile = _validMoveTiles[i];
			if( tile.ix == desti && tile.iy == destj )
			{
				return true;
			}
		}
        return false;
     }
     public bool canAttackTile( int desti, int destj )
     {
        // Attacks are never allowed from this context, whatever the target.
        return false;
     }
     /***
	  * Gets the i, j of the tile under the screen
	  * @param float touchX The screen x location
	  * @param float touchY The screen y location
	  * @param out i
	  * @param out j
	  **/
	 public void getCurrentBoardIndex( float touchX , float touchY , out int i, out int j)
	 {
        Vector2 unprojectedPos = (Vector2)Camera.main.ScreenToWorldPoint( new Vector2(touchX, touchY) );
        GameObject hexView = GameObject.FindGameObjectWithTag ("HexView");
        HexViewComponent hc = hexView.GetComponent<HexViewComponent> ();
        TileInstance ti = hc.getTileFromWorldPoint (unprojectedPos.x, unprojectedPos.y);
        // A touch off the board reports 0,0, the same result as the tile at 0,0.
        if( ti != null )
        {
            i = ti.ix;
            j = ti.iy;
        }
        else
        {
            i = 0;
            j = 0;
        }

	 }
     public List<TileInstance> getValidMoveTiles()
    {
     // Returns the live list, so a caller that changes it also changes what canMoveToTile accepts.
     return _validMoveTiles;
    }
    public static void UndoSpitContextAction( GameState gs )
	{
        // Does nothing unless the current action context is this type, which makes the cast below
        // valid.
        if( gs.isInContext( "SpitActionContext" ) )
        {
                SpitActionContext sac = (SpitActionContext)gs.getActionContext();

                Pawn p = gs.getPawnWithID( sac.getMobiID() );
                Pawn destPawn = gs.getPawnWithID( sac.getLaunchingUnitID() );

                // The unload message is sent first; the attack then targets the launching unit's
                // current position.
                gs.sendUnloadTransportUnitMessage( p.identifier, destPawn.identifier );
                
                    int i = 0, j = 0;
                    gs.getPawnPosition( destPawn.identifier, out i, out j );
                    gs.unitAttacked( p.identifier, i, j ); 

                
                // Removes the last two entries from the timeline after both messages above have
                // been sent.
                gs.popLastActionFromTimeline();
                gs.popLastActionFromTimeline();
        }
        
	}





}
