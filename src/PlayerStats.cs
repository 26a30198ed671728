/// <summary>
/// Plain data holder pairing a player's identity fields, as on Player, with base health and league
/// results: promotion and demotion flags, old and new league and rank, rank direction and points
/// delta.
/// </summary>
public class PlayerStats
{
	public TeamColor		color;
	public TeamSide		    team;
	public PlayerIdentifier owner;
	public TeamRace		    race;
	public string			name;
	public string			gcID;
	public int			    baseHealth;
    public bool             wasDemoted;
    public bool             wasPromoted;

    public string           oldLeague;
    public string           newLeague;
    public int              oldLeagueRank;
    public int              newLeagueRank;
    public int              rankDirection;
    public int              leaguePointsDelta;
}
