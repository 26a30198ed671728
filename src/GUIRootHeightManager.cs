using UnityEngine;

public class GUIRootHeightManager : MonoBehaviour {

	public Camera guiCam;
	public UIAtlas atlasRef;

	// Use this for initialization
	void Start () {
	
		UIRoot uiRoot = this.gameObject.GetComponent<UIRoot>();
		
		// On iPad, fixes the UIRoot height at 426; other devices keep the inspector value.
		// Requires a UIRoot on this object.
		if(DeviceInfo.IsOniPad)
		{
			int height = 426;
			uiRoot.manualHeight = height;
			Debug.Log("changed height to: " + height + " " + Screen.height + " " + atlasRef.pixelSize);
		}
	}

	// Update is called once per frame
	void Update () {

	
	}
}
