/*
 * Lets a setup slot cycle through a list of team colours. The chosen colour is written into the
 * parent GameSetupDataHolder under this slot's index and pushed to the race chooser and the swatch
 * sprite. An optional parent TeamColorValidator can reject the next colour, in which case one
 * extra step is taken.
 */
using UnityEngine;
using System.Collections.Generic;

public class CyclePlayerColorButton : MonoBehaviour {
    [Tooltip("index slot in UI so game setup data can attribute this data to correct player")]
    public int index;
    /// <summary>
    /// Index into entries that Start selects first.
    /// </summary>
    public int startingIndex;
	public RaceCycler raceChooser;
	public UISprite sprite;
	public List<PlayerColorEntry> entries;
	/// <summary>
	/// Current position in entries; it always wraps back to 0 after the last entry.
	/// </summary>
	int _index;

	// Use this for initialization
	void Start () {
		// OnEnable runs before Start, so the first setup write uses entry 0; this call then
		// overwrites it with the starting colour.
		_index = startingIndex;
		UpdateGameSetup();
		UpdateColor();
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnEnable () {
        UpdateGameSetup();
    }

	public TeamColor RaceColor
	{
		get {
			return entries[_index].color;
		}
	}

	public void CycleColor() {
		TeamColorValidator teamValidator = NGUITools.FindInParents<TeamColorValidator>(this.gameObject);
		if (teamValidator != null) {
			// If the next colour is taken, the index moves an extra step, and that second colour
			// is not checked. Example: with 4 entries, _index 1 and entry 2 taken, it ends on 3.
			if (!teamValidator.ValidateColor(entries[GetNextIndex()].color)) {
				// color is taken
				IterateIndex();
			}

		}
		IterateIndex();
		UpdateGameSetup();
		UpdateColor();
	}

    void UpdateGameSetup () {
        GameSetupDataHolder gameSetup = NGUITools.FindInParents<GameSetupDataHolder>(this.gameObject);
        // Without a setup holder in the parents, only the visuals change.
        if (gameSetup != null)
        {
            PlayerEntryData playerEntry = gameSetup.GetPlayer(index);
            playerEntry.color = this.RaceColor;
        }
    }

	int GetNextIndex () {

		int nextIndex =_index;
		nextIndex++;
		if (nextIndex >= entries.Count) {
			nextIndex = 0;
		}
		return nextIndex;
	}

	void IterateIndex() {

		_index++;
		if (_index >= entries.Count) {
			_index = 0;
		}
	}

	void UpdateColor() {
		PlayerColorEntry entry = entries[_index];
		sprite.spriteName = entry.colorName;
		raceChooser.SetRaceColors(entry.color);
	}

	[System.Serializable]
	public class PlayerColorEntry
	{
		public string colorName;
		public TeamColor color;
	}
}
