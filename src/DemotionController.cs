/*
 * Fills the demotion screen. It activates the old league logo, the new league logo and the new
 * league's slogan, each found by matching league name, then plays the demotion sound. Setters only
 * switch targets on, so every entry is assumed inactive to begin with.
 */
using UnityEngine;
using System.Collections.Generic;

public class DemotionController : MonoBehaviour {

	public List<GameOverRankItem.LeagueEntry> oldLogoEntries;
	public List<GameOverRankItem.LeagueEntry> newLogoEntries;
	public List<GameOverRankItem.LeagueEntry> sloganEntries;

	string _newLeague;
	string _oldLeague;


	public string NewLeague
	{
		// Setting this shows both the logo and the slogan for the league.
		get {return _newLeague;}
		set {
			_newLeague = value;
			ShowCorrectEntry(newLogoEntries, _newLeague);
			ShowCorrectEntry(sloganEntries, _newLeague);
		}
	}

	public string OldLeague
	{
		get {return _oldLeague;}
		set {
			_oldLeague = value;
			ShowCorrectEntry(oldLogoEntries, _oldLeague);
		}
	}

	void ShowCorrectEntry (List<GameOverRankItem.LeagueEntry> entries, string value) {
		// A name with no matching entry shows nothing, and earlier choices are never hidden.
		GameOverRankItem.LeagueEntry item2 = entries.Find(x => x.league == value);
		
		if (item2 != null)
		{
			item2.target.SetActive(true);
		}
	}

	// Use this for initialization
	void Start () {
		// If no league was set before Start, it shows a fixed preview pair instead.
		if (string.IsNullOrEmpty(_newLeague)) {
			OldLeague = "Master";
			NewLeague = "Gifted";
		}

		AudioService.instance.playSoundWithName("Demotion",1f,2f);

	}

	// Update is called once per frame
	void Update () {
	
	}
}
