/*
 * Shows a rank on one of several league badges. Each entry pairs a league name with a
 * LeagueFetchData target, and every target is hidden in Awake. SetLeagueRankData hides the visible
 * targets, then reveals and labels the one whose name matches. FadeOut and FadeIn tween the fader
 * widget's alpha over 0.3 s.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeagueRankSelector : MonoBehaviour 
{
	[System.Serializable]
	public class LeagueRankEntry
	{
		public string leagueName;
		public LeagueFetchData target;
	}

	public GameObject fader;
	public List<LeagueRankEntry> entries;

	// Use this for initialization
	void Awake () 
	{
		foreach( LeagueRankEntry entry in entries )
		{
			entry.target.gameObject.SetActive( false );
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

	public void SetLeagueRankData( string leagueName, string rankText )
	{
		// Hiding every visible target first means a league name that matches no entry leaves no
		// badge shown. With duplicate names, Find picks the first entry.
		List<LeagueRankEntry> activeEntries = entries.FindAll( x => x.target.gameObject.activeSelf );
		foreach( LeagueRankEntry entry in activeEntries )
		{
			entry.target.gameObject.SetActive( false );
		}

		LeagueRankEntry targetEntry = entries.Find ( x => x.leagueName == leagueName );
		if( targetEntry != null )
		{
			targetEntry.target.gameObject.SetActive( true );
			targetEntry.target.SetRankText( rankText );
		}
	}

	public void FadeOut()
	{
		UIWidget widget = fader.GetComponent<UIWidget> ();
		Go.to (widget, 0.3f, new GoTweenConfig ()
		       .floatProp ("alpha", 0f));
	}

	public void FadeIn()
	{
		UIWidget widget = fader.GetComponent<UIWidget> ();
		Go.to (widget, 0.3f, new GoTweenConfig ()
		       .floatProp ("alpha", 1f).setDelay (0.3f));
	}
}
