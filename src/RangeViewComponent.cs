using UnityEngine;

/// <summary>
/// The overlay that marks a selected unit's reach on the board.
/// </summary>
public class RangeViewComponent : MonoBehaviour
{
	/// <summary>
	/// Tagged "RangeView", so Actions.ClearOverlays removes it.
	/// </summary>
	public static GameObject CreateRangeViewObject(TeamColor color, int ix, int iy)
	{
		GameObject go = new GameObject("RangeView");
		go.tag = "RangeView";
		go.AddComponent<RangeViewComponent>();
		if (HexViewComponent.instance != null)
		{
			go.transform.position = HexViewComponent.instance.getWorldPositionOfTileIndex(ix, iy);
		}
		return go;
	}
}
