using UnityEngine;

/// <summary>
/// The main menu's tabbed navigation screen.
/// </summary>
public class MainMenuViewController : MonoBehaviour
{
	private static MainMenuViewController _instance;
	private static bool _openStoreOnStart;

	public GameObject logo;

	private NavTab _currentTab = NavTab.NT_Games;

	public NavTab CurrentTab
	{
		get { return _currentTab; }
	}

	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
		if (_openStoreOnStart)
		{
			_openStoreOnStart = false;
			_currentTab = NavTab.NT_Unlocks;
		}
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	public void BackToGamesTab()
	{
		_currentTab = NavTab.NT_Games;
	}

	public void showLogo()
	{
		if (logo != null)
		{
			logo.SetActive(true);
		}
	}

	/// <summary>
	/// Opens the store tab, at once when the menu is up, else as soon as it starts.
	/// </summary>
	public static void GoToStoreDirectly()
	{
		if (_instance != null)
		{
			_instance._currentTab = NavTab.NT_Unlocks;
		}
		else
		{
			_openStoreOnStart = true;
		}
	}
}
