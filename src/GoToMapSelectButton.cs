/*
 * Drives a Next button that leads from game setup to map selection. While enabled, it listens for
 * ToggleStartViaRaceSelect. On a pass-and-play screen the button is enabled only when every
 * RaceCycler under it holds a valid race; elsewhere it follows the event's value. OnTapNextButton
 * refreshes map data and pushes the map select screen. It then passes that screen the mode from
 * the 1v1 toggle, the online flag and the setup data from the parent GameSetupDataHolder.
 */
using UnityEngine;

public class GoToMapSelectButton : MonoBehaviour 
{
    public UIToggle toggler1v1;
    public bool isOnline = false;
    
    // Use this for initialization
    private UIButton _button;
    private int _lock = 0;

    void Awake ()
    {
        _button = GetComponent<UIButton>();
    }
    
    void Start () 
    {
    }
    
    // Update is called once per frame
    void Update () 
    {
    }
    
    void OnEnable () 
    {
        Messenger<bool>.AddListener("ToggleStartViaRaceSelect",ToggleStartMatchButton);
    }
    
    void OnDisable () 
    {
        Messenger<bool>.RemoveListener("ToggleStartViaRaceSelect",ToggleStartMatchButton);
    }

    void ToggleStartMatchButton(bool unlocked) 
    {
        bool isPass = IsPassNPlayScreen();

        if (isPass)
        {
            _button.isEnabled = CanMapSelect();    
        }
        else
        {
            _button.isEnabled = unlocked;
        }
    }

    bool IsPassNPlayScreen()
    {
        PassNPlayController pnp = NGUITools.FindInParents<PassNPlayController>(gameObject);
        if (pnp == null)
        {
            return false;
        }

        return true; 
    }

    /// <summary>
    /// Returns false outside pass-and-play and as soon as one cycler reports an invalid race; with
    /// no cyclers it returns true.
    /// </summary>
    bool CanMapSelect()
    {
        PassNPlayController pnp = NGUITools.FindInParents<PassNPlayController>(gameObject);
        if (pnp == null)
        {
            return false;
        }

        RaceCycler[] raceCyclers = pnp.gameObject.GetComponentsInChildren<RaceCycler>();
        foreach (RaceCycler _cycler in raceCyclers)
        {
            if (!_cycler.IsValidRace())
            {
                return false;
            }
        }
        return true;
    }

    public void OnTapNextButton()
    {
        Messenger.Invoke("RefreshMapSelectData");

        GameSetupController setup = NGUITools.FindInParents<GameSetupController>(gameObject.transform);
        // PushScreen returns the map select screen object, which must carry a MapSelectController
        // for the calls below.
        GameObject mapSelect = setup.PushScreen(GSSubScreen.MapSelect);		                                             
        
        MapSelectController msc = mapSelect.GetComponent<MapSelectController>();
        if (toggler1v1.value)
        {
            msc.SetGameMode("1v1");
        }
        else
        {
            msc.SetGameMode("2v2");
        }
        msc.IsOnline = isOnline;
        
        GameSetupDataHolder gsdh = NGUITools.FindInParents<GameSetupDataHolder>(gameObject);                            
        msc.HandOffGameData(gsdh.Data);
    }
}
