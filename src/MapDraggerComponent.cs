using UnityEngine;

/// <summary>
/// Drags the main camera over the board while a finger slides across it, unless the slide began
/// on one of the current player's units, which the gesture recognizer moves instead. The camera
/// stays within its bounds.
/// </summary>
public class MapDraggerComponent : MonoBehaviour
{
	private bool _dragging;
	private Vector3 _lastScreenPoint;

	void Update()
	{
		Camera cam = Camera.main;
		if (cam == null)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			_dragging = !PressedOnOwnUnit(cam);
			_lastScreenPoint = Input.mousePosition;
		}
		if (_dragging && Input.GetMouseButton(0))
		{
			Vector3 delta = cam.ScreenToWorldPoint(_lastScreenPoint) - cam.ScreenToWorldPoint(Input.mousePosition);
			delta.z = 0f;
			_lastScreenPoint = Input.mousePosition;
			Vector3 position = cam.transform.position + delta;
			CameraBoundsComponent bounds = cam.GetComponent<CameraBoundsComponent>();
			cam.transform.position = bounds != null ? bounds.CapPosition(position) : position;
		}
		if (Input.GetMouseButtonUp(0))
		{
			_dragging = false;
		}
	}

	private bool PressedOnOwnUnit(Camera cam)
	{
		GameState gs = GameStateService.GetCurrentGameState();
		Vector3 world = cam.ScreenToWorldPoint(Input.mousePosition);
		TileInstance tile = GetComponent<HexViewComponent>().getTileFromWorldPoint(world.x, world.y);
		if (gs == null || tile == null)
		{
			return false;
		}
		Pawn pawn = gs.getPawnAtPosition(tile.ix, tile.iy);
		return pawn != null && pawn.owner == gs.getCurrentPlayer().owner;
	}
}
