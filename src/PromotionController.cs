using UnityEngine;

/// <summary>
/// The screen that announces the league a player has been promoted to.
/// </summary>
public class PromotionController : MonoBehaviour
{
	public UILabel leagueLabel;

	private string _league;

	public string League
	{
		set
		{
			_league = value;
			if (leagueLabel != null)
			{
				leagueLabel.text = value;
			}
		}
	}
}
