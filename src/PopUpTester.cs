using UnityEngine;

public class PopUpTester : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        string longMessage = "Free users are limited to 5 games at a time. Buy anything from our store, and your limit increases to 20!";

        // Shown once on start; both button callbacks are null.
        UIPopUpController.ShowAlertExtended("Game Limit Reached", longMessage, "Go to Store", "Dismiss", null, null);

	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
