using UnityEngine;

/// <summary>
/// The marker left on a move's destination while the move waits for confirmation.
/// </summary>
public class DragOverlayComponent : MonoBehaviour
{
	/// <summary>
	/// Tagged "DragOverlay", so Actions.ClearOverlays shrinks and invalidates it.
	/// </summary>
	public static GameObject CreateDragOverlayObject(Vector3 worldPos, TeamColor color)
	{
		GameObject go = new GameObject("DragOverlay");
		go.tag = "DragOverlay";
		go.transform.position = worldPos;
		go.AddComponent<DragOverlayComponent>();
		return go;
	}

	/// <summary>
	/// The marker is done with: it is removed.
	/// </summary>
	public void Invalidate()
	{
		Destroy(gameObject);
	}
}
