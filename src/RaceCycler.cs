using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Picks a player's race: a tap moves to the next race, and only the current race's entry is
/// shown, tinted in the player's colour. The pick goes into the setup data of the slot's index,
/// and the screen's start buttons are told whether a race is picked.
/// </summary>
public class RaceCycler : MonoBehaviour
{
	[System.Serializable]
	public class RaceEntry
	{
		public TeamRace race;
		public GameObject target;
	}

	[Tooltip("index slot in UI so game setup data can attribute this data to correct player")]
	public int index;
	public List<RaceEntry> entries = new List<RaceEntry>();

	private TeamRace _currentRace = TeamRace.TR_NULL;

	public TeamRace CurrentRace
	{
		get { return _currentRace; }
		set
		{
			_currentRace = value;
			foreach (RaceEntry entry in entries)
			{
				entry.target.SetActive(entry.race == value);
			}
		}
	}

	public bool IsValidRace()
	{
		return _currentRace != TeamRace.TR_NULL;
	}

	/// <summary>
	/// Each entry's sprite becomes "race_<race>_<colour>".
	/// </summary>
	public void SetRaceColors(TeamColor color)
	{
		foreach (RaceEntry entry in entries)
		{
			UISprite sprite = entry.target.GetComponent<UISprite>();
			if (sprite != null)
			{
				sprite.spriteName = "race_" + GameDataFunctions.GetRaceToString(entry.race) + "_" + GameDataFunctions.GetColorShortString(color);
			}
		}
	}

	void OnClick()
	{
		if (entries.Count == 0)
		{
			return;
		}
		int current = entries.FindIndex(x => x.race == _currentRace);
		CurrentRace = entries[(current + 1) % entries.Count].race;

		GameSetupDataHolder gameSetup = NGUITools.FindInParents<GameSetupDataHolder>(gameObject);
		if (gameSetup != null)
		{
			gameSetup.GetPlayer(index).race = _currentRace;
		}
		Messenger<bool>.Invoke("ToggleStartViaRaceSelect", IsValidRace());
	}
}
