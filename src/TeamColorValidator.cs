using UnityEngine;

/// <summary>
/// On a setup screen: a colour is free unless a player slot shown there holds it.
/// </summary>
public class TeamColorValidator : MonoBehaviour
{
	public bool ValidateColor(TeamColor color)
	{
		foreach (CyclePlayerColorButton slot in GetComponentsInChildren<CyclePlayerColorButton>())
		{
			if (slot.RaceColor == color)
			{
				return false;
			}
		}
		return true;
	}
}
