/*
 * Holds a finished match's result: winner and loser PlayerStats lists plus online and league
 * flags. Players are added one at a time, and the list getters return copies. Lookups by gcID
 * search winners before losers and return null for any game not marked online.
 */
using System.Collections.Generic;
using UnityEngine;
using TinyJSON;

public class EndGameStats
{
	private List<PlayerStats> _winners;
	private List<PlayerStats> _losers;
	private bool _isLeagueMatch;
	private bool _isOnline;
	
	public EndGameStats()
	{
		_isOnline = false;
		_isLeagueMatch = false;
		_winners = new List<PlayerStats>();
		_losers = new List<PlayerStats>();
	}
	
	public bool isLeagueMatch()
	{
		return _isLeagueMatch;
	}
	
	public void setIsLeagueMatch( bool leagueMatch )
	{
		_isLeagueMatch = leagueMatch;
	}
	
	public bool isOnline()
	{
		return _isOnline;
	}
	
	public void setIsOnline( bool isOnline )
	{
		_isOnline = isOnline;
	}
	
	public List<PlayerStats> getWinners()
	{ 
		return new List<PlayerStats>( _winners );
	}
	
	public List<PlayerStats> getLosers()
	{
		return new List<PlayerStats>( _losers );
	}
	
	public void addWinner( PlayerStats player ) 
	{
		_winners.Add( player );
	}
	
	public void addLoser( PlayerStats player )
	{
		_losers.Add( player );
	}
	
	public PlayerStats getLocalPlayer() 
	{
		if ( !_isOnline ) {
			return null;
		}
		
		for ( int i = 0; i < _winners.Count; ++i ) {
			PlayerStats temp = _winners[i];
			// Asks GameCenterService for the local ID on every comparison; the result is null when
			// the local player is in neither list.
			if ( temp.gcID == GameCenterService.GetLocalPlayerGCID() ) {
				return temp;
			}
		}
		
		for ( int j = 0; j < _losers.Count; ++j ) {
			PlayerStats temp = _losers[j];
			if ( temp.gcID == GameCenterService.GetLocalPlayerGCID() ) {
				return temp;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Same search as getLocalPlayer but with a given ID; if an ID appears twice, the first match
	/// wins.
	/// </summary>
	public PlayerStats getPlayer( string gcID ) 
	{
		if ( !_isOnline ) {
			return null;
		}
		
		for ( int i = 0; i < _winners.Count; ++i ) {
			PlayerStats temp = _winners[i];
			if ( temp.gcID == gcID ) {
				return temp;
			}
		}
		
		for ( int j = 0; j < _losers.Count; ++j ) {
			PlayerStats temp = _losers[j];
			if ( temp.gcID == gcID ) {
				return temp;
			}
		}
		
		return null;
	}
}
