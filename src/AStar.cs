/*
 * Finds a walkable path between two hex tiles by repeatedly expanding the cheapest open node.
 * Every step costs 1 and no distance estimate is added, so the search behaves like a breadth-first
 * search. findPath resets the shared state: the open and closed lists, the per-cell _nodeMap marks
 * (unknown, open or closed) and the target tile. It then seeds the search with initSearch and
 * alternates getNextNode and process until the target is closed or nothing is open. Tiles are
 * filtered by the invalid logical-type mask and, once setHomeTeam has been called, by enemy pawns
 * and hittable bases; the path is read back through ANode parents.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AStar
{
	/// <summary>
	/// Cell states stored in _nodeMap; cleanUp resets every cell to kNodeUnknown before each
	/// search.
	/// </summary>
	private static int kNodeUnknown = 0;
	private static int kNodeClosed = 2;
	private static int kNodeOpen = 1;
	
	private GameState _gamestate;
	private List<ANode> _openList;
	private List<ANode> _closedList;
	private List<TileLogicalType> _logicalTypes;
	/// <summary>
	/// One bit per TileLogicalType value; a set bit makes isValidTileType reject that type.
	/// </summary>
	private BitArray _invalidBitMask;
	private TeamSide _homeTeam;
	/// <summary>
	/// Target of the current search; isTileOccupiedByEnemy never blocks this tile.
	/// </summary>
	private TileInstance _endTile;
	private PlayerIdentifier _playerOwner;
	
	public AStar(GameState gs, PlayerIdentifier owner)
	{
		_gamestate = gs;
		_playerOwner = owner;
		_openList = new List<ANode>();
		_closedList = new List<ANode>();
		_invalidBitMask = new BitArray(GameConstants.kNUMOFLOGICALTYPES);
		_homeTeam = TeamSide.TS_NULL;
		_logicalTypes = new List<TileLogicalType>();
		_endTile = null;
	}
	
	/// <summary>
	/// Indexed by storage coordinates ix, iy, so open and closed checks take constant time while
	/// the lists hold the ANode objects themselves.
	/// </summary>
	private int[,] _nodeMap = new int[GameConstants.kMaxMapWidth, GameConstants.kMaxMapHeight];
	
	public void cleanUp()
	{
		_openList.Clear();
		_closedList.Clear();
		_endTile = null;
		for (int i=0; i < GameConstants.kMaxMapWidth; ++i)
		{
			for (int j=0; j < GameConstants.kMaxMapHeight; ++j)
			{
				_nodeMap[i,j] = AStar.kNodeUnknown;
			}
		}
	}
	
	public List<TileInstance> findPath(TileInstance startTile, TileInstance endTile)
	{
		// Resets before use, so one instance can run many searches; the home team and invalid
		// types set earlier survive the reset.
		cleanUp();
		_endTile = endTile;
		// An excluded target type can never be reached, so an empty path is returned without
		// searching.
		if(!isValidTileType(endTile.logicalType))
		{
			return new List<TileInstance>();
		}
		
		ANode startNode = new ANode(startTile, null);
		_openList.Add(startNode);
		_nodeMap[startTile.ix,startTile.iy] = AStar.kNodeOpen;
	
		initSearch(startNode);
	
		// Stops once the target is closed, meaning it was taken as the cheapest open node, or when
		// the reachable area is exhausted.
		while (!isNodeClosed(endTile) && _openList.Count > 0)
		{
			ANode node = getNextNode();
			process(node);
		}
		
		List<TileInstance> path = new List<TileInstance>();
		
		// Null if the target was never closed, leaving the path empty. Otherwise parents are
		// followed back, so the list runs from target to start; for example start S, middle M and
		// end E give [E, M, S].
		ANode pathNode = getClosedNode(endTile.iAxisIndex, endTile.jAxisIndex);
		while (pathNode != startNode && pathNode != null)
		{
			path.Add(pathNode.tile);
			pathNode = pathNode.parent;
		}
		// When start and end are the same tile, the loop above exits at once and the result is
		// just that tile.
		if(pathNode != null)
		{
			path.Add(pathNode.tile);
		}
	
		return path;
	}

	/// <summary>
	/// Closes the start node and opens each valid neighbor with gCost one more than the start's 1,
	/// so first neighbors cost 2. No closed check is needed here because only the start is closed
	/// and no neighbor offset is zero.
	/// </summary>
	public void initSearch(ANode startingNode)
	{
		List<TileInstance> neighbors = getNeighbors(startingNode);
		//remove invalid tiles
		List<TileInstance> toRemove = new List<TileInstance>();
		for(int kk = 0; kk < neighbors.Count; kk++)
		{
			TileInstance cur = neighbors[kk];
			if(!isValidTileType(cur.logicalType) || isTileOccupiedByEnemy(cur))
			{
				toRemove.Add(neighbors[kk]);
			}
		}
		neighbors.RemoveAllFromList(toRemove);

		//add starting node to closed list
		_closedList.Add(startingNode);
		_openList.Remove(startingNode);
		_nodeMap[startingNode.tile.ix, startingNode.tile.iy] = AStar.kNodeClosed;
		int len = neighbors.Count;
	
		for (int i = 0; i < len; ++i)
		{
			ANode node = new ANode(neighbors[i], startingNode);
			node.gCost = startingNode.gCost + 1;
			_openList.Add(node);
			_nodeMap[node.tile.ix, node.tile.iy] = AStar.kNodeOpen;
		}
	} 
	
	/// <summary>
	/// Moves parent from open to closed, then handles each neighbor that passes the type and enemy
	/// filters and is not closed. Unseen tiles become open nodes costing parent plus 1, and open
	/// ones are re-parented when reaching them through parent is cheaper.
	/// </summary>
	public void process(ANode parent)
	{
		_openList.Remove(parent);
		_closedList.Add(parent);
		_nodeMap[parent.tile.ix, parent.tile.iy] = AStar.kNodeClosed;
	
		List<TileInstance> childrenTiles = getNeighbors(parent);
		
		//remove invalid tiles
		List<TileInstance> toRemove = new List<TileInstance>();
		int childCount = childrenTiles.Count;
		for(int  kk = 0; kk < childCount; kk++)
		{
			TileInstance cur = childrenTiles[kk];
			if(!isValidTileType(cur.logicalType) || isTileOccupiedByEnemy(cur))
			{
				toRemove.Add(childrenTiles[kk]);
			}
			else if(isNodeClosed(cur))
			{
				toRemove.Add(childrenTiles[kk]);
			}
		}
		childrenTiles.RemoveAllFromList(toRemove);
		
		int len = childrenTiles.Count;
	
		for (int i = 0; i < len; ++i)
		{
			TileInstance child = childrenTiles[i];
			if (!isNodeOpen(child) )
			{
				ANode node = new ANode(child, parent);
				node.gCost = parent.gCost + 1;
				_openList.Add(node);
				_nodeMap[child.ix, child.iy] = kNodeOpen;
			}
			else
			{
				// ANode.ix and iy hold the tile's axial indices, so open nodes are matched on
				// those while _nodeMap uses storage ix, iy.
				ANode n = getOpenNode(child.iAxisIndex, child.jAxisIndex);

				if ((parent.gCost + 1) < n.gCost)
				{
					n.parent = parent;
					n.gCost = parent.gCost + 1;
				}
			}
		}
	}
	
	/// <summary>
	/// Collects up to six tiles around parent at axial offsets (0,-1), (0,+1), (-1,0), (-1,+1),
	/// (+1,-1) and (+1,0). Coordinates where getTileAtHexCoordinate returns null are skipped, so
	/// edge tiles yield fewer.
	/// </summary>
	public List<TileInstance> getNeighbors(ANode parent)
	{
		List<TileInstance> children = new List<TileInstance>();
		GameState gs = _gamestate;
		TileInstance parentTile = parent.tile;
		TileInstance t1 = gs.getTileAtHexCoordinate(parentTile.iAxisIndex, parentTile.jAxisIndex-1);
		TileInstance t2 = gs.getTileAtHexCoordinate(parentTile.iAxisIndex, parentTile.jAxisIndex+1);
		
		if(t1 != null)
		{
			children.Add(t1);
		}
		if(t2 != null)
		{
			children.Add(t2);
		}
		
		TileInstance t3 = gs.getTileAtHexCoordinate(parentTile.iAxisIndex-1, parentTile.jAxisIndex);
		TileInstance t4 = gs.getTileAtHexCoordinate(parentTile.iAxisIndex-1, parentTile.jAxisIndex+1);
		
		if(t3 != null)
		{
			children.Add(t3);
		}
		if(t4 != null)
		{
			children.Add(t4);
		}
	
		TileInstance t5 = gs.getTileAtHexCoordinate(parentTile.iAxisIndex+1, parentTile.jAxisIndex-1);
		TileInstance t6 = gs.getTileAtHexCoordinate(parentTile.iAxisIndex+1, parentTile.jAxisIndex);
		
		if(t5 != null)
		{
			children.Add(t5);
		}
		if(t6 != null)
		{
			children.Add(t6);
		}
		
		return children;
	}
	
	private bool isTileOccupiedByEnemy(TileInstance tile)
	{
		// With no home team (TS_NULL), which is the default until setHomeTeam is called, no tile
		// counts as blocked by enemies.
		if(_homeTeam == TeamSide.TS_NULL)
		{
			return false;
		}
		// The target is exempt, so a path can end on an enemy pawn or a hittable base.
		if(_endTile == tile)
		{
			return false;
		}
		
		GameState gs = _gamestate;
		Pawn p = gs.getPawnAtPosition(tile.ix, tile.iy);
		
		// Friendly pawns do not block; only a pawn on another team does.
		if(p != null && p.team != _homeTeam)
		{
			return true;
		}
		
		if(GameDataFunctions.IsTileBaseType(tile))
		{
			if(_gamestate.baseIsHittable(tile.logicalType,_playerOwner))
			{
				return true;
			}
		}
		return false;
	}	
	
	
	//tests
	public bool isNodeClosed(TileInstance tile)
	{		
		return _nodeMap[tile.ix, tile.iy] == AStar.kNodeClosed;
	}
	
	public bool isNodeOpen(TileInstance tile)
	{		
		return _nodeMap[tile.ix, tile.iy] == AStar.kNodeOpen;
	}
	
	public ANode getOpenNode(int ix, int iy)
	{
		int len = _openList.Count;
		for(int i = 0; i < len; i++)
		{
			ANode node = _openList[i];
			if(node.ix == ix && node.iy == iy)
			{
				return node;
			}
		}
		return null;
	}
	
	public ANode getClosedNode(int ix, int iy)
	{
		int len = _closedList.Count;
		for(int i = 0; i < len; i++)
		{
			ANode node = _closedList[i];
			if(node.ix == ix && node.iy == iy)
			{
				return node;
			}
		}
		return null;
	}

	public ANode getNextNode()
	{
		// Sorts the whole open list by gCost on each call and returns the cheapest node. List.Sort
		// is not stable, so among equal costs the pick is unspecified. The list must not be empty.
		_openList.Sort((ANode a1, ANode a2) => a1.gCost.CompareTo(a2.gCost));
		return _openList[0];
	}

	public void setHomeTeam(TeamSide team)
	{
		_homeTeam = team;
	}
	
	public void addInvalidLogicalType(TileLogicalType tileType)
	{
		_logicalTypes.Add(tileType);
		// The cast value indexes the mask, so it must be below kNUMOFLOGICALTYPES or BitArray
		// throws ArgumentOutOfRangeException.
		_invalidBitMask[(int)tileType] = true;
	}

	public void clearInvalidLogicalTypes()
	{
		_logicalTypes.Clear();
		_invalidBitMask.SetAll(false);
	}
	
	public bool isValidTileType(TileLogicalType tileType)
	{
		return !_invalidBitMask[(int)tileType];
	}
}

/// <summary>
/// Search node holding its tile, the tile's axial indices copied into ix and iy, the parent used to
/// rebuild the path, and gCost, which starts at 1 and is set by callers to parent plus 1.
/// </summary>
public class ANode
{
    public int ix, iy;
    public ANode parent;
    public TileInstance tile;
	public int gCost;
	
    public ANode(TileInstance t, ANode _parent)
    {
        parent = _parent;
        gCost = 1;

        tile = t;
    	ix = t.iAxisIndex;
    	iy = t.jAxisIndex;
	}

    /// <summary>
    /// Both operators compare gCost only; C# requires &lt; and &gt; to be declared together.
    /// </summary>
    public static bool operator <(ANode c1, ANode c2)
    {
        return c1.gCost < c2.gCost;
    }

    public static bool operator >(ANode c1, ANode c2)
    {
        return c1.gCost > c2.gCost;
    }
}
