// The game server stand-in's rooms: each keeps its game state as the client sent it
// ({"gameState":{...}} as GameStateUtil writes it), its chat by channel, and is listed to its
// players in the form TurnListCacheService reads; a finished room is shown to anyone by its key. Matchmaking seats a player in the first open
// seat of a waiting room of the same kind; a turn stores the state and passes the room on.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

public partial class GameServer
{
	// the client's timestamp format with no zone: the client appends "-0000" (UTC)
	const string kTimestampFormat = "yyyy-MM-dd'T'HH:mm:ss.F";
	// TeamRace by the names the client sends
	static readonly string[] races = { "null", "feedback", "adorables", "scallywags", "veggienauts" };

	readonly List<Room> rooms = new List<Room>();

	class Room
	{
		public string key = Guid.NewGuid().ToString("N");
		public string gameType;
		public string mapFile;
		public bool isLeagueGame;
		public bool is2v2Random;
		public JsonObject state;
		public DateTime lastMove = DateTime.UtcNow;
		// by channel: global, team 0, team 1
		public readonly JsonArray[] chat = { new JsonArray(), new JsonArray(), new JsonArray() };

		public JsonObject Game { get { return (JsonObject)state["gameState"]; } }

		public JsonArray Players { get { return (JsonArray)Game["settings"]; } }

		/// <summary>The player's seat, or -1.</summary>
		public int Seat(string gcID)
		{
			for (int i = 0; i < Players.Count; i++)
				if ((int)Players[i]["isPlaceHolder"] == 0 && (string)Players[i]["gcID"] == gcID) return i;
			return -1;
		}

		public bool IsOver { get { return (int)Game["outcome"] != 0; } }

		/// <summary>The room as the turn list shows it; turnData is a JSON string.</summary>
		public Dictionary<string, object> View()
		{
			JsonObject turnData = new JsonObject
			{
				["currentPlayerIndex"] = Game["currentPlayer"].DeepClone(),
				["outcome"] = Game["outcome"].DeepClone(),
				["mapName"] = Game["mapName"].DeepClone(),
				["mapTheme"] = Game["mapTheme"].DeepClone(),
				["playerList"] = Players.DeepClone(),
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
		foreach (Room room in rooms) if (room.Seat(gcID) >= 0) list.Add(room.View());
		return list;
	}

	/// <summary>The names the players of a state play under become their profiles.</summary>
	void Learn(Room room)
	{
		foreach (JsonNode p in room.Players)
			if ((int)p["isPlaceHolder"] == 0 && !string.IsNullOrEmpty((string)p["gcID"])) players[(string)p["gcID"]] = (string)p["name"];
	}

	object AnswerRoom(string path, string gcID, Dictionary<string, string> args)
	{
		Room room = rooms.Find(r => r.key == Arg(args, "roomKey"));
		switch (path)
		{
			case "/createGame":
				room = new Room
				{
					gameType = Arg(args, "gameType"), mapFile = Arg(args, "mapName"), isLeagueGame = Arg(args, "isLeagueGame") == "True",
					is2v2Random = Arg(args, "is2v2Random") == "True", state = (JsonObject)JsonNode.Parse(Arg(args, "state")),
				};
				rooms.Add(room);
				Learn(room);
				return new Dictionary<string, object> { { "roomKey", room.key } };
			case "/findGame":
			{
				bool league = Arg(args, "isLeagueGame") == "True", random = Arg(args, "is2v2Random") == "True";
				room = rooms.Find(r => r.gameType == Arg(args, "gameType") && r.isLeagueGame == league && r.is2v2Random == random
					&& !r.IsOver && r.Seat(gcID) < 0 && OpenSeat(r) != null);
				if (room == null) return Found(false, null);
				JsonNode seat = OpenSeat(room);
				seat["gcID"] = gcID;
				seat["name"] = Arg(args, "name");
				seat["race"] = Array.IndexOf(races, Arg(args, "race"));
				seat["isPlaceHolder"] = 0;
				Learn(room);
				return Found(true, room.key);
			}
			case "/viewGame":
			{
				room = rooms.Find(r => r.key == Arg(args, "id"));
				Dictionary<string, object> view = new Dictionary<string, object> { { "foundRoom", room != null && room.IsOver } };
				if (room == null || !room.IsOver) view["reason"] = room == null ? "This game no longer exists." : "This game is still being played.";
				else { view["roomKey"] = room.key; view["gameState"] = room.state.ToJsonString(); view["mapName"] = room.mapFile; }
				return new Dictionary<string, object> { { "viewResponse", view } };
			}
			case "/joinGame":
			{
				if (room == null)
					return new Dictionary<string, object> { { "joinResponse", new Dictionary<string, object> { { "foundRoom", false }, { "reason", "This game no longer exists." } } } };
				int team = room.Seat(gcID) < 0 ? -1 : room.Seat(gcID) % 2;
				return new Dictionary<string, object> { { "joinResponse", new Dictionary<string, object>
				{
					{ "foundRoom", true }, { "roomKey", room.key }, { "mapName", room.mapFile }, { "gameState", room.state.ToJsonString() },
					{ "globalChat", room.chat[0] }, { "teamChat0", team == 0 ? room.chat[1] : new JsonArray() }, { "teamChat1", team == 1 ? room.chat[2] : new JsonArray() },
				} } };
			}
		}
		if (room == null || room.Seat(gcID) < 0) return null;
		switch (path)
		{
			case "/declineInvite":
				rooms.Remove(room);
				return new Dictionary<string, object>();
			case "/sendChat":
				room.chat[int.Parse(Arg(args, "channel"))].Add(JsonNode.Parse(Arg(args, "message")));
				return new Dictionary<string, object>();
			case "/sendTurn":
			{
				bool wasOver = room.IsOver;
				room.state = (JsonObject)JsonNode.Parse(Arg(args, "state"));
				room.Players[room.Seat(gcID)]["isInvited"] = 0;
				room.lastMove = DateTime.UtcNow;
				Learn(room);
				Dictionary<string, object> answer = new Dictionary<string, object>();
				if (room.IsOver && !wasOver)
				{
					room.Game["gameOverData"] = GameOver(room);
					answer["gameOverData"] = room.Game["gameOverData"].DeepClone();
				}
				return answer;
			}
		}
		return null;
	}

	static JsonNode OpenSeat(Room room)
	{
		foreach (JsonNode p in room.Players) if ((int)p["isPlaceHolder"] == 1) return p;
		return null;
	}

	static Dictionary<string, object> Found(bool found, string roomKey)
	{
		Dictionary<string, object> answer = new Dictionary<string, object> { { "foundRoom", found } };
		if (found) answer["roomKey"] = roomKey;
		return new Dictionary<string, object> { { "findResponse", answer } };
	}
}
