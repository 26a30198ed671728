/*
 * Builds the game list in an NGUI grid from a turn list fetched through TurnListCacheService, and
 * sends row taps to the matching setup flow. Each enable calls RefreshList, which asks for the
 * list. The fetch callback feeds onViewTurns, which stores the mismatch flag and hands the rooms
 * to setRoomData, which rebuilds the cells in ReloadData. Cells and the _gameListData array are
 * kept in the same order, and each cell's BGCellColor.index is its position in that array; closing
 * and declining rely on this. Messenger events close finished games, decline invites and pause
 * fetching during a replay fetch, and _isLoadingGame blocks rebuilds and further taps once a game
 * is being opened.
 */
using UnityEngine;
using System.Collections.Generic;
using TinyJSON;

using System;

public class GamesListViewController : MonoBehaviour
{
    [Tooltip("object that houses the list of game cells")]
    public UIGrid listGridContainer;
    
    [Tooltip("prefab for your/their turn cells")]
    public GameObject turnCellPrefab;

    [Tooltip("prefab for no games cell")]
    public GameObject noGamesPrefab;

    public GameObject gcRequiredPrefab;

    public GameObject listProgressIcon;

    /// <summary>
    /// Set by setRoomData when the fetched list is empty. ReloadData then shows the mismatch or
    /// no-games cell instead of rooms, and DidSelectGameRow ignores taps.
    /// </summary>
    bool _noGamesActive = false;
    /// <summary>
    /// Set when RefreshList cannot start a fetch and cleared when room data arrives. While it is
    /// set and _noGamesActive is clear, ReloadData shows the sign-in cell, and row taps are
    /// ignored.
    /// </summary>
    bool _showGCLogin = false;
    /// <summary>
    /// Set by DidSelectGameRow and cleared here only by cancelledLoadingGame. While it is set,
    /// ReloadData leaves the grid as it is, and new-game or row taps do nothing.
    /// </summary>
    bool _isLoadingGame = false;
    /// <summary>
    /// Only takes effect when the list is empty: then the mismatch cell replaces the no-games cell.
    /// </summary>
    bool _versionMisMatched = false;

    Rect _origIconFrame = new Rect();

    string _copiedGameLink;
    
    /// <summary>
    /// Rooms in display order; the grid cell with index i refers to element i here.
    /// </summary>
    private ProxyArray _gameListData;

    /// <summary>
    /// Set and cleared through Messenger events; while it is set, getTurnList refuses to fetch.
    /// </summary>
    bool _isFetchingReplays = false;

    /// <summary>
    /// The flags start clear here, before the first OnEnable sets them. These listeners are added
    /// in Awake and removed only in OnDestroy, so the replay flags keep updating while this object
    /// is disabled.
    /// </summary>
    void Awake()
    {
        _isFetchingReplays = false;

        _noGamesActive = false;
        _showGCLogin = false;
        _isLoadingGame = false;
        _versionMisMatched = false;

        Messenger.AddListener("setWillFetchReplay", new Callback(setWillFetchReplay));
        Messenger.AddListener("clearFetchingReplay", new Callback(clearFetchingReplay));
    }

    // Use this for initialization
    GameSetupController _setup;
    
    void Start()
    {
        // GameSetupController must sit on the same GameObject, since OnNewGameTap and
        // DidSelectGameRow dereference it.
        _setup = GetComponent<GameSetupController>();

        // OnEnable runs before Start, so a list delivered during the first refresh may already be
        // stored. The empty array only covers the case where none arrived, so later reads of Count
        // have an array to work on.
        if (_gameListData == null)
        {
            _gameListData = new ProxyArray();
        }

        if (GameCenterService.instance != null)
        {
            // Each successful sign-in starts a new fetch; the result of that fetch attempt is
            // ignored here.
            GameCenterService.instance.OnSignInEvent += onOutwittersSignInSuccessful;
        }

        Messenger<ActiveGameCell>.AddListener("onCloseFinishedGame", onCloseFinishedGame);
        Messenger<ActiveGameCell>.AddListener("onDeclineGameInvite", onDeclineGameInvite);

        Messenger.AddListener("RefreshGamesList", RefreshList);
    }

    /// <summary>
    /// Instantiates prefab under the grid, resets it to the grid origin at unit scale and registers
    /// it with the grid. Callers fill in the cell's data and index afterwards.
    /// </summary>
    GameObject AddToList(GameObject prefab)
    {
        GameObject go = NGUITools.AddChild(listGridContainer.gameObject,prefab);

        // set go to position 0,0,0 and scale 1,1,1
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;;
        
        listGridContainer.AddChild(go.transform);

        return go;
    }
    
    void OnEnable()
    {
        // The list is refetched every time the object is enabled, so returning to this screen
        // shows current rooms.
        RefreshList();
    }

    void OnDestroy()
    {
        if (GameCenterService.instance != null)
        {
            GameCenterService.instance.OnSignInEvent -= onOutwittersSignInSuccessful;
        }

        Messenger<ActiveGameCell>.RemoveListener("onCloseFinishedGame", onCloseFinishedGame);
        Messenger<ActiveGameCell>.RemoveListener("onDeclineGameInvite", onDeclineGameInvite);

        Messenger.RemoveListener("RefreshGamesList", RefreshList);

        // A new Callback over the same method and instance compares equal to the one added in
        // Awake, so these removals match those listeners.
        Messenger.RemoveListener("setWillFetchReplay", new Callback(setWillFetchReplay));
        Messenger.RemoveListener("clearFetchingReplay", new Callback(clearFetchingReplay));
    }

    void onOutwittersSignInSuccessful(string name)
    {
        getTurnList();
    }

    /// <summary>
    /// Hides the spinner first; getTurnList shows it again for a signed-in player. When no fetch
    /// was started, for example during a replay fetch, the sign-in cell is requested and the grid
    /// is rebuilt from the current state.
    /// </summary>
    void RefreshList()
    {
        listProgressIcon.SetActive(false);

        if (getTurnList() == false)
        {
            _showGCLogin = true;

            ReloadData();
        }
    }

    /// <summary>
    /// Used when the spinner appears. Unlike ReloadData, it does not call RemoveChild, and the
    /// objects go away when Unity carries out Destroy at the end of the frame.
    /// </summary>
    void ClearList()
    {
        List<Transform> terms = listGridContainer.GetChildList();
        foreach(Transform term in terms)
        {
            Destroy(term.gameObject);
        }
    }

    /// <summary>
    /// Returns false without fetching while a replay fetch is pending, whether it is flagged
    /// locally or reported by OutwittersOnlineService. Otherwise it returns what fetchList returns,
    /// and the callback passes the outdated flag and rooms to onViewTurns. The spinner, and the
    /// clearing of the grid that comes with it, happen only for a signed-in player.
    /// </summary>
    bool getTurnList()
    {
        if (_isFetchingReplays ||
            OutwittersOnlineService.IsFetchingReplay())
        {
            return false;
        }

        if (OutwittersOnlineService.instance.isSignedIn())
        {
            showTurnListProgress();
        }

        return TurnListCacheService.instance.fetchList((bool outdated, ProxyArray turnList) => {
            onViewTurns(outdated, turnList);
            });
    }

    void setWillFetchReplay()
    {
        _isFetchingReplays = true;
    }

    /// <summary>
    /// Ending the replay fetch also tells the online service to drop its fetched replay; no refresh
    /// is started here.
    /// </summary>
    void clearFetchingReplay()
    {
        _isFetchingReplays = false;
        OutwittersOnlineService.instance.clearFetchedReplay();
    }

    /// <summary>
    /// The mismatch flag must be stored before setRoomData rebuilds the grid, because ReloadData
    /// reads it.
    /// </summary>
    public void onViewTurns(bool isOutdated, ProxyArray roomList)
    {
        setVersionMismatched(isOutdated);
        setRoomData(roomList);
    }

    /// <summary>
    /// Rebuilds the grid from the flags and _gameListData, and exactly one kind of content appears.
    /// With an empty list it shows the mismatch cell if outdated, otherwise the no-games cell. Next
    /// comes the sign-in cell if requested, and otherwise one cell per room in array order. For
    /// example, an empty list with the outdated flag shows only the mismatch cell, while three
    /// rooms with the same flag show three room cells and no mismatch cell.
    /// </summary>
    void ReloadData()
    {
        // While a game is loading, the existing cells are kept untouched.
        if (_isLoadingGame)
        {
            return;
        }

        List<Transform> terms = listGridContainer.GetChildList();
        foreach(Transform term in terms)
        {
            Destroy(term.gameObject);
            // Unity defers the Destroy above to the end of the frame, and each child is also
            // handed to the grid's RemoveChild before the new cells are added in this same frame.
            listGridContainer.RemoveChild(term);
        }

        // if no active games, show the mismatch or no games cell
        if (_noGamesActive && _versionMisMatched)
        {
            ShowMisMatch();
        }
        else if (_noGamesActive)
        {
            ShowNoGames();
        }
        else if (_showGCLogin)
        {
            ShowGCLogin();
        }
        else
        {
            for(int i=0; i<_gameListData.Count; i++)
            {
                ProxyObject roomObj = _gameListData[i] as ProxyObject;

                GameObject go = AddToList(turnCellPrefab);
                UpdateActiveCell(go, roomObj, i);
            }
        }

        // Asks the grid to lay out its children again now that the contents have changed.
        listGridContainer.repositionNow = true;
    }

    /// <summary>
    /// Copies one room into a cell. Key, league flag, last move, status and chat count come from
    /// the room itself, while map, turn and player data come from turnData, a JSON string parsed
    /// here. An isInvited value of 1 overrides the stored status with GS_Invited. The index i must
    /// be the room's position in _gameListData. isNew is false only for GS_TheirTurn, GS_YouWinOld
    /// and GS_YouLoseOld: GS_YouWin gives true, and the same room after onCloseFinishedGame, now
    /// GS_YouWinOld, gives false.
    /// </summary>
    void UpdateActiveCell(GameObject c, ProxyObject data, int i)
    {
        string gameData = data["turnData"];
        ProxyObject gameState = gameData.ToJSONValue() as ProxyObject;

        ActiveGameCell cell = c.GetComponent<ActiveGameCell>();

        cell.roomKey = data["key"];
        cell.mapName = gameState["mapName"];
        cell.mapTheme = gameState["mapTheme"];
        cell.isLeagueGame = data["isLeagueGame"];
        cell.currentPlayerIndex = gameState["currentPlayerIndex"];
        cell.timestamp = data["lastMove"];
        // gameStatus is stored as a number and is cast through int to the enum.
        cell.status = (GameStatus)(int)data["gameStatus"];
        cell.chatCount = data["newChatCount"];

        if (data.ContainsKey("isInvited")) {
            if ((int)data["isInvited"] == 1) {
                cell.status = GameStatus.GS_Invited;
            }
        }

        // A fresh list is made each time, so refilling a reused cell, as onCloseFinishedGame does,
        // does not append to the old names.
        cell.playerNames = new List<string>();
        
        ProxyArray playerList = gameState["playerList"] as ProxyArray;
        foreach (ProxyObject p in playerList)
        {
            cell.playerNames.Add(p["name"]);
        }

        BGCellColor cellColor = c.GetComponent<BGCellColor>();
        cellColor.index = i;
        bool isFinishedGame = false;
        switch (cell.status) {
            case GameStatus.GS_TheirTurn: isFinishedGame = true; break;
            case GameStatus.GS_YouWinOld: isFinishedGame = true; break;
            case GameStatus.GS_YouLoseOld: isFinishedGame = true; break;
            default: isFinishedGame = false; break;
        }
        cellColor.isNew = !isFinishedGame;
    }

    /// <summary>
    /// Reassigns each cell's index from its position in the grid's child list, so indices match
    /// _gameListData again after a room was moved or removed. Cells without ActiveGameCell, such as
    /// the no-games cell, still get an index but keep their isNew value. Room cells get isNew
    /// recomputed from their status with the same rule as UpdateActiveCell.
    /// </summary>
    void ReIndexCells()
    {
        List<Transform> terms = listGridContainer.GetChildList();
        for (int i=0; i<terms.Count; i++)
        {
            BGCellColor cellColor = terms[i].gameObject.GetComponent<BGCellColor>();
            cellColor.index = i;

            ActiveGameCell cell = cellColor.gameObject.GetComponent<ActiveGameCell>();
            if (cell != null)
            {
                bool isFinished = false;
                switch (cell.status) {
                    case GameStatus.GS_TheirTurn: isFinished = true; break;
                    case GameStatus.GS_YouWinOld: isFinished = true; break;
                    case GameStatus.GS_YouLoseOld: isFinished = true; break;
                    default: isFinished = false; break;
                }

                cellColor.isNew = !isFinished;
            }
        }
    }

    /// <summary>
    /// Fills the grid with sample content and fetches nothing. It adds eight room cells, one per
    /// status in statusOptions, followed by a no-games cell, a sign-in cell and a mismatch cell at
    /// indices 8, 9 and 10. Even rows are league games with four players and the turn on the last
    /// one; odd rows have two players with the turn on the first. Chat count, map, theme and
    /// timestamp are picked at random.
    /// </summary>
    void TestData()
    {
        GameStatus[] statusOptions = {GameStatus.GS_Invited, GameStatus.GS_MyTurn, GameStatus.GS_PassNPlay, GameStatus.GS_TheirTurn, GameStatus.GS_YouLose,
                    GameStatus.GS_YouLoseOld, GameStatus.GS_YouWin, GameStatus.GS_YouWinOld};
        string[] mapOptions = {"Acrospire","Thorn Gully","Sharkfood Island","Glitch","War Garden"};
        string[] themeOptions = {"adorables", "feedback", "veggienauts", "scallywags"};

        // Each timestamp is already relative text, made by formatting a time back from now and
        // passing it to GetNaturalLanguageTimeAgo.
        string[] timestampOptions = {CoreUtil.GetNaturalLanguageTimeAgo(DateTime.Now,DateTime.Now.ToString(GameConstants.kTimestampFormat)),
            CoreUtil.GetNaturalLanguageTimeAgo(DateTime.Now,DateTime.Now.AddMinutes(-1).ToString(GameConstants.kTimestampFormat)),
            CoreUtil.GetNaturalLanguageTimeAgo(DateTime.Now,DateTime.Now.AddMinutes(-14).ToString(GameConstants.kTimestampFormat)),
            CoreUtil.GetNaturalLanguageTimeAgo(DateTime.Now,DateTime.Now.AddHours(-1).ToString(GameConstants.kTimestampFormat)),
            CoreUtil.GetNaturalLanguageTimeAgo(DateTime.Now,DateTime.Now.AddHours(-12).ToString(GameConstants.kTimestampFormat)),
            CoreUtil.GetNaturalLanguageTimeAgo(DateTime.Now,DateTime.Now.AddDays(-1).ToString(GameConstants.kTimestampFormat)),
            CoreUtil.GetNaturalLanguageTimeAgo(DateTime.Now,DateTime.Now.AddDays(-3).ToString(GameConstants.kTimestampFormat)),
            CoreUtil.GetNaturalLanguageTimeAgo(DateTime.Now,DateTime.Now.AddDays(-8).ToString(GameConstants.kTimestampFormat)),
            CoreUtil.GetNaturalLanguageTimeAgo(DateTime.Now,DateTime.Now.AddDays(-12).ToString(GameConstants.kTimestampFormat))};
        
        for(int i=0; i<8; i++)
        {
            GameObject go = AddToList(turnCellPrefab);
            ActiveGameCell cell = go.GetComponent<ActiveGameCell>();
            
            cell.status = statusOptions[i];
            cell.playerNames = new List<string>();
            
            List<string> list = cell.playerNames;
            list.Add("Zelvin");
            list.Add("Marlo");

            cell.currentPlayerIndex = 0;

            if (i%2 == 0)
            {
                list.Add("Tessa");
                list.Add("Brio");
                cell.currentPlayerIndex = 3;
            }

            cell.chatCount = UnityEngine.Random.Range(0, 3);

            cell.mapName = mapOptions[UnityEngine.Random.Range(0, mapOptions.Length)];
            cell.mapTheme = themeOptions[UnityEngine.Random.Range(0, themeOptions.Length)];

            cell.timestamp = timestampOptions[UnityEngine.Random.Range(0, timestampOptions.Length)];
            cell.isLeagueGame = (i%2 == 0);

            BGCellColor cellColor = go.GetComponent<BGCellColor>();
            cellColor.index = i;
            bool isFinished = false;
            switch (cell.status) {
                case GameStatus.GS_TheirTurn: isFinished = true; break;
                case GameStatus.GS_YouWinOld: isFinished = true; break;
                case GameStatus.GS_YouLoseOld: isFinished = true; break;
                default: isFinished = false; break;
            }

            cellColor.isNew = !isFinished;
        }

        GameObject noGames = AddToList(noGamesPrefab);
        BGCellColor noGamesColor = noGames.GetComponent<BGCellColor>();
        noGamesColor.index = 8;

        GameObject gcRequired = AddToList(gcRequiredPrefab);
        BGCellColor gcColor = gcRequired.GetComponent<BGCellColor>();
        gcColor.index = 9;

        // The mismatch cell is the no-games prefab with its VersionMismatchCell flag turned on,
        // built the same way as in ShowMisMatch.
        GameObject versionMisMatch = AddToList(noGamesPrefab);
        VersionMismatchCell vmCell = versionMisMatch.GetComponent<VersionMismatchCell>();
        vmCell.isVersionMisMatch = true;
        BGCellColor vmColor = versionMisMatch.GetComponent<BGCellColor>();
        vmColor.index = 10;
    }

    GameObject ShowNoGames()
    {
        return AddToList(noGamesPrefab);
    }

    /// <summary>
    /// Reuses the no-games prefab and switches its VersionMismatchCell into mismatch mode.
    /// </summary>
    GameObject ShowMisMatch()
    {
        GameObject go = AddToList(noGamesPrefab);
        VersionMismatchCell vmCell = go.GetComponent<VersionMismatchCell>();
        vmCell.isVersionMisMatch = true;
        return go;
    }

    GameObject ShowGCLogin()
    {
        return AddToList(gcRequiredPrefab);
    }

    /// <summary>
    /// Marks a won or lost game as seen. The cell's index locates its room; GS_YouWin becomes
    /// GS_YouWinOld, GS_YouLose becomes GS_YouLoseOld, and any other status is written back
    /// unchanged. The room key is recorded as viewed and the app badge is lowered by one. For
    /// example, with three rooms and index 0 closed, that room moves to index 2 and the other two
    /// become 0 and 1.
    /// </summary>
    public void onCloseFinishedGame(ActiveGameCell cell)
    {
        BGCellColor cellColor = cell.gameObject.GetComponent<BGCellColor>();
        int i = cellColor.index;

        ProxyObject roomObj = _gameListData[i] as ProxyObject;
        GameStatus newStatus = (GameStatus)(int)roomObj["gameStatus"];
        switch(newStatus)
        {
            case GameStatus.GS_YouWin: newStatus = GameStatus.GS_YouWinOld; break;
            case GameStatus.GS_YouLose: newStatus = GameStatus.GS_YouLoseOld; break;
            default: break;
        }

        // Writing the new status into the room lets UpdateActiveCell below, and any later
        // ReloadData, show the cell as old.
        roomObj["gameStatus"] = new ProxyNumber((int)newStatus);

        string key = roomObj["key"];
        Preferences.AddGameToViewedList(key);

        CoreUtil.SetAppBadgeNumber(CoreUtil.GetAppBadgeNumber() - 1);

        // The room and its cell are moved to the end of the data list and the grid. Every later
        // room shifts down one index, which is why the cells are reindexed.
        _gameListData.RemoveAt(i);
        _gameListData.Add(roomObj);
        cell.transform.SetAsLastSibling();

        // Refills the moved cell from the updated room at its new last index.
        UpdateActiveCell(cell.gameObject, roomObj, _gameListData.Count-1);

        ReIndexCells();

        cell.UpdateCellData();

        listGridContainer.repositionNow = true;
    }

    /// <summary>
    /// Sends the decline for the room at the cell's index with no completion callback. It then
    /// drops the room and its cell together so data and grid stay in step. For example, declining
    /// index 1 of three rooms puts the former index 2 at index 1 after ReIndexCells.
    /// </summary>
    public void onDeclineGameInvite(ActiveGameCell cell)
    {
        BGCellColor cellColor = cell.gameObject.GetComponent<BGCellColor>();
        int i = cellColor.index;

        ProxyObject roomObj = _gameListData[i] as ProxyObject;

        string key = roomObj["key"];
        OutwittersOnlineService.instance.declineGameInvite(key, null);

        _gameListData.RemoveAt(i);

        listGridContainer.RemoveChild(cell.transform);
        Destroy(cell.gameObject);

        ReIndexCells();

        listGridContainer.repositionNow = true;
    }

    /// <summary>
    /// Opening the game type screen is blocked while a game is loading.
    /// </summary>
    public void OnNewGameTap()
    {
        if (_isLoadingGame == false)
        {
            _setup.PushScreen(GSSubScreen.GameTypeSelect);
        }
    }
    
    /// <summary>
    /// Pops the spinner in from zero scale over 0.3 seconds and empties the grid while the list is
    /// being fetched.
    /// </summary>
    public void showTurnListProgress()
    {
        listProgressIcon.transform.localScale = Vector3.zero;
        listProgressIcon.SetActive(true);
        
        Go.to(listProgressIcon.transform, 0.3f, new GoTweenConfig().scale(1.0f).setEaseType(GoEaseType.BackOut));
        
        ClearList();
    }

    /// <summary>
    /// Shrinks the spinner from full scale to zero over 0.3 seconds and deactivates it only when
    /// the tween completes.
    /// </summary>
    void hideTurnlistProgress ()
    {
        listProgressIcon.transform.localScale = Vector3.one;
        Go.to(listProgressIcon.transform, 0.3f, new GoTweenConfig().scale(0.0f).setEaseType(GoEaseType.BackOut).onComplete((AbstractGoTween tween)=>
                                                                                                               {
            listProgressIcon.SetActive(false);
        }));
    }

    public void setVersionMismatched(bool isMisMatched)
    {
        _versionMisMatched = isMisMatched;
    }

    /// <summary>
    /// This is the only place here that clears _isLoadingGame, so taps and rebuilds stay blocked
    /// until something calls it.
    /// </summary>
    public void cancelledLoadingGame()
    {
        _isLoadingGame = false;
    }

    public void OnTappedGame(ActiveGameCell cell)
    {
    
    }

    /// <summary>
    /// Takes in a newly fetched room list. It clears the sign-in request, logs the load with the
    /// room count and sets _noGamesActive when the list is empty. Then it rebuilds the grid and
    /// hides the spinner.
    /// </summary>
    public void setRoomData(ProxyArray data)
    {
        _showGCLogin = false;

        //analytics hit of Turn List load
        AnalyticsService.instance.LogScreenEvent("turnListLoaded");
        AnalyticsService.instance.LogEventHit("turnListLoaded", data.Count);

        if (data.Count == 0)
        {
            _noGamesActive = true;
        }
        else
        {
            _noGamesActive = false;
        }

        if (_gameListData != null)
        {
            _gameListData.Clear();
        }
        _gameListData = data;

        ReloadData();

        // The spinner is hidden even when ReloadData returned early because a game is loading.
        hideTurnlistProgress();
    }

    /// <summary>
    /// Opens the room at index, which must be a valid position in _gameListData, and sets
    /// _isLoadingGame so further taps are ignored. Invited rooms go to onInviteTap, rooms with
    /// isLocal equal to 1 load from their map file, and all others join online by key. Taps are
    /// ignored while loading, while the sign-in cell is requested or when there are no games.
    /// </summary>
    public void DidSelectGameRow(int index)
    {
        if (_isLoadingGame || _showGCLogin || _noGamesActive)
        {
            return;
        }

        _isLoadingGame = true;

        ProxyObject room = _gameListData[index] as ProxyObject;
        ProxyObject gameState = ((string)room["turnData"]).ToJSONValue() as ProxyObject;

        bool isinvited = room.ContainsKey("isInvited") && (int)room["isInvited"] == 1;
        if (isinvited)
        {
            //accepted...
            //need to grab all info about status gametype, and partnername/race
            bool isLeague = room["isLeagueGame"];
            string rk = room["key"];

            ProxyArray players = gameState["playerList"] as ProxyArray;
            // The first player with isLocal equal to 1 is taken; if no player is flagged, the
            // index stays 0.
            int localIndex = 0;
            for ( int i = 0; i < players.Count; ++i )
            {
                ProxyObject player = players[i] as ProxyObject;
                if (player.ContainsKey("isLocal"))
                {
                    bool isLocal = ((int)player["isLocal"] == 1);
                    if (isLocal)
                    {
                        localIndex = i;
                        break;
                    }
                }
            }

            string partnerName = string.Empty;
            string partnerRace = string.Empty;
            string type = room["gameType"];
            // Partner name and race are filled only for league 2v2 invites; other invites pass
            // empty strings.
            if (isLeague && type == "2v2") {
                int pIndex = GameDataFunctions.GetPartnerIndex(localIndex);
                TeamRace partner = (TeamRace)((int)players[pIndex]["race"]);
                
                partnerRace = GameDataFunctions.GetRaceToString(partner);
                partnerName = players[pIndex]["name"];
            }

            _setup.onInviteTap(type, partnerName, partnerRace, rk, isLeague);
        }
        else if (room.ContainsKey("isLocal") && ((int)room["isLocal"] == 1))
        {
            string rk = room["key"];
            string mapFilename = room["mapFilename"];
            _setup.loadLocalGame(rk, mapFilename);
        }
        else
        {
            _setup.joinGame(room["key"]);
        }
    }

	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Builds a sample room with two players. turnData must be a JSON string, so the game state is
    /// dumped on its own and stored as text inside the room. The room is then dumped and parsed
    /// back to get a ProxyObject of the same shape as fetched data. isInvited is stored as 1 or 0
    /// because readers compare it to 1.
    /// </summary>
    ProxyObject createTestGame(int playerIndex, bool isLeague, bool isInvited, int outcome, string theme)
    {
        var room = new System.Collections.Hashtable();
        room["key"] = "fjdaklr";
        
        // game state
        var gameState = new System.Collections.Hashtable();
        gameState["mapName"] = "Medium";
        gameState["mapTheme"] = theme;
        var playerList = new System.Collections.ArrayList();
        playerList.Add(createTestPlayer("Zelvin", "feedback", "r"));
        playerList.Add(createTestPlayer("Quillam", "adorables", "b"));
        gameState["playerList"] = playerList;
        gameState["currentPlayerIndex"] = playerIndex;
        
        room["isLeagueGame"] = isLeague;
        room["isInvited"] = isInvited ? 1 : 0;
        
        gameState["outcome"] = outcome;
        
        room["gameType"] = "1v1";
        room["lastMove"] = "3 days ago";
        room["gameStatus"] = 2;
        room["newChatCount"] = 0;
        
        //dump gameState and save to room["turnData"]
        room["turnData"] = JSON.Dump(gameState, false);
        return JSON.Dump(room, false).ToJSONValue() as ProxyObject;;
    }

    ProxyObject createTestPlayer(string name, string race, string color)
    {
        System.Collections.Hashtable player = new System.Collections.Hashtable();
        player["name"] = name;
        // Race is stored as its numeric enum value, matching the int cast DidSelectGameRow applies
        // to it.
        player["race"] = (int)GameDataFunctions.GetRaceFromString(race);
        player["color"] = color;
        
        return JSON.Dump(player, false).ToJSONValue() as ProxyObject;
    }

    /// <summary>
    /// Appends two invited league games. The second gets four players and a 2v2 type; because
    /// turnData is text, it is parsed, given the new player list and dumped back.
    /// </summary>
    void AddTestData(ProxyArray data)
    {
        data.Add(createTestGame(1, true, true, 0, "feedback")); //invited, yourturn
        ProxyObject leagueGame2v2 = createTestGame(1, true, true, 0, "feedback");
        ProxyArray players2v2 = new ProxyArray();
        players2v2.Add(createTestPlayer("Fenwick", "feedback", "b"));
        players2v2.Add(createTestPlayer("Zelvin", "scallywags", "r"));
        players2v2.Add(createTestPlayer("Orrin", "adorables", "g"));
        players2v2.Add(createTestPlayer("Pellow", "feedback", "y"));
        leagueGame2v2["gameType"] = new ProxyString("2v2");
        ProxyObject data2v2 = ((string)leagueGame2v2["turnData"]).ToJSONValue() as ProxyObject;
        data2v2["playerList"] = players2v2;
        leagueGame2v2["turnData"] = new ProxyString(JSON.Dump(data2v2, false));
        data.Add(leagueGame2v2); //invited, 2v2
    }
}
