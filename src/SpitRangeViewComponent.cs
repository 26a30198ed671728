using UnityEngine;

/// <summary>
/// The overlay that marks where a mobi can spit the unit it carries.
/// </summary>
public class SpitRangeViewComponent
{
	/// <summary>
	/// A range view like any other, so Actions.ClearOverlays removes it too.
	/// </summary>
	public static GameObject CreateSpitRangeViewObject(TeamColor color, int i, int j)
	{
		GameObject go = RangeViewComponent.CreateRangeViewObject(color, i, j);
		go.name = "SpitRangeView";
		return go;
	}
}
