using UnityEngine;

public class ConnectionRequiredMessage : MonoBehaviour {

	public UILabel label;

	public string androidMsg;
	public string iOSMsg;


	// Use this for initialization
	void Awake () {
		// Always shows the Android text; iOSMsg is never read here.
		label.text = androidMsg;
	}
	
	void Start () {
	
	}
	// Update is called once per frame
	void Update () {
	
	}
}
