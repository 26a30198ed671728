using UnityEngine;

public class FPSSetter : MonoBehaviour {

	public int targetFPS = 60;

	void Awake()
	{
		// Set in Awake so it applies before the first frame; the setting is global to the
		// application.
		Application.targetFrameRate = targetFPS;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {	
	}
}
