using UnityEngine;

/// <summary>
/// The board view: maps the board's tiles to world positions and back. Odd columns sit half a
/// row lower, matching the axial indices BoardData gives the tiles.
/// </summary>
public class HexViewComponent : MonoBehaviour
{
	public static float kRowHeight = 0.866f;

	public static HexViewComponent instance;

	private BoardData _board;
	private GameObject _tileLayer;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// Makes the layer that holds the tile objects.
	/// </summary>
	public void GenerateChildObjects()
	{
		_tileLayer = new GameObject("Tiles");
		_tileLayer.transform.parent = transform;
	}

	public void Initialize(BoardData board)
	{
		_board = board;
	}

	/// <summary>
	/// Names each shown tile's object after its display type and sets it at its place.
	/// </summary>
	public void preprocessTileSprites()
	{
		if (_tileLayer == null)
		{
			GenerateChildObjects();
		}
		for (int i = 0; i < GameConstants.kMaxMapWidth; i++)
		{
			for (int j = 0; j < GameConstants.kMaxMapHeight; j++)
			{
				TileInstance tile = _board.getTile(i, j);
				if (tile.displayType == TileDisplayType.TT_none)
				{
					continue;
				}
				GameObject tileObject = new GameObject(tile.displayType.ToString());
				tileObject.transform.parent = _tileLayer.transform;
				tileObject.transform.localPosition = getWorldPositionOfTileIndex(i, j) - transform.position;
			}
		}
	}

	public Vector3 getWorldPositionOfTileIndex(int i, int j)
	{
		float y = j * kRowHeight;
		if (i % 2 == 1)
		{
			y += kRowHeight / 2f;
		}
		return transform.position + new Vector3(i * GameConstants.kHexViewComponentWidthGenerator, -y, 0f);
	}

	/// <summary>
	/// The map tile whose hex holds the point, or null off the map.
	/// </summary>
	public TileInstance getTileFromWorldPoint(float x, float y)
	{
		TileInstance nearest = null;
		float best = kRowHeight / 2f;
		for (int i = 0; i < GameConstants.kMaxMapWidth; i++)
		{
			for (int j = 0; j < GameConstants.kMaxMapHeight; j++)
			{
				Vector3 center = getWorldPositionOfTileIndex(i, j);
				float distance = Vector2.Distance(new Vector2(x, y), new Vector2(center.x, center.y));
				if (distance <= best)
				{
					best = distance;
					nearest = _board.getTile(i, j);
				}
			}
		}
		if (nearest == null || nearest.logicalType == TileLogicalType.LT_NONE)
		{
			return null;
		}
		return nearest;
	}
}
