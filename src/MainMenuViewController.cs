using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The main menu's tabbed navigation screen: the current tab's panel is shown, the others hidden.
/// </summary>
public class MainMenuViewController : MonoBehaviour
{
	[System.Serializable]
	public class TabEntry
	{
		public NavTab tab;
		public GameObject panel;
		public UIToggle toggle;
	}

	private static MainMenuViewController _instance;
	private static bool _openStoreOnStart;

	public GameObject logo;
	[Tooltip("the login screen, shown until the player has registered a name on this device")]
	public GameObject login;
	public List<TabEntry> tabs;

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
		ShowTab(_currentTab);
		login.SetActive(!PlayerPrefs.HasKey(OutwittersLocalUser.kRegNameKey));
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
		ShowTab(NavTab.NT_Games);
	}

	/// <summary>
	/// Shows the tab's panel and turns its toggle on the tab bar on, which turns the others off.
	/// </summary>
	public void ShowTab(NavTab tab)
	{
		_currentTab = tab;
		foreach (TabEntry entry in tabs)
		{
			entry.panel.SetActive(entry.tab == tab);
			if (entry.tab == tab)
			{
				entry.toggle.value = true;
			}
		}
	}

	/// <summary>
	/// A tab bar toggle changed: the tab shows when its toggle turns on, unless ShowTab turned it on.
	/// </summary>
	public void OnTabToggled(NavTab tab)
	{
		if (UIToggle.current.value && tab != _currentTab)
		{
			ShowTab(tab);
		}
	}

	public void showLogo()
	{
		if (logo != null)
		{
			logo.SetActive(true);
		}
	}

	/// <summary>
	/// Opens the store tab: at once when the menu is up; from a match, on the menu it returns to;
	/// else as soon as the menu starts.
	/// </summary>
	public static void GoToStoreDirectly()
	{
		if (_instance != null)
		{
			if (!_instance.gameObject.activeSelf)
			{
				GameUtil.GoToMainMenuFromInGame();
			}
			_instance.ShowTab(NavTab.NT_Unlocks);
		}
		else
		{
			_openStoreOnStart = true;
		}
	}
}
