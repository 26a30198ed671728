/*
 * OnDoneClick pops the top screen from ScreenManager; Start and Update are empty.
 */
using UnityEngine;

public class TransTester : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    void Update() {

    }
	
	public void OnDoneClick()
    {
        ScreenManager.instance.PopScreen();
        
	}
}
