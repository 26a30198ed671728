using System.Collections.Generic;

/// <summary>
/// One player of a game being set up.
/// </summary>
public class PlayerEntryData
{
	public string name = string.Empty;
	public TeamColor color = TeamColor.TC_NULL;
	public TeamRace race = TeamRace.TR_NULL;
	// online seats: the player's id, an invited friend's or none for a seat left open
	public string gcID = string.Empty;
	public bool isInvited;
	public bool isPlaceHolder;
}

/// <summary>
/// What a setup screen has gathered for a new game: the game type ("1v1" or "2v2"), the players
/// by slot and, for matchmaking, the partner and the league.
/// </summary>
public class GameSetupData
{
	public string gameType = "1v1";
	public List<PlayerEntryData> Players = new List<PlayerEntryData>();
	public bool is2v2Random;
	public string PartnerID = string.Empty;
	public bool isLeagueGame;

	public int PlayerCount
	{
		get { return gameType == "2v2" ? 4 : 2; }
	}

	/// <summary>
	/// The players of the game type, slots 0 and 2 on one side and 1 and 3 on the other, in the
	/// turn order the slots give.
	/// </summary>
	public GameSettings ToGameSettings()
	{
		GameSettings settings = new GameSettings();
		for (int i = 0; i < PlayerCount; i++)
		{
			PlayerEntryData p = Players[i];
			settings.AddPlayer(p.name, i % 2 == 0 ? TeamSide.TS_TEAM0 : TeamSide.TS_TEAM1, p.color, p.race, p.isPlaceHolder);
			settings.setGCIDOfUnorderedPlayerAtIndex(i, p.gcID);
			settings.setInvitedUnorderedPlayerAtIndex(i, p.isInvited);
		}
		settings.arrangePlayers();
		return settings;
	}
}
