using UnityEngine;

public class ConnectionRequiredMessage : MonoBehaviour {

	public UILabel label;

	public string androidMsg;
	public string iOSMsg;


	// Use this for initialization
	void Awake () {
		label.text = Application.platform == RuntimePlatform.IPhonePlayer ? iOSMsg : androidMsg;
	}
	
	void Start () {
	
	}
	// Update is called once per frame
	void Update () {
	
	}
}
