/*
 * Shows a team icon on the attached UISprite, naming the sprite from the race and colour. Setting
 * either property rebuilds the name using the other's stored value.
 */
using UnityEngine;

public class GameOverRaceHandler : MonoBehaviour
{
		
		private TeamRace _currentRace = TeamRace.TR_SCALLYWAGS;
		private TeamColor _color = TeamColor.TC_BLUE;
		public TeamColor RaceColor {
				get { 
						return _color;
				}
				set { 
						_color = value;
						_SetRaceSprite (_currentRace);
				}
		}


		public TeamRace CurrentRace {
				get { 
						return _currentRace;
				}
				set { 
						_currentRace = value; 
						_SetRaceSprite (_currentRace);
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
	
		private void _SetRaceSprite (TeamRace r)
		{
				// Name pattern: "team-icons_", the race string, "_", then the colour's short
				// string.
				string sprName = "team-icons_" + GameDataFunctions.GetRaceToString (r) + "_" + GameDataFunctions.GetColorShortString (_color);
				UISprite sp = this.GetComponent<UISprite> ();
				sp.spriteName = sprName;
		}
	
	
}
