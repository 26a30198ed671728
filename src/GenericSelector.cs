/*
 * Shows at most one of a list of named GameObjects at a time, chosen by name. Awake hides every
 * target. SelectItemEntry hides whichever targets are active and then activates the first entry
 * whose name matches; an unknown name leaves all of them hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GenericSelector : MonoBehaviour 
{
    [Serializable]
    public class GenericSelectorEntry
    {
        public string entryName;
        public GameObject target;
    }
    public List<GenericSelectorEntry> entries;
    
    void Awake()
    {
        foreach (GenericSelectorEntry entry in entries)
        {
            entry.target.SetActive(false);
        }
    }
    
    public void SelectItemEntry(string itemName)
    {
		List<GenericSelectorEntry> oldEntries = entries.FindAll(x => { return x.target.gameObject.activeSelf; });
        foreach (GenericSelectorEntry entry in oldEntries)
        {
            entry.target.SetActive(false);
        }
        
        // Find returns the first match, so with duplicate names only the earliest entry is shown.
        GenericSelectorEntry newItemEntry = entries.Find(x => { return x.entryName == itemName; });
        if (newItemEntry != null)
        {
            newItemEntry.target.SetActive(true);
        }
    }
    
    // Use this for initialization
    void Start () 
    {
    }
    
    // Update is called once per frame
    void Update () 
    {
    }
}
