using UnityEngine;


//THIS CLASS SHOULD NO LONGER BE USED. INSTEAD USE getPawnAttributes
//Pawn.cs contains all data for a pawn
public class Pawn {


  public int identifier;
  /// <summary>
  /// Nothing here keeps health between zero and maxHealth, or the alt stats in step with the
  /// primary ones.
  /// </summary>
  public int health;
  public int maxHealth;
  public int speed;
  public int attackRange;
  public int attackStrength;

  public TeamColor color;
  public TeamSide team;
  public PlayerIdentifier owner;

  public TeamRace race;
  public PawnClass role;

  public bool hasMoved;
  public bool hasAttacked;
  public bool actionOnOwnTeam = false;

    public int altHealth;
    public int altMaxHealth;
    public int altSpeed;
    public int altAttackStrength;
    public int altAttackRange;

    public bool isAlt;

    public int originPawn; //Used for Revert

    public bool hasTransformed;

    public int spawnedFromID;
}
