using UnityEngine;

public class UILinkCopiedController : MonoBehaviour
{
    public GameScreen screen;

	// Use this for initialization
	void Start ()
    {
        screen = this.gameObject.GetComponent<GameScreen>();
        // The confirmation closes itself 1.25 seconds after it appears.
        Invoke("MoveOut", 1.25f);
	} // Start

    void MoveOut()
    {
        screen.ExitScreen();
    } // MoveOut
	
	// Update is called once per frame
	void Update ()
    {
	} // Update


    public static void ShowLinkCopied()
    {
        ScreenManager.instance.AddScreen("UI_LinkCopied");
    } // ShowLinkCopied
} // UILinkCopiedController
