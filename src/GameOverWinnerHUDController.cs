/*
 * On Start, fills the winner banner from the current non-replay end-game stats. It shows the
 * winner's race icon, a name line, a colour-mount sprite and the turn count. The race and colour
 * come from the first winner only.
 */
using UnityEngine;
using System.Collections.Generic;
public class GameOverWinnerHUDController : MonoBehaviour
{
		public UILabel winnerlabel;
		public UISprite winnerColorSprite;
		public UILabel turnlabel;
		public List<TeamRaceTag> raceIcons;
		// Use this for initialization
		void Start ()
		{
				preprocess ();
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		private void preprocess ()
		{
				TeamRace race = getWinnerRace ();
				TeamRaceTag tag = raceIcons.Find (x => x.race == race); 
				// When no icon tag matches the race, the first icon in the list is shown instead.
				if (tag != null) {
						tag.gameObject.SetActive (true);
				} else {
						raceIcons [0].gameObject.SetActive (true);
				}


				winnerlabel.text = getWinnerName ();

				string teamColor = getWinnerColor ();
				// The sprite name is "PlayerMount_" followed by the first winner's colour short
				// string.
				winnerColorSprite.spriteName = "PlayerMount_" + teamColor;
				turnlabel.text = "[i]Turns Taken: " + getTurnCount () + "[/i]";
		}

		private string getWinnerName ()
		{
				GameState gs = GameStateService.GetCurrentNonReplayGameState ();
				// With no game state it returns a fixed name. Otherwise it expects at least one
				// winner in the stats.
				if (gs == null)
						return "Player 1";
				EndGameStats stats = gs.getEndGameStats ();
				string result = "Null";
				List<PlayerStats> winners = stats.getWinners ();
				result = winners [0].name;
				// Exactly two winners are joined as "A & B Win!", and one winner gives "A Wins!".
				// Three or more winners would name only the first.
				if (winners.Count == 2) {
						Debug.Log ("we have 2 winners? " + winners [0].team + " " + winners [1].team);
						result = result + " & " + winners [1].name + " Win!";
				} else {
						result += " Wins!";
				}
		
				return result;
		}

		private string getWinnerColor ()
		{
				GameState gameState = GameStateService.GetCurrentNonReplayGameState ();
				EndGameStats stats = gameState.getEndGameStats ();
				string result = "r";
				List<PlayerStats> winners = stats.getWinners ();
				result = GameDataFunctions.GetColorShortString (winners [0].color);

				return result;
		}

		private TeamRace getWinnerRace ()
		{
				GameState gs = GameStateService.GetCurrentNonReplayGameState ();
				// Returns a fixed race when there is no game state, matching getWinnerName's
				// fallback.
				if (gs == null)
						return TeamRace.TR_SCALLYWAGS;
				EndGameStats stats = gs.getEndGameStats ();
				List<PlayerStats> winners = stats.getWinners ();
				return winners [0].race;
		}

		private int getTurnCount ()
		{
				return GameStateService.GetCurrentNonReplayGameState ().getTurnCount ();
		}
}
