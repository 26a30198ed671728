/*
 * Holds the tile chosen for spawning and reports a fixed context-type string.
 */
using UnityEngine;

public class SelectSpawnUnitContext : ActionContext
{
	private TileInstance _spawnTile;

	public SelectSpawnUnitContext( TileInstance tile )
	{
		_spawnTile = tile;
	}

	public string getContextType()
	{
		return "SelectSpawnUnitContext";
	}

	public TileInstance getTile()
	{
		return _spawnTile;
	}
}
