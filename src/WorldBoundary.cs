/*
 * Defines a rectangular world area centred on this object's position and answers whether points or
 * spheres lie inside it. Height is twice orthoSize and width is height times a fixed 3/4 ratio.
 * Enabling the component broadcasts it through Messenger.
 */
using UnityEngine;

public class WorldBoundary : MonoBehaviour {

	public float orthoSize = 8.52f;

	private static float aspectRatio = (3f/4f);

	public float WorldWidth {
		// With the default 8.52, height is 17.04 and width is 17.04 * 0.75 = 12.78.
		get { return orthoSize * 2 * aspectRatio; }
	}

	public float WorldHeight {
		get { return orthoSize * 2; }
	}

	public Vector3 Origin {
		get { return transform.position; }
	}

	public Vector3 Left {
		get { return Origin + new Vector3(-WorldWidth / 2, 0, 0); }
	}

	public Vector3 Right {
		get { return Origin + new Vector3(WorldWidth / 2, 0, 0); }
	}

	public Vector3 Top {
		get { return Origin + new Vector3(0, WorldHeight / 2, 0); }
	}

	public Vector3 Bottom {
		get { return Origin - new Vector3(0, WorldHeight / 2, 0); }
	}

	void OnDrawGizmos() {
		float height = WorldHeight;
		float width = WorldWidth;
		Vector3 pos = Vector3.zero;
		Color c = Gizmos.color;
		Gizmos.color = Color.red;
		// Drawing at local zero with this matrix places the wire box on the object.
		Gizmos.matrix = gameObject.transform.localToWorldMatrix;
		Gizmos.DrawWireCube(pos, new Vector3(width, height, 1.0f));
		Gizmos.color = c;
	}

	/// <summary>
	/// Edges are inclusive, so a point exactly on an edge counts as inside.
	/// </summary>
	public bool PointInBounds(Vector3 pos) {
		if (pos.x < Left.x) {
			return false;
		}
		if (pos.x > Right.x) {
			return false;
		}
		if (pos.y > Top.y) {
			return false;
		}
		if (pos.y < Bottom.y) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Checks if a given sphere is within world bounds
	/// </summary>
	public bool SphereInBounds(Vector3 pos, float radius) {
		// Each edge is tested against the sphere's extent, so the whole sphere must fit inside.
		if (pos.x - radius < Left.x) {
			return false;
		}
		if (pos.x + radius > Right.x) {
			return false;
		}
		if (pos.y + radius > Top.y) {
			return false;
		}
		if (pos.y - radius < Bottom.y) {
			return false;
		}

		return true;
	}

	void Start() {

	}

	void OnEnable() {
		// Sent on every enable, so listeners receive this boundary each time it activates.
		Messenger<WorldBoundary>.Invoke("WorldBoundsUpdate", this);
	}

	void OnDisable() {

	}

	void Update() {
	
	}

}
