// The game server stand-in's rooms: each keeps its game state as the client sent it
// ({"gameState":{...}} as GameStateUtil writes it) and is listed to its players in the form
// TurnListCacheService reads.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

public partial class GameServer
{
	// the client's timestamp format with no zone: the client appends "-0000" (UTC)
	const string kTimestampFormat = "yyyy-MM-dd'T'HH:mm:ss.F";

	readonly List<Room> rooms = new List<Room>();

	class Room
	{
		public string key = Guid.NewGuid().ToString("N");
		public string gameType;
		public bool isLeagueGame;
		public string state;
		public DateTime lastMove = DateTime.UtcNow;
		// by channel: global, team 0, team 1
		public readonly List<JsonObject>[] chat = { new List<JsonObject>(), new List<JsonObject>(), new List<JsonObject>() };

		public JsonObject Game { get { return (JsonObject)JsonNode.Parse(state)["gameState"]; } }

		public JsonArray Players { get { return (JsonArray)Game["settings"]; } }

		public bool Seats(string gcID)
		{
			foreach (JsonNode p in Players) if ((string)p["gcID"] == gcID) return true;
			return false;
		}

		/// <summary>The room as the turn list shows it; turnData is a JSON string.</summary>
		public Dictionary<string, object> View()
		{
			JsonObject game = Game;
			JsonObject turnData = new JsonObject
			{
				["currentPlayerIndex"] = game["currentPlayer"]?.DeepClone(),
				["outcome"] = game["outcome"]?.DeepClone(),
				["mapName"] = game["mapName"]?.DeepClone(),
				["mapTheme"] = game["mapTheme"]?.DeepClone(),
				["playerList"] = game["settings"]?.DeepClone(),
			};
			return new Dictionary<string, object>
			{
				{ "key", key }, { "gameType", gameType }, { "isLeagueGame", isLeagueGame ? 1 : 0 },
				{ "lastMove", lastMove.ToString(kTimestampFormat) }, { "turnData", turnData.ToJsonString() },
				{ "globalChatCount", chat[0].Count }, { "chat0Count", chat[1].Count }, { "chat1Count", chat[2].Count },
			};
		}
	}

	List<Dictionary<string, object>> RoomsOf(string gcID)
	{
		List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
		foreach (Room room in rooms) if (room.Seats(gcID)) list.Add(room.View());
		return list;
	}
}
