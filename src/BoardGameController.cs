using UnityEngine;

/// <summary>
/// Builds the hex board, starts music and ambient sound, then starts the match. Initialize must run
/// before Start, because preprocess reads _data.
/// </summary>
public class BoardGameController : MonoBehaviour
{
	private GameState _gameState = null;
	private BoardData _data;
	string _racetheme = "";

	// Use this for initialization
	void Awake()
	{
		this.gameObject.tag = "BoardGameController";
	}
	
	// Use this for initialization
	void Start()
	{
		preprocess();
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	void OnDestroy()
	{
		// The game state is written to disk through the task distributor, before this object's
		// state is removed from the service below.
		UnityThreadHelper.TaskDistributor.Dispatch(GameStateUtil.FinalizeGameStateToDisk);

		// Plays the exit sound for the tileset saved in preprocess. If preprocess never ran,
		// _racetheme is empty and the sound name is just "_out".
		onExit();

		if(_gameState != null)
		{
			GameStateService.instance.removeGameState(_gameState);
		}
	}

	/// <summary>
	/// Must be called before Unity calls Start. It also replaces the shared ActionManager, so any
	/// action state from an earlier board is dropped.
	/// </summary>
	public void Initialize(BoardData data, bool loadUnitStats)
	{
		_racetheme = string.Empty;
		_data = data;
		
		this.name = "BoardGameController"; // give a generic name to this game object
		
		// this builds a list of gameobjects and adds them to a board view
		// but does not transform them yet
		_gameState = new GameState(_data.getGameSettings());
		_gameState.initializeFromBoardData(_data, loadUnitStats);
		
		GameStateService.SetCurrentGameState(_gameState);
		
		ActionManager.instance = new ActionManager();
	}

	void onExit()
	{
		string sfx = _racetheme + "_out";
		AudioService.PlaySound (sfx);
	}
	
	void startGame()
	{
		_gameState.startGame();
		
		bool addReplayFirstState = false;

		// Online games get a first timeline state only when their replay is empty, so a seed state
		// already stored in a replay is not pushed twice. Offline games always get one.
		if (_gameState.isOnline() && _gameState.replayIsEmpty())
		{
			addReplayFirstState = true;
		} else if (_gameState.isOnline() == false)
		{
			addReplayFirstState = true;
		}

		if (addReplayFirstState)
		{ // seed the board
			GSTimelineData tsData = GameStateTimeline.CreateStateTimelineData(_gameState);
			_gameState.pushOntoTimeline(tsData);
		}

		StartTurnAction startTurnAction = new StartTurnAction();
		startTurnAction.setInitialStart(true);
		bool doAction = false;

		// doAction records whether the opening turn ran. The offline fog pass below uses it and
		// only runs when the opening turn did not.
		if(ActionManager.instance.isValid(startTurnAction, _gameState))
		{
			ActionManager.instance.doAction(startTurnAction, _gameState);
			doAction = true;
		}

		// A finished online game plays its replay. A public replay skips straight to the end; any
		// other finished game waits for the player to press skip.
		if (_gameState.getOutcome() != GameOutcome.GO_None && _gameState.isOnline() == true)
		{ // backward compat: game is complete, play replay if available
			GameStateService gss = GameStateService.instance;
			if (gss.canPlayReplay() == true)
			{
				gss.playReplay();

				if (_gameState.isPublicReplay() == false)
				{
					// hax: lets the user know that they need to skip in order to UI to work again
					gss.showSingleSkipButton();
				}else
				{
					// hax: this is either a link that the user came in through or one clicked from social, either way auto skip to the end
					gss.playReplayFromBeginning();
				}
			}
		} else if (_gameState.isOnline () == true && _gameState.isLocallyControlled () == true) 
		{ // hax: enable the skip button if they aren't watching a completed game from before skip states. 
			//Even if they are the local player the skip button isn't really for them in that context.
			GameStateService gss = GameStateService.instance;
			if (gss.canPlayReplay() == true)
			{
				gss.playReplay();
				// hax: lets the user know that they need to skip in order to UI to work again
				gss.showSingleSkipButton();
			}
		}
		
		// for online games, the server will add the content
		if(_gameState.isOnline() == false)
		{
			// When the start-turn action ran, it is expected to have handled fog, so fog is
			// calculated here only when it did not run.
			if(doAction == false)
			{ // we need to calculate the fog
				_gameState.calculateFogOfWar();
			}
		}
	}
	
	void preprocess()
	{
		GameObject hexmap = new GameObject(); // file newly made filemaps into this file
		hexmap.tag = "HexView";
		hexmap.name = "Hexmap";
		HexViewComponent hc = hexmap.AddComponent<HexViewComponent>();
		hc.GenerateChildObjects();
		hc.Initialize(_data);
		hexmap.AddComponent<MapDraggerComponent>();
		hexmap.AddComponent<GestureRecognizerComponent>();
		
		string bgm = "theme_" + _data.getTilesetName();
		AudioService.instance.playBackgroundMusic(bgm);

		string sfx = _data.getTilesetName() + "_in";
		AudioService.PlaySoundWithVolume(sfx, 0.5f);

		// The soundscape object survives scene loads and is reused when it already exists, so only
		// one SoundScapeComponent is ever made by this code.
		GameObject soundScape = GameObject.FindGameObjectWithTag("soundScape");
		if (soundScape == null) 
		{
			soundScape = new GameObject();
			soundScape.name = "soundScape";
			soundScape.tag = "soundScape";
			DontDestroyOnLoad(soundScape);
			soundScape.AddComponent<SoundScapeComponent>();
		}
		TeamRace rt = GameDataFunctions.GetRaceFromString (_data.getTilesetName());
		SoundScapeComponent ssc = soundScape.GetComponent<SoundScapeComponent> ();
		ssc.setVolume (0.6f);
		ssc.setTheme (rt);
		ssc.fadeIn ();
	
		// The tileset name is kept before _data is cleared, because onExit still needs it for the
		// exit sound.
		_racetheme = _data.getTilesetName();

		// The board data is dropped here. From this point only _gameState holds the match.
		_data = null;
		
		startGame();
	}
}
