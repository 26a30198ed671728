/// <summary>
/// Plain data holder: three public string fields describing one map.
/// </summary>
public class MapData
{
	public string friendlName;
	public string filename;
	public string tileset;
}
