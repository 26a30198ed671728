/*
 * Loads a game behind a loading screen that survives scene changes. One Initialize overload,
 * optionally followed by setOnlineSettings, enableFixRaces or setJoiningByInvite, chooses the load
 * path, and 0.6 s after Start the loading scene loads and that path runs. The paths join an online
 * room through the server, open known online state, play a public replay, reopen a saved local
 * game, or start a new local game. Each path builds BoardData, additively loads the map's "bg_"
 * scene, creates a BoardGameController and top menu, sets up the current GameState and exits the
 * screen. A 20-second real-time timer sends the player to the main menu with an error if it
 * expires while this object is alive.
 */
using UnityEngine;
using System.Collections;
using TinyJSON;
using System.IO;

public class LoadingScreenController : MonoBehaviour
{
	/// <summary>
	/// Holds the online room key or, for a saved local game, the local save key.
	/// </summary>
	private	string				_roomKey; // connection info
	/// <summary>
	/// Chat channel sent when joining; every Initialize overload sets it to global.
	/// </summary>
	private	int					_chatChannel;
	private	string				_gameState; // connection info
	private	string				_mapName; // from Network or BoardData
	private	bool				_isJoiningOnline; // connection info
	private	GameSettings		_settings; // for local game creation
	private	string				_mapFilename; // for local game creation
	private	bool				_shouldFixRaces;
	/// <summary>
	/// Set only by setOnlineSettings, which also clears _isJoiningOnline so this path is the one
	/// taken.
	/// </summary>
	private	bool				_loadOnlineGame;
	private	bool				_joiningByInvite;
	private	bool				_isLoadingSavedLocalGame;
	private	bool				_isLoadingPublicReplay;
	/// <summary>
	/// Race name applied to the local player when joining by invite.
	/// </summary>
	private	string				_raceSelected;
	private	GameSetupController _parent;
	private	Timer				_timer;

	void Start()
	{
		Invoke( "TriggerLoad", 0.6f );
	}

	void TriggerLoad()
	{
		// The timeout starts when loading starts rather than at Start, so the 0.6 s delay is not
		// counted against it.
		_timer = new Timer( 20, false );
		TimerManager.instance.registerTimerWithRealTime( _timer );
		_timer.start();

		StartCoroutine( startLoading() );
	}

	void Update()
	{
		if( _timer != null && _timer.isExpired() )
		{
			// The timer is released and nulled before acting, so the timeout runs only once.
			_timer.markForDelete();
			_timer = null;

			Exit();
			Application.LoadLevel( "MainMenu" );
			GameUtil.ShowServerError( "Joining Timed Out", "There was an error joining this game. Please Try again later." );
		}
	}

	void Awake()
	{
		// Keeping the object alive is needed because startLoading replaces the scene, which would
		// otherwise destroy this object and stop its coroutines mid-load.
		DontDestroyOnLoad( gameObject );
	}

	void OnDestroy()
	{
		if( _timer != null )
		{
			_timer.markForDelete();
			_timer = null;
		}
	}

	/// <summary>
	/// Sets up a join of an online game in progress; the server lookup happens only after the
	/// loading scene is in.
	/// </summary>
	public void Initialize( string roomKey, GameSetupController parent )
	{
		_roomKey = roomKey;
		_parent = parent;
		_isJoiningOnline = true;
		_shouldFixRaces = false;
		_loadOnlineGame = false;
		_joiningByInvite = false;
		_isLoadingPublicReplay = false;
        _chatChannel = GameConstants.kChatGlobal;
		_isLoadingSavedLocalGame = false;
    }

	/// <summary>
	/// Sets up a new local game from settings and a map file.
	/// </summary>
	public void Initialize( GameSettings settings, string mapFilename, GameSetupController parent )
	{
		_parent = parent;
		_isJoiningOnline = false;
		_mapFilename = mapFilename;
		_settings = settings;
		_shouldFixRaces = false;
		_loadOnlineGame = false;
		_joiningByInvite = false;
		_isLoadingPublicReplay = false;
		_chatChannel = GameConstants.kChatGlobal;
		_isLoadingSavedLocalGame = false;
    }

	/// <summary>
	/// Sets up a saved local game: the local key goes into _roomKey, and the map file doubles as
	/// the map name.
	/// </summary>
	public void Initialize( string localKey, string mapFilename, GameSetupController parent )
	{
		_parent = parent;
		_isJoiningOnline = false;
		_mapFilename = mapFilename;
		_shouldFixRaces = false;
		_loadOnlineGame = false;
		_joiningByInvite = false;
		_isLoadingPublicReplay = false;
		_chatChannel = GameConstants.kChatGlobal;
		_isLoadingSavedLocalGame = true;
		_roomKey = localKey;
		_mapName = mapFilename;
	}

	/// <summary>
	/// Sets up a public replay from given state; it never gets local control.
	/// </summary>
	public void Initialize( string roomKey, string gameState, string mapFilename, GameSetupController parent )
	{
		_parent = parent;
		_roomKey = roomKey;
		_isJoiningOnline = false;
		_shouldFixRaces = false;
		_loadOnlineGame = false;
		_joiningByInvite = false;
		_isLoadingPublicReplay = true;
		_chatChannel = GameConstants.kChatGlobal;
		_isLoadingSavedLocalGame = false;
		_gameState = gameState;
		_mapName = mapFilename;
	}

	/// <summary>
	/// Must be called after Initialize, because every Initialize overload resets _loadOnlineGame to
	/// false.
	/// </summary>
	public void setOnlineSettings( string roomKey, string gameState, string mapName )
	{
		_roomKey = roomKey;
		_gameState = gameState;
		_mapName = mapName;
		_loadOnlineGame = true;
		_isJoiningOnline = false;
	}

	public void enableFixRaces( bool enable )
	{
		_shouldFixRaces = enable;
	}

	public void setJoiningByInvite( bool joining, string raceChoice )
	{
		_joiningByInvite = joining;
		_raceSelected = raceChoice;
	}

	private IEnumerator startLoading()
	{
		string sceneName = "LoadingScene";
		// iPad devices get the "-hd" loading scene.
		if (DeviceInfo.IsOniPad) {
			sceneName = "LoadingScene-hd";
		}

		AsyncOperation async = Application.LoadLevelAsync (sceneName);
		// No load path starts until the loading scene has replaced the current one.
		yield return async;

		// When several flags are set, the order decides: join, then online state, then replay,
		// then saved local, otherwise a new local game.
		if( _isJoiningOnline )
		{
			// The callback passes on only the response text, so onJoinInProgressGame parses it
			// again.
			OutwittersOnlineService.instance.joinGameInProgress( _roomKey, _chatChannel, ( bool success, SYVEVOWebResponse response ) => 
			{
				onJoinInProgressGame( success, response.Response );
			});
		}
		else if( _loadOnlineGame )
		{
			StartCoroutine ( loadOnlineGame ( _roomKey, _gameState, _mapName ) );
		}
		else if( _isLoadingPublicReplay )
		{
			StartCoroutine ( loadPublicReplay ( _roomKey, _gameState, _mapName ) );
		}
		else if( _isLoadingSavedLocalGame )
		{
			StartCoroutine ( loadLocalGame ( _roomKey, _mapName ) );
		}
		else
		{
			StartCoroutine ( loadLocalGame ( _settings, _mapFilename ) );
		}
	}

	private void onJoinInProgressGame( bool success, string response )
	{
        bool isError = false;
		string errorMessage = string.Empty;

        if (success)
        {
            ProxyObject rootObject = response.ToJSONValue() as ProxyObject;
            // The server wraps the join result in "joinResponse", whose "foundRoom" flag picks
            // success or the error branch.
            ProxyObject joinResponseObject = rootObject["joinResponse"] as ProxyObject;

            bool foundRoom = (bool)joinResponseObject["foundRoom"];
            if (foundRoom)
            {
                string roomKey = (string)joinResponseObject["roomKey"];
				string gameStateJSON = (string)joinResponseObject["gameState"];
                string mapName = (string)joinResponseObject["mapName"];
                string globalChat = joinResponseObject["globalChat"].ToJSON();
				string teamChat0 = joinResponseObject["teamChat0"].ToJSON();
				string teamChat1 = joinResponseObject["teamChat1"].ToJSON();

                // The nested "gameState" object holds the seat list that decides which team chat
                // to cache.
                ProxyObject gameStateObject = gameStateJSON.ToJSONValue()["gameState"] as ProxyObject;
                // A player on team 0 caches teamChat0 and a player on team 1 caches teamChat1; a
                // non-player gets no private chat.
                int chatChannel = getChatChannelForRoom(gameStateObject);
                string cachedPrivateChat = string.Empty;
                if (chatChannel == GameConstants.kChatTeam0)
                {
                    cachedPrivateChat = teamChat0;
                }
                else if (chatChannel == GameConstants.kChatTeam1)
                {
                    cachedPrivateChat = teamChat1;
                }

                OutwittersOnlineService.instance.setChatData(roomKey, globalChat, cachedPrivateChat);

                ProxyObject gameStateProxyObject = gameStateJSON.ToJSONValue() as ProxyObject;
                // Turn count and outcome from the server state are what decide whether the saved
                // disk copy is used instead.
                int turnCount = (int)gameStateProxyObject["gameState"]["turnCount"];
                GameOutcome gameOutcome = (GameOutcome)(int)gameStateProxyObject["gameState"]["outcome"];

                // If ShouldReadGameStateFromDisk says yes, the locally saved state replaces the
                // server's copy before loading.
                bool useDiskGameState = GameStateUtil.ShouldReadGameStateFromDisk(roomKey, turnCount, gameOutcome);
				if( useDiskGameState )
				{
                    // overwrite web game state variable
                    gameStateJSON = GameStateUtil.ReadGameStateFromDisk(roomKey, false);
				}

                StartCoroutine(loadOnlineGame(roomKey, gameStateJSON, mapName));
            }
            else
            {
                Debug.Log("error joining game");
                isError = true;
                errorMessage = "Server Encountered an error. Please try again later.";
                // A server "reason" replaces the default message when present.
                if (joinResponseObject != null && joinResponseObject.ContainsKey("reason"))
                {
                    errorMessage = (string)joinResponseObject["reason"];
                }
            }
		}
		else
		{
			Debug.Log ("error joining game: " + response);
            isError = true;
            errorMessage = "Either network connection issues or little gnomes stole it.";
        }

        if( isError )
        {
			// With a parent setup screen, the failure goes back to it; otherwise an error is shown
			// and play returns to the main menu.
			if( _parent != null )
			{
				_parent.onFailedToJoinGame( errorMessage );
                Exit();
            }
			else
			{
				GameUtil.ShowServerError( "Error Joining Game", errorMessage );
                Exit();
                GameUtil.GoToMainMenu( false );
			}
		}
    }

	private void Exit()
	{
		GameScreen screen = gameObject.GetComponent<GameScreen> ();
		screen.ExitScreen ();
	}

	private int getChatChannelForRoom( ProxyObject roomData )
	{
		ProxyArray players = roomData["settings"] as ProxyArray;
		for( int i = 0; i < players.Count; i++ )
		{
			ProxyObject playerData = players[i] as ProxyObject;
			// Placeholder seats are skipped even if their gcID matches the local player.
			bool isPlaceHolder = (int)playerData["isPlaceHolder"] == 1;
			string gcId = (string)playerData ["gcID"];
			if( !isPlaceHolder 
			   && gcId == GameCenterService.GetLocalPlayerGCID() )
			{
				// Seat parity sets the team: seats 0 and 2 give team 0, and seats 1 and 3 give
				// team 1.
				if( i % 2 == 0 )
				{
					return GameConstants.kChatTeam0;
				}
				return GameConstants.kChatTeam1;
			}
		}

		return GameConstants.kChatGlobal; // not playing
	}

	private IEnumerator loadOnlineGame( string roomKey, string gameState, string mapName )
	{
		string unityName = Path.GetFileNameWithoutExtension (mapName);
		// BoardData is built from the map path under the maps directory plus the state text; the
		// scene name strips the extension, e.g. "Map1.txt" gives "bg_Map1".
		BoardData data = new BoardData( GameConstants.kMapsDirectory + Path.DirectorySeparatorChar + mapName, gameState );
		AsyncOperation bgLoader = Application.LoadLevelAdditiveAsync( "bg_" + unityName );
		yield return bgLoader;

		GameObject go = new GameObject();
		BoardGameController boardController = go.AddComponent<BoardGameController>();
		// The flag is true for online, saved local and replay loads, and false only for a new
		// local game.
		boardController.Initialize( data, true );

		TopMenuController.CreateTopMenu();

		GameState gs = GameStateService.GetCurrentGameState();
		bool playerExists = gs.getPlayer( GameCenterService.GetLocalPlayerGCID() ) != null;
		// If the local player is not in the loaded state, the cached disk copy is removed and play
		// returns to the main menu.
		if( !playerExists )
		{
			GameStateUtil.RemoveOnlineGameFromDisk( roomKey );

			// kick back to main menu
			gameObject.GetComponent<GameScreen>().ExitScreen();
			GameUtil.GoToMainMenu( false );

			GameUtil.ShowServerError( "Error Loading Game", "Please Try Again" );
			yield break;
		}

		gs.setOnlineRoomKey( roomKey );
		Player p = gs.getCurrentPlayer();
		// Local control is true only when the player whose turn it is, is the local player.
		bool localControl = false;
		if( p.gcID == GameCenterService.GetLocalPlayerGCID() )
		{
			localControl = true;
		}

		// set this before run game updates cause we use current player as top priority when determining who is "local control"
		gs.setLocalControl( localControl );

		if( _joiningByInvite )
		{
			Player match = gs.getPlayer( GameCenterService.GetLocalPlayerGCID() );
			// The invite's race choice overrides the local player's race in the loaded state.
			match.race = GameDataFunctions.GetRaceFromString( _raceSelected );
		}
		
		if( _shouldFixRaces )
		{
			gs.fixRaces();
		}

		// An invalid online replay is repaired before the screen exits.
		if( gs.onlineReplayIsInvalid() )
		{
			gs.fixInvalidReplay();
		}

		Exit ();
	}
		
	private IEnumerator loadLocalGame( GameSettings settings, string mapFilename )
	{
		BoardData data = new BoardData( GameConstants.kMapsDirectory + Path.DirectorySeparatorChar + mapFilename, settings );
		string unityName = Path.GetFileNameWithoutExtension (mapFilename);
		AsyncOperation bgsync = Application.LoadLevelAdditiveAsync( "bg_" + unityName );
		yield return bgsync;

		GameObject go = new GameObject();
		BoardGameController boardController = go.AddComponent<BoardGameController>();
		boardController.Initialize( data, false );	
		TopMenuController.CreateTopMenu();
		// A new local game gets a fresh GUID as its save key.
		string gameKey = System.Guid.NewGuid().ToString();
		GameState gs = GameStateService.GetCurrentGameState();
		gs.setLocalKey( gameKey );

		gameObject.GetComponent<GameScreen>().ExitScreen();
	}

	private IEnumerator loadLocalGame( string localKey, string mapName )
	{
		// The saved state is read from disk with true here, where the join path passes false.
		string gameState = GameStateUtil.ReadGameStateFromDisk ( localKey, true );
		BoardData data = new BoardData( GameConstants.kMapsDirectory + Path.DirectorySeparatorChar + mapName, gameState );
		string unityName = Path.GetFileNameWithoutExtension (mapName);
		AsyncOperation bgsync = Application.LoadLevelAdditiveAsync( "bg_" + unityName );
		yield return bgsync;

		GameObject go = new GameObject();
		BoardGameController boardController = go.AddComponent<BoardGameController>();
		boardController.Initialize( data, true );	
		TopMenuController.CreateTopMenu();
		GameState gs = GameStateService.GetCurrentGameState();
		gs.setLocalKey( localKey );

		gameObject.GetComponent<GameScreen>().ExitScreen();
	}

	private IEnumerator loadPublicReplay( string roomkey, string gameState, string mapName )
	{
		BoardData data = new BoardData( GameConstants.kMapsDirectory + Path.DirectorySeparatorChar + mapName, gameState );
		string unityName = Path.GetFileNameWithoutExtension (mapName);
		AsyncOperation bgsync = Application.LoadLevelAdditiveAsync( "bg_" + unityName );
		yield return bgsync;

		GameObject go = new GameObject();
		BoardGameController boardController = go.AddComponent<BoardGameController>();
		boardController.Initialize( data, true );	
		TopMenuController.CreateTopMenu();
		GameState gs = GameStateService.GetCurrentGameState();
		gs.setOnlineRoomKey( roomkey );
		// A replay is never under local control; it is flagged public, and the turn list cache is
		// forced to refresh.
		gs.setLocalControl( false );
		gs.setPublicReplay( true );
		TurnListCacheService.GetTurnListCacheService().forceRefresh();

		Exit ();
	}
}
