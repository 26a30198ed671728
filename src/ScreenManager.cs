/*
 * Keeps a stack of UI screens loaded from Resources prefabs, with the newest last, and coordinates
 * their transitions. Adding a full screen transitions every screen below it off and marks them
 * covered, while pop-ups leave lower screens showing. Removing a screen brings covered screens
 * back on when no other full screen is left above them. Each added screen is placed 5 units
 * further along z so that later screens sit in front, and a delayed add is hidden by a
 * ScreenScheduler until its delay runs out. A single manager is created on first access to
 * instance.
 */
using UnityEngine;
using System.Collections.Generic;
using com.ootii.Messages;

/// <summary>
/// Hides a screen at once and shows it again when its countdown reaches zero in unscaled time.
/// Update returns true on that frame so the manager can drop the scheduler.
/// </summary>
public class ScreenScheduler
{
	GameObject screen;
	public float timeLeft;

	public ScreenScheduler(GameObject scrn,float time)
	{
		screen = scrn;
		screen.SetActive(false);
		timeLeft = time;
	}
	
	public bool Update()
	{
		timeLeft -= ScreenManager.instance.realTimeDelta;
		if (timeLeft <= 0)
		{
			screen.SetActive(true);
			return true;
		}
		return false;
	}
}


public class ScreenManager : MonoBehaviour {
	
	//Screen management singleton
	private static ScreenManager _instance = null;
	
	
	
	List<GameObject> _gameObjects;
	List<GameScreen> _screenObjects;
	List<ScreenScheduler> _delayOnAdd;
	
	float _currentZOrder = 0f;
	float _zDirection = -5f;
	
	public string startingScreenName;

	public static ScreenManager instance {
		get {
			// Creates the manager on demand. Because OnDisable clears _instance, the next access
			// after disabling builds a fresh, empty manager.
			if(_instance == null) {
				
				_instance = new GameObject(){name="SYVEVO Screen Manager"}.AddComponent<ScreenManager>();
				_instance.Initialize();

			}					
			
			return _instance;
		}
	}
	
	
	
	public static bool IsInitialized
	{
		get
		{
			return _instance != null;
		}
	}
	
	public float realTimeDelta
	{
		get { return RealTime.deltaTime;}
	}
	
	public GameObject TopScreenObject
	{
		get
		{
			if(_gameObjects.Count == 0)
				return null;
			
			return _gameObjects[_gameObjects.Count - 1];
		}
	}

	public List<GameObject> AllScreens
	{
		// Returns a copy, so callers can add or remove screens while looping over it.
		get { return new List<GameObject>(_gameObjects); }
	}

	// Use this for initialization
	void Start () {
	
	}
	
	void Initialize()
	{
		_gameObjects = new List<GameObject>();
		_screenObjects = new List<GameScreen>();
		_delayOnAdd = new List<ScreenScheduler>();
	}
	
	void OnDisable()
	{
		_instance = null;
	}
	
	void Update()
	{
		List<ScreenScheduler> removeList = new List<ScreenScheduler>();
		foreach(ScreenScheduler scheduler in _delayOnAdd)
		{
			if(scheduler.Update())
				removeList.Add(scheduler);
		}
		
		// Finished schedulers are removed in a second pass, because removing from _delayOnAdd
		// inside its own foreach would throw.
		foreach(ScreenScheduler scheduler in removeList)
		{
			_delayOnAdd.Remove(scheduler);
		}
	}
	
	public GameObject AddScreen(string name, float delay)
	{	
		GameObject gameScreen = AddScreen(name);
		
		// By this point the screen is already added and transitioning on. The scheduler then
		// deactivates it until the delay has passed.
		if(delay > 0 && gameScreen != null)
		{
			ScreenScheduler scheduler = new ScreenScheduler(gameScreen,delay);
			_delayOnAdd.Add(scheduler);
		}		
		
		return gameScreen;
	}
	
	public GameObject AddScreen(string name)
	{	
		GameObject gameScreen = LoadScreenObject(name);
		
		
		AddScreen(gameScreen);
		
		return gameScreen;
	}
	
	public void AddScreen(GameObject gameObj)
	{
		if(gameObj)
		{
			Vector3 pos = gameObj.transform.position;
			// Z-order example: starting from 0, screens go to 0, -5 and -10. Each RemoveScreen
			// adds 5 back, never going above 0.
			pos.z = _currentZOrder;
		
			_currentZOrder += _zDirection;
			
			gameObj.transform.position = pos;
		
			GameScreen screenObj = gameObj.GetComponent<GameScreen>();
		
			_screenObjects.Add(screenObj);
			_gameObjects.Add(gameObj);
		
			screenObj.LoadContent();
			screenObj.OnAdd();
			screenObj.SetState(ScreenState.TransOn);
		
			//If we're not a popup, iterate through and fade out all in-between screens
			if(!screenObj.isPopUp)
			{
				// Stops before the last entry, which is the screen just added.
				for(int i=0; i<_screenObjects.Count-1;i++)
				{
					GameScreen gameScreenIt = _screenObjects[i];
					gameScreenIt.SetState(ScreenState.TransOff);
					gameScreenIt.isCovered = true;
				}
			}
		}
	} /// AddScreen
	
	public void RemoveAllScreens(bool transitionTopScreen)
	{	
		List<GameScreen> screenList = new List<GameScreen>(_screenObjects);

		if(transitionTopScreen && screenList.Count > 0)
		{
			// Only the top screen plays its exit transition; the rest are destroyed at once.
			GameScreen lastScreen = screenList[screenList.Count-1];
			lastScreen.ExitScreen();
			screenList.RemoveAt(screenList.Count-1);
		}
		
		foreach(GameScreen screen in screenList)
		{
			RemoveScreen(screen.gameObject,true);
		}
	}
	
	public void RemoveScreen(GameObject screen,bool transitionCoveredScreens)
	{
		GameScreen gameScreen = screen.GetComponent<GameScreen>();
		
		if(transitionCoveredScreens)
		{
			TransitionCoveredScreens(screen);
		}
		
		_gameObjects.Remove(screen);
		_screenObjects.Remove(gameScreen);

		Destroy(screen);
		
		_currentZOrder -= _zDirection;
		if(_currentZOrder > 0)
		{
			_currentZOrder = 0;
		}
		
		Resources.UnloadUnusedAssets();
	}

	public void RemoveAllScreensExcept(GameObject screen)
	{
		List<GameObject> destroyList = new List<GameObject>();
		foreach(GameObject _gameObj in _gameObjects)
		{
			if(_gameObj != screen)
			{
				GameScreen gameScreen = _gameObj.GetComponent<GameScreen>();
				_screenObjects.Remove(gameScreen);
				destroyList.Add(_gameObj);
				_gameObj.SetActive(false);
			}
		}
		
		// Removal and DestroyImmediate happen in a second loop, because _gameObjects cannot change
		// while it is being enumerated.
		foreach(GameObject _gameObj in destroyList)
		{
			DestroyImmediate(_gameObj);
			_gameObjects.Remove(_gameObj);
		}
		
		_currentZOrder = 0;
	}
	
	public void PopScreen()
	{
		if(_screenObjects.Count > 0)
		{
			GameScreen topScreen = _screenObjects[_screenObjects.Count-1];
			// The screen is only removed later, once its TransOff finishes and GameScreen calls
			// RemoveScreen.
			topScreen.ExitScreen();
		}
	}
	
	//called when a screen is removed to turn back on any screens below that were supposed
	//to be shown, but didnt become viewable due to another screen being in the way
	public void TransitionCoveredScreens(GameObject screen)
	{
		GameScreen gameScreen = screen.GetComponent<GameScreen>();
		if(gameScreen.isPopUp)
		{
			return; //chances are we dont need to do anything, if this is a popup
		}
		
		int curIndex = _screenObjects.IndexOf(gameScreen);
		
		// Example: with a stack of screen A, pop-up B and screen C, removing C finds nothing above
		// it. It then reactivates B and A, stopping at A because A is the first non-pop-up.
		for(int i=curIndex+1; i<_screenObjects.Count; i++)
		{
			GameScreen gameScreenIt = _screenObjects[i];
			if(!gameScreenIt.isPopUp)
			{
				return; //if theres another screen above us that if a regular screen, then this is still going to be covered updon removal of our current
			}
		}
		
		//Transition all screens below us back into view until the first one that is not a popup
		for(int i = curIndex - 1; i>=0; i--)
		{
			GameScreen gameScreenIt = _screenObjects[i];
			gameScreenIt.gameObject.SetActive(true);
			gameScreenIt.SetState(ScreenState.TransOn);
			gameScreenIt.isCovered = false;
			
			//Dont go past the first screen which is not a popup.
			if(!gameScreenIt.isPopUp)
			{
				break;
			}
		}
	}
	
	public bool BackButtonPressed(GameObject reference)
	{
		// Returns true only on the frame Escape is released and the screen that owns reference,
		// either reference itself or its nearest parent, is on top.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			GameScreen gscreen = reference.GetComponent<GameScreen>();
			
			if(gscreen == null)
				gscreen = NGUITools.FindInParents<GameScreen>(reference);
		
			if(gscreen.IsTopScreen)
			{
				return true;
			}
			
		}
		return false;
	}
	
	public GameObject LoadScreenObject(string screenName)
	{
		GameObject ret = null;

		// On iPad, a "-hd" prefab under GameUI/-hd/ is tried first, and without it the normal
		// GameUI prefab is used. If neither exists the method returns null, which
		// AddScreen(GameObject) ignores.
		if(DeviceInfo.IsOniPad)
		{
			ret = LoadHDScreenObject(screenName);
			if(ret != null)
			{
				return ret;
			}
		}

		string path = "GameUI/" + screenName;
		GameObject prefab = Resources.Load(path) as GameObject;

		if(prefab)
		{
			return Instantiate(prefab) as GameObject;
		}
		
		return null;
	}

	private GameObject LoadHDScreenObject(string screenName)
	{
		string path = "GameUI/-hd/" + screenName + "-hd";
		
		GameObject prefab = Resources.Load(path) as GameObject;
		
		if(prefab)
		{
			return Instantiate(prefab) as GameObject;
		}
		
		return null;
	}
}
