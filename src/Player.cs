/*
 * Mutable record of one player's team, race, color, owner slot, action points and invite state,
 * with a field-by-field equality check.
 */
using UnityEngine;

public class Player 
{
	/// <summary>
	/// Enum fields start at their NULL members until they are set.
	/// </summary>
	public int					actionPoints = 0;
	public TeamColor 			color = TeamColor.TC_NULL;
	public TeamSide 			team = TeamSide.TS_NULL;
	public PlayerIdentifier		owner = PlayerIdentifier.PI_NULL;
	public TeamRace				race = TeamRace.TR_NULL;
	public string 				name = string.Empty;
	public string 				gcID = string.Empty;
	public bool 				isPlaceHolder = false;
	public bool 				isInvited = false;
    public int                  basePref = 1;
    public Player()
	{

	}

	/// <summary>
	/// Compares every field except basePref, strings by value; passing null throws.
	/// </summary>
	public bool IsEqual(Player o)
	{
        if (actionPoints != o.actionPoints)
		{
			return false;
		}
		if (color != o.color)
		{
			return false;
		}
		if (team != o.team)
		{
			return false;
		}
		if (owner != o.owner)
		{
			return false;
		}
		if (race != o.race)
		{
			return false;
		}
		if (name != o.name)
		{
			return false;
		}
		if (isPlaceHolder != o.isPlaceHolder)
		{
			return false;
		}
		if (gcID != o.gcID)
		{
			return false;
		}
		if (isInvited != o.isInvited)
		{
			return false;
		}
		return true;
    }
}
