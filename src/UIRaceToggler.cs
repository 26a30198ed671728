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
    /// Shows the matching target only; the other races' targets are switched off.
    /// </summary>
    public void SetRace(TeamRace newRace)
    {
        race = newRace;
        foreach (RaceToggleEntry entry in entries)
        {
            entry.target.SetActive(entry.race == race);
        }
    }
}
