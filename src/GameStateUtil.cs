/*
 * Converts a game state to and from JSON and keeps a cache of games in one encrypted save file.
 * The file holds one object: each cached online game sits under its room key as a JSON string, and
 * pass-and-play games sit as JSON strings inside the localGames_keys_dict entry. Saving happens in
 * two steps through the shared static staging fields. SaveGameStateToDisk serializes and stages
 * the state, and FinalizeGameStateToDisk merges it into the file and clears the staging. Between
 * those steps a rollback copy can be taken. The other methods load the whole file, change it and
 * write it back, and GetLocalGameSaves builds entries in the shape SortGameList reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TinyJSON;
using System; 
using System.IO;

public static class GameStateUtil
{
	/// <summary>
	/// Built from persistentDataPath, so SetDataPath must run before any read or write of the save
	/// file; every file method here goes through this path.
	/// </summary>
	private static string LocalCacheFilename{get{return persistentDataPath+Path.DirectorySeparatorChar+"status2.dat";}}
	public static string persistentDataPath;
	public static int kMaxLocalGames = 5;

	public static void SetDataPath(string path)
	{
		persistentDataPath = path;
	}

	public static string g_gameEncryptionKey = "YOUR_GAME_ENCRYPTION_KEY";

	/// <summary>
	/// Serialized state waiting for FinalizeGameStateToDisk; an empty string means nothing is
	/// staged.
	/// </summary>
	static string g_gameStateToSave = string.Empty;
	/// <summary>
	/// Key the staged state is filed under: the online room key, or the local key for a
	/// pass-and-play game.
	/// </summary>
	static string g_gameStateKey = string.Empty;
	
	/// <summary>
	/// Copy of the three staging fields, taken by SaveRollbackGameState and restored by
	/// ApplyRollbackGameState.
	/// </summary>
	static string g_rollBackKey = string.Empty;
	static string g_rollBackState = string.Empty;
	static bool g_rollBackIsLocal = false;
	
	/// <summary>
	/// True when the staged state goes into localGames_keys_dict rather than the top level of the
	/// file.
	/// </summary>
	static bool g_savingLocalGame = false;

	/// <summary>
	/// Orders room metadata objects by their lastMove timestamp, oldest first.
	/// </summary>
	public class GameRoomComparer : IComparer 
	{
		public GameRoomComparer()
		{
		}
		
		public int Compare(object x, object y )
		{
			ProxyObject left = (ProxyObject)x;
			ProxyObject right = (ProxyObject)y;
			
			string leftDateStr = (string)left["lastMove"];
			DateTime leftLastMove = DateTime.Now;
			// When either lastMove string fails to parse, the pair compares as equal, so such
			// entries keep whatever place the sort leaves them. DateTime.TryParse reads both
			// strings with the current culture.
			if(DateTime.TryParse(leftDateStr, out leftLastMove))
			{		
				string rightDateStr = (string)right["lastMove"];
				DateTime rightLastMove = DateTime.Now;
				if(DateTime.TryParse(rightDateStr, out rightLastMove))
				{
					return leftLastMove.CompareTo(rightLastMove); 
				}
			}
			return 0;
		}
	}

	/// <summary>
	/// Builds one Hashtable per player in seat order, with flags stored as 1 or 0. The gcID written
	/// here is what SortGameList compares with the local player's ID to decide whose turn it is.
	/// </summary>
	public static ArrayList GetPlayerOrderFromGameState(GameState gs)
	{
		ArrayList playerOrderList = new ArrayList();
		int playerCount = gs.getPlayerCount();
		for(int i = 0; i < playerCount; i++)
		{
			Player pl = gs.getPlayer(i);
			Hashtable pd = new Hashtable();
			pd.Add("id", pl.owner);
			pd.Add("color", pl.color);
			pd.Add("team", pl.team);
			pd.Add("name", pl.name);
			pd.Add("race", pl.race);        
			pd.Add("actionPoints", pl.actionPoints);        
			pd.Add("isPlaceHolder", (pl.isPlaceHolder) ? 1 : 0);
			pd.Add("gcID", pl.gcID);
			pd.Add("isInvited", (pl.isInvited) ? 1 : 0);
			pd.Add("basePref", pl.basePref);
			playerOrderList.Add(pd);
		}
		return playerOrderList;
	}

	/// <summary>
	/// Produces {"gameState": {...}} as compact JSON. The first two bases are dereferenced without
	/// a null check, so the state must have them; the third and fourth are optional.
	/// includeTimeline adds the replay.
	/// </summary>
	public static string SerializeGameStateToJSON(GameState gs, bool includeTimeline)
	{
		Hashtable stateMap = new Hashtable();
		Hashtable gameMap = new Hashtable();

		//player order
		ArrayList playerOrderList = GetPlayerOrderFromGameState(gs); 

		gameMap.Add("settings", playerOrderList);

		// Only offline games carry localKey, the bare map file name and a save timestamp, which
		// GetLocalGameSaves later reads back as key, mapFilename and lastMove. For example, a map
		// path of maps/forest.json is stored as forest.json.
		if(!gs.isOnline())
		{
			gameMap.Add("localKey", gs.getLocalKey());
			
			string mapname = gs.getMapName();
			mapname = Path.GetFileName(mapname);
			gameMap.Add("mapFilename", mapname);
			
			
			DateTime now = DateTime.Now;
			string formatString = GameConstants.kTimestampFormat;
		    gameMap.Add("timestamp", now.ToString(formatString));
		}

		gameMap.Add("mapName", gs.getFriendlyMapName()); 
		gameMap.Add("mapTheme", gs.getTilesetName()); 

		Base b0 = gs.getBase(TileLogicalType.LT_BASE0);
		Base b1 = gs.getBase(TileLogicalType.LT_BASE1);
		Base b2 = gs.getBase(TileLogicalType.LT_BASE2);
		Base b3 = gs.getBase(TileLogicalType.LT_BASE3);
		gameMap.Add("hp_base0", b0.hitPoints);
		gameMap.Add("hp_base1", b1.hitPoints);
		if(b2 != null) {
			gameMap.Add("hp_base2", b2.hitPoints);
		}
		if(b3 != null) {
			gameMap.Add("hp_base3", b3.hitPoints);
		}


		int currentPlayer = gs.getCurrentPlayerIndex();	
		gameMap.Add("currentPlayer", currentPlayer);

		int currentTurn = gs.getTurnCount();	
		gameMap.Add("turnCount", currentTurn);	

		//cycle over pawns
		ArrayList unitList = new ArrayList();
		ArrayList captureTileList = new ArrayList();
		// Scans every cell up to the maximum map size, not just the current map, column by column.
		// Each occupied cell adds a unit entry, and each capture-type tile adds its type and
		// position.
		for(int i = 0; i < GameConstants.kMaxMapWidth; i++)
		{
			for(int j = 0; j < GameConstants.kMaxMapHeight; j++)
			{
				Pawn p = gs.getPawnAtPosition(i,j);
				if(p != null)
				{
					unitList.Add(GetUnitStatsHelper(p, i,j));
				}

				TileInstance tmi = gs.getTileAtPosition(i,j);
				if(tmi != null && GameDataFunctions.IsTileCaptureType(tmi))
				{
					Hashtable hu = new Hashtable();
					hu.Add("tileType",  tmi.logicalType);
					hu.Add("tileI", i);
					hu.Add("tileJ", j);
					captureTileList.Add(hu);
				}
			}
		}
		gameMap.Add("units", unitList);
		gameMap.Add("captureTileStates", captureTileList);


		List<TilePosition> usedspawns = gs.getUsedSpawns();
		ArrayList spawnList = new ArrayList();
		foreach (TilePosition u in usedspawns)
		{
			Hashtable t = new Hashtable();
			t.Add("ix", u.ix);
			t.Add("iy", u.iy);
			spawnList.Add(t);
		}
		gameMap.Add("usedSpawns", spawnList);

		// The pawn ID comes from a shared static counter rather than from the state, so the value
		// recorded is the counter as it stands at save time.
		int pawnID = GameDataFunctions.g_pawnID;
		gameMap.Add("currentPawnID", pawnID);
		gameMap.Add("outcome", gs.getOutcome());

		EndGameStats gameStats = gs.getEndGameStats();
		if(gameStats != null)
		{
			Hashtable endGameMap = SerializeEndGameStats(gameStats);
			gameMap.Add("gameOverData", endGameMap);
		}

		if(includeTimeline)
		{
			gameMap.Add("replay", gs.getTimeline().serializeToJSON());
		}


		stateMap.Add("gameState", gameMap); 

		return TinyJSON.JSON.Dump(stateMap, false);
	}

	/// <summary>
	/// Flattens one pawn into a Hashtable that includes its grid position. hasMoved, hasAttacked
	/// and hasTransformed are written as 1 or 0, while isAlt is written as a JSON boolean;
	/// originPawn is written under the key parent.
	/// </summary>
	public static Hashtable GetUnitStatsHelper(Pawn p, int i, int j)
	{
		int hp = p.health;
		int pIdentifier = p.identifier;
		TeamSide team = p.team;
		PawnClass role = p.role;
		TeamColor color = p.color;
		PlayerIdentifier owner = p.owner;
		TeamRace race = p.race;
		
		int _altHealth = p.altHealth;
		bool _isAlt = p.isAlt;
		
		bool _hasMoved = p.hasMoved;
		bool _hasAttacked = p.hasAttacked;
		
		int _originPawn = p.originPawn;
		bool _hasTransformed = p.hasTransformed;
		
		int _spawnedFromID = p.spawnedFromID;
		
		Hashtable pawnUnitStats = new Hashtable();
		pawnUnitStats.Add("health", hp);
		pawnUnitStats.Add("identifier", pIdentifier);
		pawnUnitStats.Add("team", team);
		pawnUnitStats.Add("color", color);
		pawnUnitStats.Add("race", race);
		pawnUnitStats.Add("owner", owner);
		pawnUnitStats.Add("class", role);
		pawnUnitStats.Add("positionI", i);
		pawnUnitStats.Add("positionJ", j);
		
		pawnUnitStats.Add("altHealth", _altHealth);
		pawnUnitStats.Add("isAlt", _isAlt);
		
		pawnUnitStats.Add("hasMoved", _hasMoved ? 1 : 0);
		pawnUnitStats.Add("hasAttacked", _hasAttacked ? 1 : 0);
		pawnUnitStats.Add("parent", _originPawn);
		pawnUnitStats.Add("hasTransformed", _hasTransformed ? 1 : 0);
		
		pawnUnitStats.Add("spawnedFrom", _spawnedFromID);
		return pawnUnitStats;
	}

	/// <summary>
	/// Writes the flags as 1 or 0 and each player through GetEndGamePlayerStats; ReadEndGameStats
	/// reverses this key for key.
	/// </summary>
	public static Hashtable SerializeEndGameStats(EndGameStats stats)
	{
		List<PlayerStats> winners = stats.getWinners();
		List<PlayerStats> losers = stats.getLosers();
		bool online = stats.isOnline();
		bool isLeagueMatch = stats.isLeagueMatch();

		Hashtable statsMap = new Hashtable();
		statsMap.Add("isOnline",online ? 1: 0);
		statsMap.Add("isLeagueMatch", isLeagueMatch ? 1: 0);
		ArrayList winnersMap = new ArrayList();
		foreach(PlayerStats pl in winners)
		{
			winnersMap.Add(GetEndGamePlayerStats(pl));
		}
		ArrayList losersMap = new ArrayList();
		foreach(PlayerStats pl in losers)
		{
			losersMap.Add(GetEndGamePlayerStats(pl));
		}
		statsMap.Add("winners", winnersMap);
		statsMap.Add("losers", losersMap);

		return statsMap;
	}

	/// <summary>
	/// A flag counts as true only when it is exactly 1. Both lists are fully read before the
	/// EndGameStats is filled, and players keep their order from the arrays.
	/// </summary>
	public static EndGameStats ReadEndGameStats(Variant stats)
	{
		bool isOnline = ((int)stats["isOnline"] == 1) ? true : false;
		bool isLeagueMatch = ((int)stats["isLeagueMatch"] == 1) ? true : false;
		ProxyArray winners = stats["winners"] as ProxyArray;
		ProxyArray losers = stats["losers"] as ProxyArray;

		List<PlayerStats> winnersList = new List<PlayerStats>();
		foreach(Variant w in winners)
		{
			PlayerStats ps = ReadEndGamePlayerStats(w);
			winnersList.Add(ps);
		}
		List<PlayerStats> losersList = new List<PlayerStats>();
		foreach(Variant w in losers)
		{
			PlayerStats ps = ReadEndGamePlayerStats(w);
			losersList.Add(ps);
		}

		EndGameStats endStats = new EndGameStats();
		endStats.setIsOnline(isOnline);
		endStats.setIsLeagueMatch(isLeagueMatch);

		foreach(PlayerStats p in winnersList)
		{
			endStats.addWinner(p);
		}
		foreach(PlayerStats p in losersList)
		{
			endStats.addLoser(p);
		}

		return endStats;
	}

	public static Hashtable GetEndGamePlayerStats(PlayerStats stats)
	{
		Hashtable map = new Hashtable();
		map.Add("color", stats.color);
		map.Add("team", stats.team);
		map.Add("owner", stats.owner);
		map.Add("race", stats.race);
		map.Add("name", stats.name);
		map.Add("gcID", stats.gcID);
		map.Add("baseHealth", stats.baseHealth);
		map.Add("wasDemoted", stats.wasDemoted ? 1 : 0);
		map.Add("wasPromoted", stats.wasPromoted ? 1 : 0);
		map.Add("oldLeague", stats.oldLeague);
		map.Add("newLeague", stats.newLeague);
		map.Add("oldLeagueRank", stats.oldLeagueRank);
		map.Add("newLeagueRank", stats.newLeagueRank);
		map.Add("rankDirection", stats.rankDirection);
		map.Add("leaguePointsDelta", stats.leaguePointsDelta);
		return map;
	}

	/// <summary>
	/// Casts each field back to its enum or primitive type. The keys must match the ones
	/// GetEndGamePlayerStats writes.
	/// </summary>
	public static PlayerStats ReadEndGamePlayerStats(Variant stats)
	{
		TeamColor color   = (TeamColor)(int)stats["color"];
		TeamSide team     = (TeamSide)(int)stats["team"];
		PlayerIdentifier owner = (PlayerIdentifier)(int)stats["owner"];
		TeamRace race          = (TeamRace)(int)stats["race"];
		string name 		   = (string)stats["name"];
		string gcID 		   = (string)stats["gcID"];

		int baseHealth = (int)stats["baseHealth"];
		bool wasDemoted = ((int)stats["wasDemoted"] == 1) ? true : false;
		bool wasPromoted = ((int)stats["wasPromoted"] == 1) ? true : false;
		string oldLeague = (string)stats["oldLeague"];
		string newLeague = (string)stats["newLeague"];
		int oldLeagueRank = (int)stats["oldLeagueRank"];
		int newLeagueRank = (int)stats["newLeagueRank"];
		int rankDirection = (int)stats["rankDirection"];
		int leaguePointsDelta = (int)stats["leaguePointsDelta"];

		PlayerStats ps = GameDataFunctions.CreatePlayerStat();
		ps.color = color;
		ps.team = team;
		ps.owner = owner;
		ps.race = race;
		ps.name = name;
		ps.gcID = gcID;
		ps.baseHealth = baseHealth;
		ps.wasDemoted = wasDemoted;
		ps.wasPromoted = wasPromoted;
		ps.oldLeague = oldLeague;
		ps.newLeague = newLeague;
		ps.oldLeagueRank = oldLeagueRank;
		ps.newLeagueRank = newLeagueRank;
		ps.rankDirection = rankDirection;
		ps.leaguePointsDelta = leaguePointsDelta;
		return ps;
	}


	//writing
	/// <summary>
	/// Stages the state for FinalizeGameStateToDisk under the save file's lock, so a write still
	/// running on the worker thread cannot wipe this newer staging when it finishes.
	/// </summary>
	public static void SaveGameStateToDisk(GameState gs)
	{
		lock(saveFileLocker)
		{
			StageGameState(gs);
		}
	}

	/// <summary>
	/// Expects saveFileLocker to be held. Serializes the state with its timeline and picks the key:
	/// the room key for online games, replaced by the local key for offline ones.
	/// </summary>
	private static void StageGameState(GameState gs)
	{
		string gsStr = SerializeGameStateToJSON(gs, true); //save timeline

		g_gameStateToSave = gsStr;
		g_gameStateKey = gs.getOnlineRoomKey();

		if(!gs.isOnline())
		{
			g_gameStateKey = gs.getLocalKey();
		}

		g_savingLocalGame = !gs.isOnline();
	}

	//This is for undo promotion
	public static void SaveRollbackGameState()
	{
		// Copies the current staging, so it only captures something after SaveGameStateToDisk has
		// run and before the finalize that wipes the staging.
		g_rollBackKey = g_gameStateKey;
		g_rollBackState = g_gameStateToSave;
		g_rollBackIsLocal = g_savingLocalGame;
	}

	/// <summary>
	/// Restores the copied staging and queues FinalizeGameStateToDisk on the task distributor, so
	/// the file is rewritten with the earlier state. An empty copy makes that finalize do nothing.
	/// </summary>
	public static void ApplyRollbackGameState()
	{
		g_gameStateKey = g_rollBackKey;
		g_gameStateToSave = g_rollBackState;
		g_savingLocalGame = g_rollBackIsLocal;
		UnityThreadHelper.TaskDistributor.Dispatch(FinalizeGameStateToDisk);
	}

	/// <summary>
	/// After this, ApplyRollbackGameState stages nothing, so its queued finalize only resets the
	/// key.
	/// </summary>
	public static void ClearRollBackState()
	{
		g_rollBackKey = string.Empty;
		g_rollBackState = string.Empty;
		g_rollBackIsLocal = false;
	}


	/// <summary>
	/// Returns null when the file does not exist; otherwise it decrypts and parses the whole file
	/// on every call.
	/// </summary>
	public static Variant GetLocalGameSavesFile()
	{
		string filename = LocalCacheFilename;
		if(!File.Exists(filename))
		{
			return null;
		}
		string gameSaveData = EncryptionUtil.DecryptFile(filename);
		return TinyJSON.JSON.Load(gameSaveData);
	}
	
	private static object saveFileLocker = new object();
	/// <summary>
	/// Pretty-prints the dictionary and replaces the whole file. Callers that already hold
	/// saveFileLocker can call this, because a C# lock can be re-entered by the same thread.
	/// </summary>
	public static void EncryptGameSaveFile(Variant dictionary)
	{
		// Serializes concurrent writers of the save file. Reads in GetLocalGameSavesFile are not
		// taken under this lock; FinalizeGameStateToDisk takes it around its read and write.
		lock(saveFileLocker)
		{
			string dataToSave = TinyJSON.JSON.Dump(dictionary, true);
			string filename = LocalCacheFilename;
			EncryptionUtil.EncryptToFile(dataToSave, filename);
		}
	}

	/// <summary>
	/// Writes the staged state into the save file, then clears the staging. Does nothing if nothing
	/// is staged. Runs under the save file's lock, so two writes dispatched one after the other do
	/// not read the file before either has written it.
	/// </summary>
	public static void FinalizeGameStateToDisk()
	{
		lock(saveFileLocker)
		{
			FinalizeStagedGameState();
		}
	}

	/// <summary>
	/// Expects saveFileLocker to be held. Loads the file, or starts from an empty object when there
	/// is none, and then files the staged string under its key.
	/// </summary>
	private static void FinalizeStagedGameState()
	{
		if(string.IsNullOrEmpty(g_gameStateToSave))
		{
			g_gameStateKey = string.Empty;
			g_savingLocalGame = false;
			return;
		}

		string gameStateStr = g_gameStateToSave;
		string gsKey = g_gameStateKey;

		ProxyObject localGameSaves = GetLocalGameSavesFile() as ProxyObject;
		if(localGameSaves == null)
		{
			localGameSaves = new ProxyObject();
		}
		
		Variant gameState = TinyJSON.JSON.Load(gameStateStr);
		gameState = gameState["gameState"];
		GameOutcome gameOutcome = (GameOutcome)(int)gameState["outcome"];


		// For an online game, the entry is written and then removed if the game has an outcome, so
		// a finished online game leaves the cache. For example, key abc with GO_None is stored as
		// abc -> JSON string, while the same key with any other outcome is dropped.
		if(!g_savingLocalGame)
		{
			localGameSaves[gsKey] = new ProxyString(gameStateStr);
			if(gameOutcome != GameOutcome.GO_None)
			{
				localGameSaves.Remove(gsKey);
			}
		}
		else
		{
			// For a local game, a finished game is taken out of localGames_keys_dict. An
			// unfinished one is added or replaced under its local key, and the dict is created if
			// it is missing.
			if(gameOutcome != GameOutcome.GO_None)
			{
				//remove it from the cache since it is over now
				g_gameStateKey = string.Empty;
				g_gameStateToSave = string.Empty;
				g_savingLocalGame = false;
				Variant localGames = localGameSaves["localGames_keys_dict"];
				if(localGames != null && localGames.ContainsKey(gsKey))
				{
					localGames.RemoveKey(gsKey);
					localGameSaves["localGames_keys_dict"] = localGames;
				}
			}
			else
			{
				ProxyObject localGames = localGameSaves["localGames_keys_dict"] as ProxyObject;
				if(localGames == null)
				{
					localGames = new ProxyObject();
				}			
				localGames[gsKey] = new ProxyString(gameStateStr);
				localGameSaves["localGames_keys_dict"] = localGames;
			}
		}

		// The file is rewritten even when nothing changed; the staging is then cleared, so a
		// second finalize does nothing.
		EncryptGameSaveFile(localGameSaves);
		
		//wipe cache
		g_gameStateKey = string.Empty;
		g_gameStateToSave = string.Empty;
		g_savingLocalGame = false;
	}




	//reading
	public static string ReadGameStateFromDisk(string roomID, bool isLocal)
	{
		// Returns the stored JSON string for the key, read from the local dict or from the top
		// level. Returns an empty string when there is no file.
		Variant localGameSaves = GetLocalGameSavesFile();
		if(localGameSaves == null)
		{
			return string.Empty;
		}

		string localGameStr;
		string rID = roomID;
		if(isLocal)
		{
			Variant localGames = localGameSaves["localGames_keys_dict"];
			localGameStr = (string)localGames[rID];
		}
		else
		{
			localGameStr = (string)localGameSaves[rID];
		}
		return localGameStr;
	}
	
	/// <summary>
	/// True only when the file exists, it has a local dict, and that dict has an entry under
	/// localKey.
	/// </summary>
	public static bool LocalGameHasBeenSaved(string localKey)
	{
		Variant localGameSaves = GetLocalGameSavesFile();
		if(localGameSaves == null)
		{
			return false;
		}

		string lKey = localKey;
		Variant localGames = localGameSaves["localGames_keys_dict"];
		if(localGames == null) 
		{
			return false;
		}
		Variant localGameDataString = localGames[lKey];
		if(localGameDataString == null)
		{
			return false;
		}
		return true;
	}
	
	
	/// <summary>
	/// Removes the game's local key from the local dict and rewrites the file. The staging is
	/// cleared too, so a finalize that is already queued cannot put the game back.
	/// </summary>
	public static void RemoveLocalGameFromDisk(GameState gs)
	{
		Variant localGameSaves = GetLocalGameSavesFile();
		if(localGameSaves == null)
		{
			return;
		}

		//find the room
		string lk = gs.getLocalKey();

		ProxyObject localGames = localGameSaves["localGames_keys_dict"] as ProxyObject;
		if(localGames == null)
		{
			return;
		}
		
		localGames.Remove(lk);
		EncryptGameSaveFile(localGameSaves);
		
		//clear out the cache
		g_gameStateKey = string.Empty;
		g_gameStateToSave = string.Empty;
		g_savingLocalGame = false;
	}
	
	/// <summary>
	/// Removes a top-level online entry and clears the staging for the same reason as
	/// RemoveLocalGameFromDisk.
	/// </summary>
	public static void RemoveOnlineGameFromDisk(string roomKey)
	{
		ProxyObject localGameSaves = GetLocalGameSavesFile() as ProxyObject;
		if(localGameSaves == null)
		{
			return;
		}

		localGameSaves.Remove(roomKey);
		EncryptGameSaveFile(localGameSaves);
		
		//clear out the cache
		g_gameStateKey = string.Empty;
		g_gameStateToSave = string.Empty;
		g_savingLocalGame = false;
	}
	
	/// <summary>
	/// Decides whether a cached online game can be used instead of the server's copy. A finished
	/// game never uses the cache, and its cache entry is deleted. Otherwise the result is true only
	/// when the cached turnCount equals the given one, and a stale entry is deleted. For example, a
	/// cache at turn 7 with the server at turn 8 removes the entry and returns false.
	/// </summary>
	public static bool ShouldReadGameStateFromDisk(string roomID, int turnCount, GameOutcome outcome)
	{
		if(outcome != GameOutcome.GO_None)
		{
			ProxyObject localGameSaves = GetLocalGameSavesFile() as ProxyObject;
			if(localGameSaves != null && localGameSaves.ContainsKey(roomID))
			{
				string finishedGameStr = (string)localGameSaves[roomID];
				
				if(!string.IsNullOrEmpty(finishedGameStr))
				{
					localGameSaves.Remove(roomID);
					EncryptGameSaveFile(localGameSaves);
				}
			}
			return false;
		}


		ProxyObject localGameSave = GetLocalGameSavesFile() as ProxyObject;
		if(localGameSave == null)
		{
			return false;
		}
		if(!localGameSave.ContainsKey(roomID))
		{
			return false;
		}
		
		string localGameStr = (string)localGameSave[roomID];
		if(string.IsNullOrEmpty(localGameStr))
		{
			return false;
		}
		
		Variant localGame = JSON.Load(localGameStr);
		Variant localGameStateMap = localGame["gameState"];
		int localTurn = (int)localGameStateMap["turnCount"];
		if(localTurn != turnCount)
		{
			localGameSave.Remove(roomID);
			EncryptGameSaveFile(localGameSave);
			return false;
		}
		return true;
	}
	
	
	/// <summary>
	/// Checks only the top level, so it answers for online room keys.
	/// </summary>
	public static bool OnlineGameHasBeenSaved(string roomID)
	{
		Variant localGameSave = GetLocalGameSavesFile();
		if(localGameSave == null)
		{
			return false;
		}
		string gameID = roomID;
		if(localGameSave.ContainsKey(gameID))
		{			
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Appends one metadata Hashtable per pass-and-play save to roomList, shaped like online room
	/// metadata. turnData is a JSON string holding playerList, currentPlayerIndex and outcome;
	/// lastMove is the save timestamp; isLocal is 1. Online entries in the file are not listed.
	/// </summary>
	public static void GetLocalGameSaves(ArrayList roomList) 
	{
		Variant localGameSaves = GetLocalGameSavesFile();

		if(localGameSaves == null)
		{
			//no room list and no local games, return the empty room list
			return;
		}
		

		//first get game saves
		ProxyObject localGames = localGameSaves["localGames_keys_dict"] as ProxyObject;
		if(localGames != null)
		{
			foreach(KeyValuePair<string, Variant> localGameKV in localGames)
			{
				string localKey = localGameKV.Key;
				string localGameValue = (string)localGames[localKey];
				Variant localGame = JSON.Load(localGameValue);
				
				Variant localGameState = localGame["gameState"];

				Hashtable metadata = new Hashtable();
				metadata.Add("key", localGameState["localKey"]);

				Hashtable turnMap = new Hashtable();
				turnMap.Add("playerList", localGameState["settings"]);
				turnMap.Add("mapName", localGameState["mapName"]);
				turnMap.Add("mapTheme", localGameState["mapTheme"]);
				turnMap.Add("currentPlayerIndex", localGameState["currentPlayer"]); 
				turnMap.Add("outcome", localGameState["outcome"]); 

				metadata.Add("turnData", JSON.Dump(turnMap, false));
				//clear/fill these in with neutral values
				metadata.Add("isLeagueGame", false);
				metadata.Add("isInvited", 0);
				metadata.Add("globalChatCount", 0);
				metadata.Add("chat0Count", 0);
				metadata.Add("chat1Count", 0);
				metadata.Add("lastMove", localGameState["timestamp"]);
				metadata.Add("isLocal", 1);
				metadata.Add("mapFilename", localGameState["mapFilename"]);

				roomList.Add(metadata);
			}
		}		
	}

	/// <summary>
	/// Counts the entries in localGames_keys_dict; returns zero when the file or the dict is
	/// absent.
	/// </summary>
	public static int CountLocalGameSaves()
	{
		Variant localGameSaves = GetLocalGameSavesFile();
		if(localGameSaves == null)
		{
			return 0;
		}

		ProxyObject localGames = localGameSaves["localGames_keys_dict"] as ProxyObject;
		if(localGames != null)
		{
			return localGames.Count;
		}
		return 0;
	}

	/// <summary>
	/// Splits rooms into three groups. The first holds unviewed finished games, games whose current
	/// player has localplayerGCID, and every local game. The second holds games waiting on another
	/// player, and the third holds finished games already viewed. Each group is sorted by lastMove,
	/// oldest first, then the groups are joined in that order. myTurnCount counts only the online
	/// entries of the first group. Example: online my-turn A, local B, unviewed finished online C
	/// and opponent's-turn D give A, B, C by date, then D, with myTurnCount 2.
	/// </summary>
	public static ArrayList SortGameList(ProxyArray rooms, string localplayerGCID, out int myTurnCount)
	{
		ArrayList sorted = new ArrayList();
		ArrayList theirSorted = new ArrayList();
		
		ArrayList viewedList = new ArrayList();



		int turnCount = 0;

		foreach(ProxyObject m in rooms)
		{
			Variant turnMap = JSON.Load((string)m["turnData"]);
			// A room whose turnData does not parse is logged and left out of every group.
			if(turnMap == null)
			{
				string room_friendlyName = (string)m["key"];
				Debug.LogError("error in turn metadata: " + room_friendlyName);
				continue;
			}
			GameOutcome outcome = (GameOutcome)(int)turnMap["outcome"];
			if(outcome != GameOutcome.GO_None)
			{
				//this is the same in both lists, its just to see them over when viewing the
				//games over list
				string key = (string)m["key"];

				if(Preferences.IsGameInViewedList(key))
				{
					viewedList.Add(m);
				}
				else
				{
					sorted.Add(m);

					bool isLocalGame = false;
					if(m.ContainsKey("isLocal"))
					{
						isLocalGame = ((int)m["isLocal"] == 1);
					}
					if(!isLocalGame)
					{
						turnCount++;
					}
				}
				continue;
			}

			int currentPlayerIndex = (int)turnMap["currentPlayerIndex"];


			ProxyArray players = turnMap["playerList"] as ProxyArray;
			bool isLocal = false;
			if(m.ContainsKey("isLocal"))
			{
				isLocal = ((int)m["isLocal"] == 1);
			}
			
			// currentPlayerIndex indexes playerList, whose entries carry the gcID written by
			// GetPlayerOrderFromGameState.
			Variant currentPlayerMap = (Variant)players[currentPlayerIndex];
			string gcIDStr = (string)currentPlayerMap["gcID"];
			
			if(localplayerGCID == gcIDStr || isLocal)
			{
				sorted.Add(m);

				bool localg = false;
				if(m.ContainsKey("isLocal"))
				{
					localg = ((int)m["isLocal"] == 1);
				}
				if(!localg)
				{
					turnCount++;
				}
			}
			else
			{
				theirSorted.Add(m);
			}
		}

		GameRoomComparer completeCompare = new GameRoomComparer();
		sorted.Sort(completeCompare);
		theirSorted.Sort(completeCompare);
		viewedList.Sort(completeCompare);


		ArrayList completeList = new ArrayList(sorted);
		completeList.AddRange(theirSorted);
		completeList.AddRange(viewedList);

		myTurnCount = turnCount;
		return completeList;
	}

	/// <summary>
	/// Drops the cached online games and anything staged to be saved. The pass-and-play games,
	/// whose only copy is in the save file, are kept.
	/// </summary>
	public static void ClearLocalGameCache()
	{
		lock(saveFileLocker)
		{
			ProxyObject localGameSaves = GetLocalGameSavesFile() as ProxyObject;
			if(localGameSaves != null)
			{
				ProxyObject kept = new ProxyObject();
				kept["localGames_keys_dict"] = localGameSaves["localGames_keys_dict"];
				EncryptGameSaveFile(kept);
			}
		}
		// The staging is cleared so that a finalize still queued finds nothing to write.
		g_gameStateKey = string.Empty;
		g_gameStateToSave = string.Empty;
		g_savingLocalGame = false;
	}

}
