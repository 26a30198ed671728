using System;
using UnityEngine;
using TinyJSON;

/// <summary>
/// The game's client of its online server: each call is one SYVEVOWebRequest.
/// </summary>
public class OutwittersOnlineService : IService {
	private static OutwittersOnlineService _instance;
	private string _name;
	private bool _unlockOnSignIn;
	private static bool _isFetchingReplay;
	private static bool _isLoadingFromRemoteNotification;
	private ProxyObject _fetchedReplay;
	private string _chatRoomKey;
	private ProxyArray _chatData = new ProxyArray();

	public OutwittersOnlineService() {}

	public static OutwittersOnlineService instance {
		get {
			if(_instance == null) { _instance = new OutwittersOnlineService(); }
			return _instance;
		}
	}

	public void init() {
		GameCenterService.instance.OnSignInEvent += onSignIn;
	}

	/// <summary>
	/// The signed-in player takes the name they logged in with, so the server knows them by it.
	/// After a first run of a version, the purchases are restored once the player has signed in.
	/// </summary>
	void onSignIn(string playerName) {
		IsUsernameValid(playerName, (bool isUnique, string error) => {});
		if (_unlockOnSignIn) {
			_unlockOnSignIn = false;
			DLCService.instance.RestoreTransactions(null);
		}
	}

	public void onRemove() {
	}

	public void cleanUp() {
	}

	public void onResumeFromBackground() {
	}

	public string Name {
		get { return _name; }
		set { _name = value; }
	}

	public bool isSignedIn() {
		return GameCenterService.instance != null && GameCenterService.instance.isSignedIn();
	}

	/// <summary>
	/// Whether the server answers at all.
	/// </summary>
	public void canReachOutwittersOnline(Action<bool> callback) {
		SYVEVOWebRequest request = new SYVEVOWebRequest("/reach", "GET");
		request.Send((bool success, SYVEVOWebResponse response) => {
			callback(success);
		});
	}

	/// <summary>
	/// Asks the server whether a user name is free, and takes it for the local player if it is. The
	/// callback gets false and the message to show when it is taken or the server cannot be reached.
	/// </summary>
	public void IsUsernameValid(string name, Action<bool, string> callback) {
		SYVEVOWebRequest request = new SYVEVOWebRequest("/usernameValid", "GET");
		request.RequestData["name"] = name;
		request.RequestData["gcID"] = GameCenterService.GetLocalPlayerGCID();
		request.Send((bool success, SYVEVOWebResponse response) => {
			if (!success) {
				callback(false, response.Response);
				return;
			}
			Variant answer = response.Response.ToJSONValue();
			callback((bool)answer["isUnique"], (string)answer["error"]);
		});
	}

	/// <summary>
	/// A player's profile: {"playerName"} once the server knows the player.
	/// </summary>
	public void getProfile(string playerId, Action<bool, SYVEVOWebResponse> callback) {
		SYVEVOWebRequest request = new SYVEVOWebRequest("/profile", "GET");
		request.RequestData["playerID"] = playerId;
		request.Send(callback);
	}

	/// <summary>
	/// Asks for the purchases to be unlocked again at the next sign-in.
	/// </summary>
	public void setToUnlockOnSignIn(bool unlock) {
		_unlockOnSignIn = unlock;
	}

	/// <summary>
	/// The local player's rooms: {"rooms":[...]} with each room's key, lastMove and turnData.
	/// </summary>
	public void viewTurns(Action<bool, SYVEVOWebResponse> callback) {
		SYVEVOWebRequest request = new SYVEVOWebRequest("/viewTurns", "GET");
		request.RequestData["gcID"] = GameCenterService.GetLocalPlayerGCID();
		request.Send(callback);
	}

	public static bool IsFetchingReplay() {
		return _isFetchingReplay;
	}

	public static void SetIsFetchingReplayInProgress() {
		_isFetchingReplay = true;
	}

	/// <summary>
	/// Set when the app was opened from a turn notification.
	/// </summary>
	public static bool IsLoadingFromRemoteNotification() {
		return _isLoadingFromRemoteNotification;
	}

	public static void ClearRemoteNotification() {
		_isLoadingFromRemoteNotification = false;
	}

	/// <summary>
	/// A public replay by its game id: {"viewResponse":{"foundRoom":..., "reason":..., ...}}.
	/// </summary>
	public void fetchPublicReplay(string gameId, Action<bool, SYVEVOWebResponse> callback) {
		SYVEVOWebRequest request = new SYVEVOWebRequest("/viewGame", "GET");
		request.RequestData["id"] = gameId;
		request.Send(callback);
	}

	public void setFetchedPublicReplayData(ProxyObject viewResponse) {
		_fetchedReplay = viewResponse;
	}

	/// <summary>
	/// The public replay fetched from a link, with its roomKey, gameState and mapName; null when
	/// none is waiting.
	/// </summary>
	public ProxyObject getFetchedPublicReplay() {
		return _fetchedReplay;
	}

	public void clearFetchedReplay() {
		_isFetchingReplay = false;
		_fetchedReplay = null;
	}

	/// <summary>
	/// Joins a room's game and its chat channel; the reply holds roomKey, gameState, mapName and
	/// the globalChat, teamChat0 and teamChat1 message lists.
	/// </summary>
	public void joinGameInProgress(string roomKey, int chatChannel, Action<bool, SYVEVOWebResponse> callback) {
		SYVEVOWebRequest request = new SYVEVOWebRequest("/joinGame", "GET");
		request.RequestData["roomKey"] = roomKey;
		request.RequestData["chatChannel"] = chatChannel;
		request.RequestData["gcID"] = GameCenterService.GetLocalPlayerGCID();
		request.Send(callback);
	}

	/// <summary>
	/// The room's chat as the player may read it: the global messages, then their team's.
	/// </summary>
	public void setChatData(string roomKey, string globalChatJSON, string privateChatJSON) {
		_chatRoomKey = roomKey;
		_chatData = new ProxyArray();
		foreach (string json in new string[] { globalChatJSON, privateChatJSON }) {
			ProxyArray messages = json.ToJSONValue() as ProxyArray;
			if (messages != null) {
				foreach (Variant message in messages) {
					_chatData.Add(message);
				}
			}
		}
	}

	public ProxyArray getChatData() {
		return _chatData;
	}

	/// <summary>
	/// Messages in the open room beyond those the player has seen.
	/// </summary>
	public int getNewMessageCount() {
		if (string.IsNullOrEmpty(_chatRoomKey)) {
			return 0;
		}
		return Math.Max(0, _chatData.Count - Preferences.GetChatLogCount(_chatRoomKey));
	}

	public void clearMessageCount(string roomKey) {
		if (roomKey == _chatRoomKey) {
			Preferences.SetChatLogCount(roomKey, _chatData.Count);
		}
	}

	/// <summary>
	/// Posts a message to a room's channel.
	/// </summary>
	public void sendChatMessage(string roomKey, int channel, string messageJSON, Action<bool, SYVEVOWebResponse> callback) {
		// The chat screen has added the message to the open room's chat, so it counts as seen.
		if (roomKey == _chatRoomKey) {
			Preferences.SetChatLogCount(roomKey, _chatData.Count);
		}
		SYVEVOWebRequest request = new SYVEVOWebRequest("/sendChat", "POST");
		request.RequestData["roomKey"] = roomKey;
		request.RequestData["channel"] = channel;
		request.RequestData["gcID"] = GameCenterService.GetLocalPlayerGCID();
		request.RequestData["message"] = messageJSON;
		request.Send(callback);
	}

	/// <summary>
	/// Matchmaking: {"findResponse":{"foundRoom", and the "roomKey" of the waiting room the player
	/// was seated in, or the "reason" the player may not start another game}}.
	/// </summary>
	public void findGame(string gameType, string race, bool is2v2Random, string partnerID, bool isLeagueGame, Action<bool, SYVEVOWebResponse> callback) {
		SYVEVOWebRequest request = new SYVEVOWebRequest("/findGame", "GET");
		request.RequestData["gcID"] = GameCenterService.GetLocalPlayerGCID();
		request.RequestData["name"] = GameCenterService.GetLocalPlayerGCAlias();
		request.RequestData["gameType"] = gameType;
		request.RequestData["race"] = race;
		request.RequestData["is2v2Random"] = is2v2Random;
		request.RequestData["partnerID"] = partnerID;
		request.RequestData["isLeagueGame"] = isLeagueGame;
		request.Send(callback);
	}

	public void declineGameInvite(string roomKey, Action<bool, SYVEVOWebResponse> callback) {
		SYVEVOWebRequest request = new SYVEVOWebRequest("/declineInvite", "POST");
		request.RequestData["roomKey"] = roomKey;
		request.RequestData["gcID"] = GameCenterService.GetLocalPlayerGCID();
		request.Send(callback);
	}

	/// <summary>
	/// The player's league and rank for a game type: {"leagueName", "leagueRank"}.
	/// </summary>
	public void getLeagueRank(string gcID, string partnerGCID, string gameType, bool is2v2Random, Action<bool, SYVEVOWebResponse> callback) {
		SYVEVOWebRequest request = new SYVEVOWebRequest("/leagueRank", "GET");
		request.RequestData["gcID"] = gcID;
		request.RequestData["partnerGCID"] = partnerGCID;
		request.RequestData["gameType"] = gameType;
		request.RequestData["is2v2Random"] = is2v2Random;
		request.Send(callback);
	}

	/// <summary>
	/// A new room with its first state; the reply holds its "roomKey".
	/// </summary>
	public void createGame(string gameType, string mapFilename, bool isLeagueGame, bool is2v2Random, string state, Action<bool, SYVEVOWebResponse> callback) {
		SYVEVOWebRequest request = new SYVEVOWebRequest("/createGame", "POST");
		request.RequestData["gcID"] = GameCenterService.GetLocalPlayerGCID();
		request.RequestData["gameType"] = gameType;
		request.RequestData["mapName"] = mapFilename;
		request.RequestData["isLeagueGame"] = isLeagueGame;
		request.RequestData["is2v2Random"] = is2v2Random;
		request.RequestData["state"] = state;
		request.Send(callback);
	}

	/// <summary>
	/// Hands the turn on with the room's state; after the last turn the reply holds the
	/// "gameOverData" with the players' league changes.
	/// </summary>
	public void sendTurn(string roomKey, string state, Action<bool, SYVEVOWebResponse> callback) {
		SYVEVOWebRequest request = new SYVEVOWebRequest("/sendTurn", "POST");
		request.RequestData["roomKey"] = roomKey;
		request.RequestData["gcID"] = GameCenterService.GetLocalPlayerGCID();
		request.RequestData["state"] = state;
		request.Send(callback);
	}

	/// <summary>
	/// The standings of the player's league: divisionName, league, gameType, isRandom and the
	/// users with their points and players.
	/// </summary>
	public void getLeagueBoard(string gcID, string gameType, bool is2v2Random, Action<bool, SYVEVOWebResponse> callback) {
		SYVEVOWebRequest request = new SYVEVOWebRequest("/leagueBoard", "GET");
		request.RequestData["gcID"] = gcID;
		request.RequestData["gameType"] = gameType;
		request.RequestData["is2v2Random"] = is2v2Random;
		request.Send(callback);
	}

	/// <summary>
	/// Tells the server the player bought more game slots (false) or another item that comes with
	/// them (true).
	/// </summary>
	public void addGameSlots(bool fromOtherItem, Action<bool, SYVEVOWebResponse> callback) {
		SYVEVOWebRequest request = new SYVEVOWebRequest("/addGameSlots", "POST");
		request.RequestData["gcID"] = GameCenterService.GetLocalPlayerGCID();
		request.RequestData["fromOtherItem"] = fromOtherItem;
		request.Send(callback);
	}
}
