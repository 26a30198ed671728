/*
 * Registers the configured starting screen with the ScreenManager singleton in Awake.
 */
using UnityEngine;

public class UIBootStrap : MonoBehaviour 
{
    public string startingScreenName;

    void Awake()
    {
        ScreenManager.instance.AddScreen(startingScreenName);
    }

	void Start ()
    {
	}

	void Update () {

	}
}
