using UnityEngine;

/// <summary>
/// The overlay that marks a selected unit's reach on the board.
/// </summary>
public class RangeViewComponent : MonoBehaviour
{
	public TeamColor color;
	public int ix;
	public int iy;

	/// <summary>
	/// Tagged "RangeView", so Actions.ClearOverlays removes it.
	/// </summary>
	public static GameObject CreateRangeViewObject(TeamColor color, int ix, int iy)
	{
		GameObject go = new GameObject("RangeView");
		go.tag = "RangeView";
		RangeViewComponent view = go.AddComponent<RangeViewComponent>();
		view.color = color;
		view.ix = ix;
		view.iy = iy;
		if (HexViewComponent.instance != null)
		{
			go.transform.position = HexViewComponent.instance.getWorldPositionOfTileIndex(ix, iy);
		}
		return go;
	}
}
