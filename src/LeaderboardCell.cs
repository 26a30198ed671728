/*
 * One leaderboard row. The setters write the rank, one or two names and the points in bold NGUI
 * markup, and highlightAsLocal recolours the row for the local player.
 */
using UnityEngine;

public class LeaderboardCell : MonoBehaviour {

	public UILabel rungLabel;
	public UILabel player1Label;
	public UILabel player2Label;
	public UILabel pointsLabel;
	public UISprite bg;
	public Color nameHighlightColor;
	public Color cellHighlightBGColor;
		
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setRung(int rung) {
		// Rank 3 shows as "3." in bold.
		rungLabel.text = string.Format("[b]{0}.[/b]", rung.ToString());
	}

	public void setPlayer1Name(string name) {
		player1Label.text = string.Format("[b]{0}[/b]", name);
	}

	/// <summary>
	/// A row without player2Label ignores this call.
	/// </summary>
	public void setPlayer2Name(string name) {
		if (player2Label != null) {
			player2Label.text = string.Format("[b]{0}[/b]", name);
		}
	}

	public void setPoints(int points) {
		pointsLabel.text = string.Format("[b]{0}[/b]", points.ToString());
	}

	public void highlightAsLocal() {
		rungLabel.color = Color.white;
		pointsLabel.color = Color.white;
		player1Label.color = nameHighlightColor;
		if (player2Label != null) {
			player2Label.color = nameHighlightColor;
		}
		bg.color = cellHighlightBGColor;
		// Turns off the BGCellColor on this row after its background colour has been set.
		this.GetComponent<BGCellColor>().enabled = false;
	}
}
