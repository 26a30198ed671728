/*
 * Displays one player row on the game-over screen. Each property setter stores its value and
 * immediately pushes it to a label, the race icon or the rank item. The Make methods adjust the
 * row for the local player, offline games or unranked games.
 */
using UnityEngine;

public class GameOverSlot : MonoBehaviour {

	public GameOverRaceHandler raceIcon;
	public UILabel nameLabel;
	public UILabel baseLabel;
	public UILabel ptsLabel;
	public GameObject friendButton;
	public GameOverRankItem rankItem;
	public UISprite bgPanel;
	private string _playerName;
	private string _plrID;
	private TeamRace _race;
	private int _leaguePoints;
	private int _rankDir;
	private string _league;
	private int _newRank;
	private TeamColor _color;
	private int _baseHealth;

	public string PlayerName {
		get { 
			return _playerName;
		}
		set { 
			_playerName = value; 
			nameLabel.text = _playerName;
		}
	}

	public string PlayerID {
		get { 
			return _plrID;
		}
		set { 
			_plrID = value;
		}
	}

	public TeamRace Race {
		get { 
			return _race;
		}
		set { 
			_race = value; 
			raceIcon.CurrentRace = _race;
		}
	}

	public int LeaguePoints {
		get { 
			return _leaguePoints;
		}
		set { 
			_leaguePoints = value; 
			// Zero counts as a gain: 0 shows "+0" in green, while -5 shows "-5" in red.
			if (_leaguePoints >= 0)
			{
				ptsLabel.text = "+" + _leaguePoints;
				ptsLabel.color = new Color(0.0f, 1.0f, 0.0f, 1.0f);
			}
			else
			{
				ptsLabel.text = _leaguePoints.ToString();
				ptsLabel.color = new Color(1.0f, 0.0f, 0.0f, 1.0f);
			}
		}
	}

	public int RankDir {
		get { 
			return _rankDir;
		}
		set { 
			_rankDir = value; 
			// Only the sign matters: 3 maps to up, -1 to down and 0 to flat.
			if (_rankDir < 0)
			{
				rankItem.RankDirection = RankDirection.down;
			}
			else if (_rankDir > 0)
			{
				rankItem.RankDirection = RankDirection.up;
			}
			else
			{
				rankItem.RankDirection = RankDirection.flat;
			}
		}
	}

	public string League {
		get { 
			return _league;
		}
		set { 
			_league = value; 
			rankItem.League = _league;
		}
	}

	public int NewRank {
		get { 
			return _newRank;
		}
		set { 
			_newRank = value; 
			rankItem.Rank = _newRank;
		}
	}

	public TeamColor PlayerColor {
		get { 
			return _color;
		}
		set { 
			_color = value; 
			raceIcon.RaceColor = _color;
		}
	}

	public int BaseHealth {
		get { 
			return _baseHealth;
		}
		set { 
			_baseHealth = value; 
			baseLabel.text = _baseHealth.ToString();
		}
	}

	// Use this for initialization
	void Start () {
		// Hides the friend button when GameCenterService reports this row's player as already a
		// friend. This uses _plrID as set at the time Start runs.
		GameCenterService gc = GameCenterService.instance;
		if (gc != null) {
			if(gc.IsFriend(_plrID)){
				friendButton.gameObject.SetActive(false);
			}
		} 
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void MakeLocal()
	{
		bgPanel.color = new Color(13.0f/256.0f, 32.0f/256.0f, 56.0f/256.0f, 1.0f);
		friendButton.gameObject.SetActive(false);
	}

	public void MakeOffline()
	{
		
		friendButton.gameObject.SetActive (false);
	}

	public void MakeUnranked()
	{
		rankItem.gameObject.SetActive (false);
		ptsLabel.gameObject.SetActive (false);
	}

	public void onViewPlayerProfile()
	{
		// Profiles open only for online games.
		if (GameStateService.GetCurrentNonReplayGameState().isOnline()) {
			ProfileViewController.setGlobalProfileContext(this.PlayerName, this.PlayerID, false);
			ScreenManager.instance.AddScreen("UI_ProfileScreen");
		}
	}

	/// <summary>
	/// Adds the player to the local friends list, then hides the button so the same player is not
	/// added twice.
	/// </summary>
	public void onAddFriendClick()
	{
		Debug.Log ("added player");
		LocalFriendsList.instance.AddFriend (PlayerID, PlayerName);

		friendButton.gameObject.SetActive (false);
	}
}
