using System;
using UnityEngine;

/// <summary>
/// The engine's part: prefabs put at their Resources paths with the components and fields the
/// game's prefab files would hold.
/// </summary>
public static class Prefabs
{
	public static GameObject Asset(string path, Action<GameObject> build)
	{
		Engine.BuildingAsset = true;
		try
		{
			GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			build(go);
			Resources.Put(path, go);
			return go;
		}
		finally
		{
			Engine.BuildingAsset = false;
		}
	}

	public static GameObject Child(GameObject parent, string name, bool active = true)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		if (!active) child.SetActive(false);
		return child;
	}

	/// <summary>The in-game HUD screen with its move confirmation pop-up.</summary>
	public static void TopMenu()
	{
		Asset("GameUI/UI_topmenu", go =>
		{
			go.AddComponent<GameScreen>();
			go.AddComponent<UIPanel>();
			TopMenuController menu = go.AddComponent<TopMenuController>();
			menu.moveHandler = Child(go, "MoveConfirm", false).AddComponent<MoveConfirmHandler>();
			menu.witHUDContainer = Child(go, "WitHUD");
		});
	}

	/// <summary>A plain screen, for the screens a test only needs to see opened.</summary>
	public static void Screen(string name)
	{
		Asset("GameUI/" + name, go => { go.AddComponent<GameScreen>(); go.AddComponent<UIPanel>(); });
	}

	/// <summary>The main camera the board is seen through.</summary>
	public static Camera MainCamera()
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		Camera cam = go.AddComponent<Camera>();
		cam.orthographicSize = 5f;
		go.AddComponent<CameraBoundsComponent>();
		return cam;
	}
}
