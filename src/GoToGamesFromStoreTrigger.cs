/*
 * Sends a back-button press on the unlocks tab to the games tab, but only from the main store
 * list. Awake finds the parent MainMenuViewController. Each frame, Update checks the tab, that no
 * listed detail page is active, and the back press.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoToGamesFromStoreTrigger : MonoBehaviour 
{
    [Tooltip("These will be detected as being opened when not null")]
    public List<GameObject> detailPages;

    MainMenuViewController _main;
    
	// Use this for initialization
	void Awake ()
    {
	    _main = NGUITools.FindInParents<MainMenuViewController>(gameObject);
	}
	
    void Start()
    {
        
    }
    
	// Update is called once per frame
	void Update () 
    {
        if ( _main.CurrentTab == NavTab.NT_Unlocks && OnMainStoreList() &&
             ScreenManager.instance.BackButtonPressed(gameObject) )
        {
            _main.BackToGamesTab();
        }
	}

    /// <summary>
    /// Returns false as soon as any listed page is active in the hierarchy; an empty list returns
    /// true.
    /// </summary>
    bool OnMainStoreList()
    {
        foreach (GameObject page in detailPages)
        {
            if (page.activeInHierarchy)
            {
                return false;
            }
        }

        return true;
    }
}
