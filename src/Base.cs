using UnityEngine;

//THIS CLASS SHOULD NO LONGER BE USED. BASES ARE NOW ENCODED AS PARSE OBJS
public class Base {
 
	/// <summary>
	/// This is not clamped here. GameConstants.kMaxBaseHealth holds the cap of 5.
	/// </summary>
	public int hitPoints;
	public TeamColor color;
	public TeamSide team;
	public PlayerIdentifier owner;
	public TeamRace race;
}
