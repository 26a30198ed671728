/// <summary>
/// Plain data record for one tile: grid position, image index, display and logical types, axis
/// indices and a flip value, all zero by default.
/// </summary>
public class TileInstance
{
	public int							ix = 0;
	public int							iy = 0;
	public int							imageIndex = 0;
	public TileDisplayType			    displayType = 0;
	public TileLogicalType			    logicalType = 0;
	public int							iAxisIndex = 0;
	public int							jAxisIndex = 0;
	public int							flipped = 0;

    public TileInstance()
	{

	}

}
