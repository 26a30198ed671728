/*
 * Shows one rank-direction marker and one league badge by toggling GameObjects mapped in inspector
 * lists. Awake hides them all, and each setter hides the entry for the old value before showing
 * the one for the new value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameOverRankItem : MonoBehaviour
{
	[Serializable]
	public class RankEntry
	{
		public RankDirection direction;
		public GameObject target;
	}

	[Serializable]
	public class LeagueEntry
	{
		public string league;
		public GameObject target;
	}

	public UILabel ranksLabel;
	public List<RankEntry> rankEntries;
	public List<LeagueEntry> leagueEntries;
	private RankDirection _rankDirection;
	private string _league;
	private int _rank;

	public RankDirection RankDirection {
		get { 
			return _rankDirection;
		}
		set { 
			// Find returns the first match only, so if one direction appears twice in the list,
			// only its first target is toggled.
			RankEntry oldEntry = rankEntries.Find(x => x.direction == _rankDirection);
			if (oldEntry != null)
			{
				oldEntry.target.SetActive(false);
			}

			_rankDirection = value;

			RankEntry newEntry = rankEntries.Find(x => x.direction == value);
			if (newEntry != null)
			{
				newEntry.target.SetActive(true);
			}
		}
	}

	public string League {
		get { 
			return _league;
		}
		set { 
			// The old value's badge is hidden first, so at most one badge from a single setter
			// path stays active.
			LeagueEntry oldEntry = leagueEntries.Find(x => x.league == _league);
			if (oldEntry != null)
			{
				oldEntry.target.SetActive(false);
			}

			_league = value; 

			LeagueEntry newEntry = leagueEntries.Find(x => x.league == value);
			if (newEntry != null)
			{
				newEntry.target.SetActive(true);
			}
			else
			{
				// An unmatched league hides the rank label and every direction marker. A later
				// RankDirection assignment would show a marker again. GameOverSlot sets RankDir
				// before League, so this hiding takes effect.
				ranksLabel.gameObject.SetActive(false);
				foreach (RankEntry rank in rankEntries)
				{
					rank.target.SetActive(false);
				}
			}
		}
	}

	public int Rank {
		get { 
			return _rank;
		}
		set { 
			_rank = value;
			ranksLabel.text = _rank.ToString ();
		}
	}

	void Awake ()
	{
		foreach (RankEntry entry in rankEntries)
		{
			entry.target.SetActive(false);
		}

		foreach (LeagueEntry entry in leagueEntries)
		{
			entry.target.SetActive(false);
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
