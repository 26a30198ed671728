// The game server stand-in's leagues: each player has a standing for each kind of league game
// (1v1, 2v2, 2v2 with a random partner), made from the league games they finished. A win gives
// points and a loss takes them; 100 points move a player up a league, and falling below none moves
// them down. A player's rank is their place among the players of their league.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

public partial class GameServer
{
	const int kPointsPerGame = 25, kPointsPerLeague = 100;
	static readonly string[] leagues = { "Fluffy", "Clever", "Gifted", "Master", "Super Titan" };

	class Standing
	{
		public int league;
		public int points;
		// in 2v2, the partner of the last game
		public string partner;
	}

	// by kind of game, then by player
	readonly Dictionary<string, Dictionary<string, Standing>> standings = new Dictionary<string, Dictionary<string, Standing>>();

	static string Kind(string gameType, bool is2v2Random)
	{
		return gameType == "2v2" && is2v2Random ? "2v2 Random" : gameType;
	}

	Standing StandingOf(string kind, string gcID)
	{
		if (!standings.ContainsKey(kind)) standings[kind] = new Dictionary<string, Standing>();
		if (!standings[kind].ContainsKey(gcID)) standings[kind][gcID] = new Standing();
		return standings[kind][gcID];
	}

	int RankOf(string kind, string gcID)
	{
		Standing mine = StandingOf(kind, gcID);
		int rank = 1;
		foreach (Standing other in standings[kind].Values)
			if (other.league == mine.league && other.points > mine.points) rank++;
		return rank;
	}

	/// <summary>leagueRank's {leagueName, leagueRank}, or leagueBoard's players of the player's league, best first.</summary>
	object League(bool board, string gcID, string gameType, bool is2v2Random)
	{
		string kind = Kind(gameType, is2v2Random);
		Standing mine = StandingOf(kind, gcID);
		if (!board)
			return new Dictionary<string, object> { { "leagueName", leagues[mine.league] }, { "leagueRank", RankOf(kind, gcID).ToString() } };
		List<KeyValuePair<string, Standing>> rows = new List<KeyValuePair<string, Standing>>();
		foreach (KeyValuePair<string, Standing> row in standings[kind]) if (row.Value.league == mine.league) rows.Add(row);
		rows.Sort((a, b) => b.Value.points.CompareTo(a.Value.points));
		List<object> users = new List<object>();
		foreach (KeyValuePair<string, Standing> row in rows)
		{
			List<object> team = new List<object>();
			foreach (string id in gameType == "2v2" ? new[] { row.Key, row.Value.partner } : new[] { row.Key })
			{
				string name;
				players.TryGetValue(id ?? string.Empty, out name);
				team.Add(new Dictionary<string, object> { { "name", name ?? string.Empty }, { "gcID", id ?? string.Empty } });
			}
			users.Add(new Dictionary<string, object> { { "points", row.Value.points }, { "players", team } });
		}
		return new Dictionary<string, object> { { "divisionName", leagues[mine.league] }, { "league", leagues[mine.league] },
			{ "gameType", gameType }, { "isRandom", is2v2Random }, { "users", users } };
	}

	/// <summary>
	/// The finished game's gameOverData as the client sent it, online, with each player's league
	/// changes when it was a league game.
	/// </summary>
	JsonObject GameOver(Room room)
	{
		JsonObject data = (JsonObject)room.Game["gameOverData"].DeepClone();
		data["isOnline"] = 1;
		data["isLeagueMatch"] = room.isLeagueGame ? 1 : 0;
		if (!room.isLeagueGame) return data;
		string kind = Kind(room.gameType, room.is2v2Random);
		List<JsonNode> all = new List<JsonNode>();
		foreach (string side in new[] { "winners", "losers" })
			foreach (JsonNode p in (JsonArray)data[side]) { p["won"] = side == "winners"; all.Add(p); }
		foreach (JsonNode p in all)
		{
			string id = (string)p["gcID"];
			p["oldLeague"] = leagues[StandingOf(kind, id).league];
			p["oldLeagueRank"] = RankOf(kind, id);
		}
		foreach (JsonNode p in all)
		{
			Standing s = StandingOf(kind, (string)p["gcID"]);
			int delta = (bool)p["won"] ? kPointsPerGame : -kPointsPerGame;
			int league = s.league;
			s.points += delta;
			if (s.points >= kPointsPerLeague && s.league < leagues.Length - 1) { s.league++; s.points -= kPointsPerLeague; }
			else if (s.points < 0 && s.league > 0) { s.league--; s.points += kPointsPerLeague; }
			else s.points = Math.Max(0, s.points);
			foreach (JsonNode q in all)
				if (q != p && (int)q["team"] == (int)p["team"]) s.partner = (string)q["gcID"];
			p["leaguePointsDelta"] = delta;
			p["wasPromoted"] = s.league > league ? 1 : 0;
			p["wasDemoted"] = s.league < league ? 1 : 0;
		}
		foreach (JsonNode p in all)
		{
			string id = (string)p["gcID"];
			p["newLeague"] = leagues[StandingOf(kind, id).league];
			p["newLeagueRank"] = RankOf(kind, id);
			p["rankDirection"] = Math.Sign((int)p["oldLeagueRank"] - (int)p["newLeagueRank"]);
			((JsonObject)p).Remove("won");
		}
		return data;
	}
}
