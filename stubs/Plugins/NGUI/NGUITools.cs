// Stand-in for the NGUI plug-in's helpers: real-time delta and hierarchy search.
using UnityEngine;

public class RealTime : MonoBehaviour
{
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public static class NGUITools
{
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>Instantiates the prefab under the parent, as NGUI does, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.transform.SetParent(parent.transform, false);
		go.layer = parent.layer;
		return go;
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		return trans == null ? null : FindInParents<T>(trans.gameObject);
	}
}
