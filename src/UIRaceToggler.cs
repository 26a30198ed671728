using UnityEngine;
using System.Collections.Generic;
using System;

public class UIRaceToggler : MonoBehaviour
{
    [System.Serializable]
    public class RaceToggleEntry
    {
        public TeamRace race;
        public GameObject target;
    }

    public TeamRace race;
    [Space(10)]
    public List<RaceToggleEntry> entries;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Only activates the matching target; other entries are never switched off here, so a second
    /// call with another race leaves the earlier one visible.
    /// </summary>
    public void SetRace(TeamRace newRace)
    {
        race = newRace;
        RaceToggleEntry foundEntry = entries.Find(x => x.race == race);
        if (foundEntry != null)
        {
            foundEntry.target.SetActive(true);
        }
    }
}
