using UnityEngine;

public class GenericExitScreen : MonoBehaviour 
{
    // Use this for initialization
    void Start () 
    {
    }
    
    // Update is called once per frame
    void Update () 
    {
        // The back button closes the enclosing GameScreen. Nothing happens when there is no
        // GameScreen ancestor.
        if (ScreenManager.instance.BackButtonPressed(gameObject))
        {
            ExitScreen();
        }
    }
    
    public void ExitScreen()
    {
        GameScreen screen = NGUITools.FindInParents<GameScreen>(gameObject.transform);
        if (screen != null)
        {
            screen.ExitScreen();
        }
    }
}
