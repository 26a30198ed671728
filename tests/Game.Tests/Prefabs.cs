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


	/// <summary>The turn banner that names whose turn starts.</summary>
	public static void TurnBanner()
	{
		Asset("GameUI/UI_turnbanner", go =>
		{
			go.AddComponent<GameScreen>();
			TurnStartController banner = go.AddComponent<TurnStartController>();
			banner.nameLabel = Child(go, "Name").AddComponent<UILabel>();
			banner.turnLabel = Child(go, "Turn").AddComponent<UILabel>();
			banner.blackout = Child(go, "Blackout");
			banner.colors = new System.Collections.Generic.List<TeamColorTag>();
			banner.logos = new System.Collections.Generic.List<TeamRaceTag>();
		});
	}

	/// <summary>The alert pop-up with its yes and no buttons.</summary>
	public static void PopUp()
	{
		Asset("GameUI/UI_popup", go =>
		{
			UIPopUpController popUp = go.AddComponent<UIPopUpController>();
			popUp.screen = go.AddComponent<GameScreen>();
			popUp.titleLabel = Child(go, "Title").AddComponent<UILabel>();
			popUp.messageLabel = Child(go, "Message").AddComponent<UILabel>();
			popUp.yesLabel = Child(go, "Yes").AddComponent<UILabel>();
			popUp.noLabel = Child(go, "No").AddComponent<UILabel>();
			popUp.singleContainer = Child(go, "Single", false);
			popUp.multiContainer = Child(go, "Multi");
		});
	}

	/// <summary>The white flash that leads to the game-over screen.</summary>
	public static void WhiteOut()
	{
		Asset("GameUI/UI_WhiteOut", go =>
		{
			go.AddComponent<GameScreen>();
			go.AddComponent<WhiteOutController>().sprite = go.AddComponent<UISprite>();
		});
	}

	/// <summary>What the match's scenes hold: the main camera the board is seen through and the UI camera.</summary>
	public static Camera Cameras()
	{
		GameObject ui = new GameObject("UI Camera");
		ui.tag = "UICamera";
		ui.AddComponent<Camera>();
		UnityEngine.Object.DontDestroyOnLoad(ui);
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		UnityEngine.Object.DontDestroyOnLoad(go);
		Camera cam = go.AddComponent<Camera>();
		go.AddComponent<CameraBoundsComponent>();
		return cam;
	}
}
