using UnityEngine;

/// <summary>
/// Keeps the main camera's view inside the level's WorldBoundary, which announces itself with
/// "WorldBoundsUpdate".
/// </summary>
public class CameraBoundsComponent : MonoBehaviour
{
	private WorldBoundary _boundary;

	void Awake()
	{
		Messenger<WorldBoundary>.AddListener("WorldBoundsUpdate", OnWorldBoundsUpdate);
	}

	void OnDestroy()
	{
		Messenger<WorldBoundary>.RemoveListener("WorldBoundsUpdate", OnWorldBoundsUpdate);
	}

	void OnWorldBoundsUpdate(WorldBoundary boundary)
	{
		_boundary = boundary;
	}

	/// <summary>
	/// The nearest camera position to worldPos whose view stays inside the boundary; a view larger
	/// than the boundary is centred on it.
	/// </summary>
	public Vector3 CapPosition(Vector3 worldPos)
	{
		if (!enabled || _boundary == null)
		{
			return worldPos;
		}
		Camera cam = GetComponent<Camera>();
		float halfHeight = cam.orthographicSize;
		float halfWidth = halfHeight * Screen.width / Screen.height;
		worldPos.x = Cap(worldPos.x, _boundary.Left.x + halfWidth, _boundary.Right.x - halfWidth, _boundary.Origin.x);
		worldPos.y = Cap(worldPos.y, _boundary.Bottom.y + halfHeight, _boundary.Top.y - halfHeight, _boundary.Origin.y);
		return worldPos;
	}

	private static float Cap(float value, float min, float max, float center)
	{
		if (min > max)
		{
			return center;
		}
		return Mathf.Clamp(value, min, max);
	}
}
