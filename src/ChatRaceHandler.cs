/*
 * Shows the sprite for one team race at a time and tints it by team colour. Each entry pairs a
 * race with a target object, and Awake hides every target first. Setting CurrentRace hides the old
 * race's target, shows the new one and reapplies the stored colour. Setting RaceColor restyles
 * whichever target belongs to the current race.
 */
using UnityEngine;
using System.Collections.Generic;
public class ChatRaceHandler : MonoBehaviour
{
    TeamColor _color;
    /// <summary>
    /// Defaults to TR_SCALLYWAGS, so a colour set before any race is chosen styles that race's
    /// entry if the list has one.
    /// </summary>
    TeamRace _currentRace = TeamRace.TR_SCALLYWAGS;
    public List<RaceCycler.RaceEntry> entries;

	void Awake()
    {
        foreach (RaceCycler.RaceEntry entry in entries) {
            entry.target.SetActive(false);
        }
	}

    public TeamColor RaceColor
    {
        get {return _color;}
        set {
            _color = value;
            _SetColor(_color);
        }
    }

    public TeamRace CurrentRace
    {
        get {
            return _currentRace;
        }
        // A race with no entry still becomes current, but no target is shown and no colour is
        // applied.
        set {
            //do this to hide previous
            RaceCycler.RaceEntry item1 = entries.Find(x => x.race == _currentRace);
           
            if (item1 != null)
            {
                item1.target.SetActive(false);
            }

            _currentRace = value;

            RaceCycler.RaceEntry item2 = entries.Find(x => x.race == value);

            if (item2 != null)
            {
                item2.target.SetActive(true);
                //This is just a safety in case color changed between time before this
                _SetColor(_color);
            }
        }
    }

    /// <summary>
    /// Builds the sprite name as "race_", the race string, "_" and the short colour string, then
    /// assigns it to the UISprite on the current race's target. The colour only takes effect if the
    /// atlas has a sprite with that exact name. If the current race has no entry, nothing changes.
    /// </summary>
    private void _SetColor (TeamColor newColor) 
    {
        string tickString = "race_"+GameDataFunctions.GetRaceToString(this.CurrentRace)+"_"+GameDataFunctions.GetColorShortString(newColor);

        RaceCycler.RaceEntry item = entries.Find(x => x.race == this.CurrentRace);
        if (item != null)
        {
            UISprite theSprite = item.target.GetComponent<UISprite>();
            theSprite.spriteName = tickString;
        }
       
    }
	
	void Start ()
    {
	
	}
    void Update()
    {
    }
}
