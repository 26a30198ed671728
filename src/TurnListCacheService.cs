/*
 * Caches the list of game rooms shown to the player as a TinyJSON array, with a timer that limits
 * how long the cache stays valid. fetchList either hands out a copy of the cache or asks the
 * server through viewTurns. buildTurnList then parses the reply, merges local saves, drops some
 * pending invitations, sorts the list and sets the app badge. It also stamps each room with
 * gameStatus, gameType and newChatCount, and marks each player with an isLocal flag. updateRoom
 * patches one cached room after a move and sorts the list again. update and onResumeFromBackground
 * drop the list, the timer and the outdated flag together, which makes the next fetchList go to
 * the server.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using TinyJSON;

public class TurnListCacheService : IService, IUpdateableService {
    /// <summary>
    /// Created lazily by instance; IsInitialized checks for it without creating it.
    /// </summary>
    private static TurnListCacheService _instance;
    /// <summary>
    /// Lifetime given to each new expiry Timer after a successful server fetch.
    /// </summary>
    private static int kTurnCacheTimeOut = 120;
    /// <summary>
    /// A null value means no cached list; callers only ever get copies, made by fetchList.
    /// </summary>
    private TinyJSON.ProxyArray _roomList = null;
    /// <summary>
    /// Set when the server reports a version mismatch, and reset only by invalidateCache.
    /// </summary>
    private bool _isOutdated = false;
    /// <summary>
    /// A null timer counts as expired (see isExpired), so the next fetchList goes to the server.
    /// </summary>
    private Timer _expireTimer = null;
    private string _name;

    public static TurnListCacheService instance {
        get {
            if (_instance == null) {
                _instance = new TurnListCacheService();
            }

            return _instance;
        }
    }

    public static bool IsInitialized {
        get { return (_instance != null);}
    }

    public void init() {
    }

    public void onRemove() {

    }

    /// <summary>
    /// Releases the timer and the list but leaves _isOutdated as it is.
    /// </summary>
    public void cleanUp() {
        if (_expireTimer != null) {
            _expireTimer.markForDelete();
            _expireTimer = null;
        }

        if (_roomList != null) {
            _roomList.Clear();
            _roomList = null;
        }
    }

    /// <summary>
    /// Returning from the background drops the cache, so the first fetchList afterwards asks the
    /// server.
    /// </summary>
    public void onResumeFromBackground () {
        forceRefresh();
    }

    /// <summary>
    /// Once the timer runs out the cache is invalidated, which also nulls the timer so isExpired
    /// reports true.
    /// </summary>
    public void update() {
        if (_expireTimer != null && _expireTimer.isExpired()) {
            invalidateCache();
        }
    }
    
    /// <summary>
    /// After this runs, _roomList and _expireTimer are null and _isOutdated is false.
    /// </summary>
    private void invalidateCache() {
        if (_roomList != null) {
            _roomList.Clear();
            _roomList = null;
        }
        _isOutdated = false;

        if (_expireTimer != null) {
            _expireTimer.stop();
            _expireTimer.markForDelete();
            _expireTimer = null;
        }
    }

    private bool isOutOfDate() {
        return _isOutdated;
    }

    /// <summary>
    /// Scans rooms with a matching key and returns the first team channel found among them; it
    /// falls back to the global channel when there is no match or only a global result.
    /// </summary>
    private int getChatChannelForRoom(string roomKey, TinyJSON.ProxyArray roomList) {
        foreach (TinyJSON.ProxyObject room in roomList) {
            string aRoomKey = (string)room["key"];
            if (aRoomKey == roomKey) {
                int chatChannel = getChatChannelForRoom(room);
                if (chatChannel != GameConstants.kChatGlobal) {
                    return chatChannel;
                }
            }
        }
        return GameConstants.kChatGlobal;
    }

    /// <summary>
    /// Parses the room's turnData and finds the first non-placeholder player whose GC id is the
    /// local player's. An even index maps to team 0 and an odd one to team 1; for example, index 3
    /// in a four-player list gives team 1. If there is no such player, the global channel is
    /// returned.
    /// </summary>
    private int getChatChannelForRoom(TinyJSON.ProxyObject roomData) {
        TinyJSON.ProxyObject turnDataObj = TinyJSON.JSON.Load((string)roomData["turnData"]) as TinyJSON.ProxyObject;
        TinyJSON.ProxyArray playerList = turnDataObj["playerList"] as TinyJSON.ProxyArray;
        for (int i = 0; i < playerList.Count; i++) {
            TinyJSON.ProxyObject player = playerList[i] as TinyJSON.ProxyObject;
            bool isPlaceHolder = ((int)player["isPlaceHolder"] != 0);
            string playerGcKey = (string)player["gcID"];

            if (!isPlaceHolder && playerGcKey == GameCenterService.GetLocalPlayerGCID()) {
                if (i % 2 == 0) {
                    return GameConstants.kChatTeam0;
                }
                return GameConstants.kChatTeam1;
            }
        }
        
        return GameConstants.kChatGlobal;
    }

    /// <summary>
    /// Unread count is the global count plus the local team's count, minus what the local chat log
    /// holds. For example, with globalChatCount 5, chat1Count 3 and the local player on team 1, the
    /// total is 8; a log count of 6 gives 2, and a log count of 10 is clamped to 0.
    /// </summary>
    private int getNewChatCount (TinyJSON.ProxyObject roomData) {

        int chatChannel = getChatChannelForRoom(roomData);
        int roomChatCount = (int)roomData["globalChatCount"];
        if (chatChannel == GameConstants.kChatTeam0) {
            roomChatCount += (int)roomData["chat0Count"];
        } else if (chatChannel == GameConstants.kChatTeam1) {
            roomChatCount += (int)roomData["chat1Count"];
        }

        int localChatCount = Preferences.GetChatLogCount((string)roomData["key"]);
        int newChatCount = roomChatCount - localChatCount;
        if (newChatCount <= 0) {
            newChatCount = 0;
        }

        return newChatCount;
    }

    /// <summary>
    /// Returns true when a list is or will be delivered, that is when signed in or when local saves
    /// exist. When fetching, the callback runs after the server replies, with the local saves only
    /// when the request fails.
    /// </summary>
    public bool fetchList(System.Action<bool, TinyJSON.ProxyArray> callback) {
        bool ret = false;
        if (OutwittersOnlineService.instance.isSignedIn()) {
            ret = true;
            // Cache still valid: the callback runs at once, before fetchList returns.
            if (!isExpired()) {
                if (callback != null) {
                    callback(_isOutdated, _roomList.Copy());
                }
            } else {
                // The server reply arrives asynchronously, so fetchList returns true before the
                // callback runs.
                OutwittersOnlineService.instance.viewTurns(delegate(bool success, SYVEVOWebResponse response) {
                    if (success) {
                        if (_expireTimer != null) {
                            _expireTimer.markForDelete();
                        }

                        // The validity window starts only after a successful reply, and the timer
                        // counts time spent in the background as well.
                        _expireTimer = new Timer(kTurnCacheTimeOut, false);
                        _expireTimer.includeBackgroundTime(true);
                        TimerManager.instance.registerTimerWithRealTime(_expireTimer);
                        _expireTimer.start();

                        buildTurnList(success, response.Response);
                        if (callback != null) {
                            callback(_isOutdated, _roomList.Copy());
                        }
                    } else {
                        UnityEngine.Debug.Log("error getting turns: " + response.Response);
                        // The list still arrives, with the local saves only; the cache stays
                        // expired so the next call asks the server again.
                        buildTurnList(true, "{\"rooms\":[]}");
                        if (callback != null) {
                            callback(_isOutdated, _roomList.Copy());
                        }
                    }
                });

            }
        } else if (GameStateUtil.CountLocalGameSaves() > 0){
            ret = true;

            ArrayList turnList = new ArrayList();
            Hashtable obj = new Hashtable();
            obj.Add("rooms", turnList);
            buildTurnList(true, TinyJSON.JSON.Dump(obj));
            if (callback != null) {
                callback(false, _roomList.Copy());
            }
        }

        return ret;
    }

    /// <summary>
    /// Rebuilds _roomList from a server reply plus local saves. A failed reply drops the cache
    /// instead; an empty or unparsable one drops it and lists the local saves only.
    /// </summary>
    private void buildTurnList (bool success, string response) {
        bool isOutdated = false;
        if (success) {
            Variant obj = response.ToJSONValue();
            // An empty or unparsable reply drops the cache and rebuilds from an empty room list.
            // The recursion ends because that literal parses and has a rooms array.
            if (obj == null || string.IsNullOrEmpty(response)) {
                forceRefresh();
                buildTurnList(true, "{\"rooms\":[]}");
                return;
            }

            // A reply without a rooms array is treated as having no rooms.
            TinyJSON.ProxyArray rooms = obj["rooms"] as TinyJSON.ProxyArray;
            if (rooms == null) {
                rooms = new TinyJSON.ProxyArray();
            }
            // A version mismatch is recognised only when there are no rooms and the error text
            // matches exactly. In that case local saves are not merged into the list.
            if (rooms.Count == 0 && obj.ContainsKey("error")) {
                string errorString = (string)obj["error"];
                if (!string.IsNullOrEmpty(errorString) && errorString == "version mis-match") {
                    isOutdated = true;
                    _isOutdated = isOutdated;
                }
            }

            // The previous list is dropped before rebuilding, so the cache never mixes old and new
            // rooms.
            if (_roomList != null) {
                _roomList.Clear();
                _roomList = null;
            }

            // Each server room gets "-0000" appended to its lastMove text and is explicitly marked
            // with isLocal 0.
            foreach (TinyJSON.ProxyObject game in rooms) {
                bool isLocal = false;
                if (game.ContainsKey("isLocal")) {
                    isLocal = ((int)game["isLocal"] == 1);
                }
                if (!isLocal) {
                    string timestamp = (string)game["lastMove"];
                    string timestampWithMilliseconds = timestamp + "-0000";
                    game["lastMove"] = new TinyJSON.ProxyString(timestampWithMilliseconds);
                    game["isLocal"] = new TinyJSON.ProxyNumber(0);
                }
            }

            // Local saves are added after the server rooms and then sorted along with them.
            if (!isOutdated) {
                ArrayList localRooms = new ArrayList();
                GameStateUtil.GetLocalGameSaves(localRooms);
                TinyJSON.ProxyArray localTurns = TinyJSON.JSON.Load(TinyJSON.JSON.Dump(localRooms)) as TinyJSON.ProxyArray; //completely detach it

                foreach (TinyJSON.Variant local in localTurns) {
                    rooms.Add(local);
                }
            }

            // Rooms the local player is invited to that are unfinished and where it is not the
            // local player's turn are dropped. They are gathered first because the list cannot be
            // changed while a foreach runs over it.
            ArrayList dirtyList = new ArrayList();
            foreach (TinyJSON.ProxyObject room in rooms) {
                if (room.ContainsKey("isLocal") && (int)room["isLocal"] == 1) {
                    continue;
                }

                string turnData = (string)room["turnData"];
                Variant turnDataObj = turnData.ToJSONValue();
                int currentPlayerIndex = (int)((TinyJSON.ProxyNumber)turnDataObj["currentPlayerIndex"]);
                GameOutcome outcome = (GameOutcome)(int)((TinyJSON.ProxyNumber)turnDataObj["outcome"]);
                TinyJSON.ProxyArray playerList = turnDataObj["playerList"] as TinyJSON.ProxyArray;

                // Every server room starts as not invited, and becomes invited only through the
                // check below.
                room["isInvited"] = new TinyJSON.ProxyNumber(0);
                for (int i = 0; i < playerList.Count; i++) {
                    TinyJSON.ProxyObject player = playerList[i] as TinyJSON.ProxyObject;
                    string gcId = (string)player["gcID"];
                    if (gcId == GameCenterService.GetLocalPlayerGCID()) {
                        bool isInvited = ((int)player["isInvited"] == 1);
                        if (isInvited) {
                            if (outcome == GameOutcome.GO_None) {
                                room["isInvited"] = new TinyJSON.ProxyNumber(1);
                                if (currentPlayerIndex != i) {
                                    dirtyList.Add(room);
                                }
                            }
                        }
                    }
                }
            }

            foreach (TinyJSON.ProxyObject dirty in dirtyList) {
                rooms.Remove(dirty);
            }

            int newBadgeNumber = 0;
            // SortGameList returns the new order and the badge count. The same ProxyArray is
            // refilled in that order and becomes _roomList.
            ArrayList sortedRooms = GameStateUtil.SortGameList(rooms, GameCenterService.GetLocalPlayerGCID(), out newBadgeNumber);

            rooms.Clear();
            foreach (Variant room in sortedRooms) {
                rooms.Add(room);
            }
            _roomList = rooms;

            CoreUtil.SetAppBadgeNumber(newBadgeNumber);

            // clean up room info
            foreach (TinyJSON.ProxyObject room in rooms) {
                // turnData is parsed into a new object, changed here (placeholder names, player
                // isLocal flags), and written back as a string at the end of the loop.
                TinyJSON.ProxyObject turnData = TinyJSON.JSON.Load((string)room["turnData"]) as TinyJSON.ProxyObject;
                string gameKey = (string)room["key"];
                string lastMove = (string)room["lastMove"];
                int currentPlayerIndex = (int)turnData["currentPlayerIndex"];
                bool isInvited = ((int)room["isInvited"] == 1);
                GameOutcome outcome = (GameOutcome)(int)turnData["outcome"];
                TinyJSON.ProxyArray playerList = turnData["playerList"] as TinyJSON.ProxyArray;

                // test for locally saved games and mark them as not invited so they will filter properly.
                if (isInvited && GameStateUtil.OnlineGameHasBeenSaved(gameKey)) {
                    isInvited = false;
                    room["isInvited"] = new TinyJSON.ProxyNumber(0);
                }

                bool myTurn = false;
                GameStatus gameStatus = GameStatus.GS_TheirTurn;
                for (int i = 0; i < playerList.Count; i++) {
                    TinyJSON.ProxyObject player = playerList[i] as TinyJSON.ProxyObject;
                    bool isPlaceHolder = ((int)player["isPlaceHolder"] == 1);
                    string gcId = (string)player["gcID"];

                    // new games have placeholders for placement
                    if (isPlaceHolder) {
                        player["name"] = new TinyJSON.ProxyString("Waiting for More...");
                    }

                    // myTurn needs the player in the current-player slot to be the local player.
                    if (i == currentPlayerIndex && GameCenterService.GetLocalPlayerGCID() == gcId) {
                        myTurn = true;
                    }

                    // A placeholder is never marked as local, even when its GC id matches the
                    // local player's.
                    if (GameCenterService.GetLocalPlayerGCID() == gcId && !isPlaceHolder) {
                        player["isLocal"] = new TinyJSON.ProxyNumber(1);
                    } else {
                        player["isLocal"] = new TinyJSON.ProxyNumber(0);
                    }
                }

                // An invitation overrides the turn and outcome status, and a local save overrides
                // everything with pass-and-play.
                if (isInvited) {
                    gameStatus = GameStatus.GS_Invited;
                } else {
                    gameStatus = getGameStatus(myTurn, outcome, room);
                }

                if (room.ContainsKey("isLocal") && ((int)room["isLocal"] == 1)) {
                    gameStatus = GameStatus.GS_PassNPlay;
                }

                room["gameStatus"] = new TinyJSON.ProxyNumber((int)gameStatus);

                // Exactly two players gives "1v1"; any other count is labelled "2v2".
                if (playerList.Count == 2) {
                    room["gameType"] = new TinyJSON.ProxyString("1v1");
                } else {
                    room["gameType"] = new TinyJSON.ProxyString("2v2");
                }

                int newChatCount = getNewChatCount(room);
                room["newChatCount"] = new TinyJSON.ProxyNumber(newChatCount);

                room["turnData"] = new TinyJSON.ProxyString(TinyJSON.JSON.Dump(turnData));                
            }
        } else {
            // A failed reply only invalidates the cache, leaving _roomList null.
            forceRefresh();
        }
    }

    /// <summary>
    /// For an unfinished game the status depends on myTurn alone. For a finished game it checks the
    /// local player's id with both the 1v1 and 2v2 win tests, and uses the "Old" variant once the
    /// game key is in the viewed list. A win not yet viewed unlocks AWARD_WIN each time it is
    /// evaluated. If the local player is not in the list, the result stays GS_TheirTurn.
    /// </summary>
    private GameStatus getGameStatus (bool myTurn, GameOutcome outcome, TinyJSON.ProxyObject roomData) {
        GameStatus gameStatus = GameStatus.GS_TheirTurn;
        if (outcome == GameOutcome.GO_None) {
            if (myTurn) {
                gameStatus = GameStatus.GS_MyTurn;
            } else {
                gameStatus = GameStatus.GS_TheirTurn;
            }
        } else {
            TinyJSON.ProxyObject turnData = TinyJSON.JSON.Load((string)roomData["turnData"]) as TinyJSON.ProxyObject;
            TinyJSON.ProxyArray playerList = turnData["playerList"] as TinyJSON.ProxyArray;
            string gameKey = (string)roomData["key"];
            for (int i = 0; i < playerList.Count; i++) {
                TinyJSON.ProxyObject player = playerList[i] as TinyJSON.ProxyObject;
                PlayerIdentifier id = (PlayerIdentifier)(int)player["id"];
                string gcId = (string)player["gcID"];
                if (GameCenterService.GetLocalPlayerGCID() == gcId) {
                    if (GameDataFunctions.PlayerWon1v1(outcome, id) || GameDataFunctions.PlayerWon2v2(outcome, id)) {
                        if (Preferences.IsGameInViewedList(gameKey)) {
                            gameStatus = GameStatus.GS_YouWinOld;
                        } else {
                            gameStatus = GameStatus.GS_YouWin;
                            AwardService.instance.UnlockAward(AwardService.AWARD_WIN);
                        }
                    } else {
                        if (Preferences.IsGameInViewedList(gameKey)) {
                            gameStatus = GameStatus.GS_YouLoseOld;
                        } else {
                            gameStatus = GameStatus.GS_YouLose;
                        }
                    }
                    break;

                }
            }
        }

        return gameStatus;
    }

    /// <summary>
    /// Nothing happens when there is no cached list. The room is matched by the online room key or
    /// the local key, depending on whether the game is online.
    /// </summary>
    public void updateRoom (GameState gs, bool updateTimestamp = true) {
        if (_roomList != null) {
            TinyJSON.ProxyObject roomToUpdate = null;
            foreach (TinyJSON.ProxyObject room in _roomList) {
                string key = (string)room["key"];
                if (gs.isOnline() && gs.getOnlineRoomKey() == key) {
                    roomToUpdate = room;
                    break;
                } else if (!gs.isOnline() && gs.getLocalKey() == key) {
                    roomToUpdate = room;
                    break;
                }                
            }

            if (roomToUpdate != null) {
                // A finished game that still has placeholder players is removed from the list, and
                // nothing else is updated.
                if (gs.getOutcome() != GameOutcome.GO_None && gs.hasPlaceholderPlayers()) {
                    _roomList.Remove(roomToUpdate);
                    return;
                } else {
                    if (updateTimestamp) {
                        // Uses local time in kTimestampFormat; no "-0000" suffix is added here.
                        DateTime now = DateTime.Now;
                        string timestamp = now.ToString(GameConstants.kTimestampFormat);

                        roomToUpdate["lastMove"] = new TinyJSON.ProxyString(timestamp);
                    }
                }
                int currentPlayerIndex = gs.getCurrentPlayerIndex();

                // Only currentPlayerIndex and outcome are rewritten in the stored turnData.
                TinyJSON.ProxyObject turnData = TinyJSON.JSON.Load((string)roomToUpdate["turnData"]) as TinyJSON.ProxyObject;
                turnData["currentPlayerIndex"] = new TinyJSON.ProxyNumber(currentPlayerIndex);
                turnData["outcome"] = new TinyJSON.ProxyNumber((int)gs.getOutcome());

                roomToUpdate["turnData"] = new TinyJSON.ProxyString(turnData.ToJSON());

                bool myTurn = false;
                if (GameCenterService.GetLocalPlayerGCID() == gs.getCurrentPlayer().gcID) {
                    myTurn = true;
                }
                GameStatus gameStatus = getGameStatus(myTurn, gs.getOutcome(), roomToUpdate);
                roomToUpdate["gameStatus"] = new TinyJSON.ProxyNumber((int)gameStatus);

                int newChatCount = getNewChatCount(roomToUpdate);
                roomToUpdate["newChatCount"] = new TinyJSON.ProxyNumber(newChatCount);

                // Sorted again and the badge recomputed, the same way buildTurnList does.
                int newBadgeNumber = 0;
                ArrayList sortedRooms = GameStateUtil.SortGameList(_roomList, 
                                                                   GameCenterService.GetLocalPlayerGCID(),
                                                                   out newBadgeNumber);

                if (_roomList != null) {
                    _roomList.Clear();
                } else {
                    _roomList = new TinyJSON.ProxyArray();
                }
                foreach (TinyJSON.ProxyObject room in sortedRooms) {
                    _roomList.Add(room);
                }

                CoreUtil.SetAppBadgeNumber(newBadgeNumber);

                // Cleared after the status has been computed, so the room no longer counts as an
                // invitation.
                roomToUpdate["isInvited"] = new TinyJSON.ProxyNumber(0);
            } else {
                // A game missing from the cache invalidates it, so the next fetchList reloads from
                // the server.
                forceRefresh();
            }
        }
    }

    public void forceRefresh() {
        invalidateCache();
    }

    /// <summary>
    /// With no timer the cache counts as expired, so the first fetch and any fetch after
    /// invalidation go to the server.
    /// </summary>
    private bool isExpired() {
        if (_expireTimer != null) {
            return _expireTimer.isExpired();
        }
        return true;
    }

    public static TurnListCacheService GetTurnListCacheService() {
        return instance;
    }

    public string Name {
        get { return _name; }
        set { _name = value; }
    }
}
