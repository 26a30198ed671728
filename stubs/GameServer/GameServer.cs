// Stand-in for the game's server: an HttpListener on 127.0.0.1 that keeps players, names, rooms and
// league standings in memory and answers each request the client sends from what earlier requests stored.
// Requests are GET "?&k=v" or POST "&k=v" bodies; answers are JSON (the paths are the ones
// OutwittersOnlineService sends).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public partial class GameServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly object gate = new object();
	// player id -> the name they play under
	readonly Dictionary<string, string> players = new Dictionary<string, string>();
	// names registered at login -> the player id that took each ("" until its player signs in)
	readonly Dictionary<string, string> takenNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

	public string Url { get; private set; }

	/// <summary>Starts on a free port of this machine.</summary>
	public static GameServer Start()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		GameServer server = new GameServer();
		server.Url = "http://127.0.0.1:" + port;
		server.listener.Prefixes.Add(server.Url + "/");
		server.listener.Start();
		new Thread(server.Serve) { IsBackground = true, Name = "GameServer" }.Start();
		return server;
	}

	public void Dispose()
	{
		listener.Close();
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			try { Reply(context); }
			// the listener may close while a request is read or answered; that request is then dropped
			catch (Exception) { }
		}
	}

	void Reply(HttpListenerContext context)
	{
		string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
		string query = context.Request.Url.Query.TrimStart('?');
		Dictionary<string, string> args = Parse(query, true);
		foreach (KeyValuePair<string, string> kv in Parse(body, false)) args[kv.Key] = kv.Value;
		object answer;
		// a request the server cannot read is refused, as a real server would
		try { lock (gate) { answer = Answer(context.Request.Url.AbsolutePath, args); } }
		catch (Exception) { answer = null; }
		byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer));
		context.Response.StatusCode = answer == null ? 404 : 200;
		context.Response.ContentType = "application/json";
		// one write of a known length, so no chunk trailer waits on the network
		context.Response.ContentLength64 = bytes.Length;
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	/// <summary>"&amp;k=v&amp;k=v"; a GET's values are URL-escaped, a POST body's are sent as they are.</summary>
	static Dictionary<string, string> Parse(string data, bool escaped)
	{
		Dictionary<string, string> args = new Dictionary<string, string>();
		foreach (string pair in data.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			if (eq < 0) continue;
			string value = pair.Substring(eq + 1);
			args[pair.Substring(0, eq)] = escaped ? Uri.UnescapeDataString(value.Replace('+', ' ')) : value;
		}
		return args;
	}

	static string Arg(Dictionary<string, string> args, string key)
	{
		string value;
		return args.TryGetValue(key, out value) ? value : string.Empty;
	}

	object Answer(string path, Dictionary<string, string> args)
	{
		string gcID = Arg(args, "gcID");
		switch (path.Substring(path.LastIndexOf('/')))
		{
			case "/reach":
				return new Dictionary<string, object>();
			case "/usernameValid":
			{
				string name = Arg(args, "name"), owner;
				// a name taken before sign-in goes to the first player who signs in with it
				if (takenNames.TryGetValue(name, out owner) && (gcID == string.Empty || owner != string.Empty && owner != gcID))
					return new Dictionary<string, object> { { "isUnique", false }, { "error", "The name " + name + " is already taken." } };
				takenNames[name] = gcID;
				if (gcID != string.Empty) players[gcID] = name;
				return new Dictionary<string, object> { { "isUnique", true }, { "error", string.Empty } };
			}
			case "/profile":
			{
				Dictionary<string, object> profile = new Dictionary<string, object>();
				string name;
				if (players.TryGetValue(Arg(args, "playerID"), out name)) profile["playerName"] = name;
				return profile;
			}
			case "/addGameSlots":
				return new Dictionary<string, object>();
			case "/viewTurns":
				return new Dictionary<string, object> { { "rooms", RoomsOf(gcID) } };
			case "/leagueRank":
			case "/leagueBoard":
				return League(path.EndsWith("Board"), gcID, Arg(args, "gameType"), Arg(args, "is2v2Random") == "True");
		}
		return AnswerRoom(path.Substring(path.LastIndexOf('/')), gcID, args);
	}
}
