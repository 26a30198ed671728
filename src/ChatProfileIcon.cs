/*
 * Displays a chat participant's race, color and name. Each property setter stores the value and
 * pushes it to raceIcon or nameLabel, so assigning a property updates the display.
 */
using UnityEngine;

public class ChatProfileIcon : MonoBehaviour {

	private TeamRace _race;
	private TeamColor _color;
	private string _name;
	public ChatRaceHandler raceIcon;
	public UILabel nameLabel;

	public TeamRace Race
	{
		get
		{
			return _race;
		}
		set
		{
			_race = value;
			raceIcon.CurrentRace = _race;
		}
	}
	public TeamColor Raceolor
	{
		get
		{
			return _color;
		}
		set
		{
			_color = value;
			raceIcon.RaceColor = _color;
		}
	}

	public string PlayerName
	{
		get
		{
			return _name;
		}
		set
		{
			_name = value;
			nameLabel.text = _name;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
