using UnityEngine;

/// <summary>
/// The screen that announces the league a player has been promoted to.
/// </summary>
public class PromotionController : MonoBehaviour
{
	public UILabel leagueLabel;

	public string League
	{
		set
		{
			if (leagueLabel != null)
			{
				leagueLabel.text = value;
			}
		}
	}
}
