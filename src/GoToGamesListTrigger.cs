/*
 * Returns to the games tab when the back button is pressed while this object's UIToggle is on; the
 * main menu controller is looked up in the parents on each such press.
 */
using UnityEngine;

public class GoToGamesListTrigger : MonoBehaviour 
{
    UIToggle toggler;

    // Use this for initialization
    void Awake ()
    {
        toggler = GetComponent<UIToggle>();
    }
    
    void Start () 
    {
    }
    
    // Update is called once per frame
    void Update () 
    {
        if ( toggler.value && 
             ScreenManager.instance.BackButtonPressed(gameObject))
        {
            MainMenuViewController m = NGUITools.FindInParents<MainMenuViewController>(gameObject);
            m.BackToGamesTab();
        }
    }
}
