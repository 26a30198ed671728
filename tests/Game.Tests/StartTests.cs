/*
 * Checks what the first scene does on launch: it starts the services, writes the preferences file,
 * opens the navigation screen on its Games tab, and reads preferences back after a relaunch. The
 * preferences file is read here as plain JSON. The viewed-games list is checked for its size limit
 * and for duplicate keys across a relaunch.
 */
using System.IO;
using TinyJSON;
using UnityEngine;
using Xunit;

public class StartTests : Fresh
{
	string PrefsFile { get { return Path.Combine(DataDir, "owprefs.dat"); } }

	[Fact]
	public void FirstSceneStartsTheServicesAndRecordsTheFirstRun()
	{
		// Clearing the instance lets the assertion below show that the first scene creates the
		// service.
		GameCenterService.instance = null;
		FirstScene.Load();
		Engine.RunFrames(3);

		Assert.NotNull(GameCenterService.instance);
		Assert.True(DLCService.IAPEnabled);
		Assert.Equal("MainMenu", Application.loadedLevelName);

		Assert.True(File.Exists(PrefsFile));
		ProxyObject saved = JSON.Load(File.ReadAllText(PrefsFile)) as ProxyObject;
		Assert.True(saved.ContainsKey(Preferences.kFirstRunVersionKey));
	}

	[Fact]
	public void TheStartOpensTheNavigationScreenOnTheGamesTabAndItsTabsSwitchPanels()
	{
		FirstScene.Load();
		Engine.RunFrames(5);

		MainMenuViewController menu = Object.FindObjectOfType<MainMenuViewController>();
		System.Func<NavTab, GameObject> panel = tab => menu.tabs.Find(t => t.tab == tab).panel;
		// the shown tab's panel, the only one shown, and its toggle the only one on
		System.Action<NavTab> shown = tab =>
		{
			Assert.Equal(tab, menu.CurrentTab);
			foreach (MainMenuViewController.TabEntry entry in menu.tabs)
				Assert.Equal((entry.tab == tab, entry.tab == tab), (entry.panel.activeSelf, entry.toggle.value));
		};
		Assert.Same(menu.gameObject, ScreenManager.instance.TopScreenObject);
		shown(NavTab.NT_Games);

		// Going straight to the store selects the Unlocks tab.
		MainMenuViewController.GoToStoreDirectly();
		shown(NavTab.NT_Unlocks);
		ChooseTab("Games");
		shown(NavTab.NT_Games);

		ChooseTab("Profile");
		shown(NavTab.NT_Profile);
		Assert.Null(Object.FindObjectOfType<AchievementsButton>());
		// Releasing Escape on the Profile tab returns to Games.
		Input.FeedKeyRelease(KeyCode.Escape);
		Engine.RunFrames(2);
		shown(NavTab.NT_Games);
		ChooseTab("Profile");
		shown(NavTab.NT_Profile);
	}

	[Fact]
	public void NextLaunchReadsThePreferencesBackAndAppliesTheirVolumes()
	{
		FirstScene.Load();
		Engine.RunFrames(2);
		Preferences.SetMusicVolume(0.25f);
		Preferences.SetSFXVolume(0.5f);
		Preferences._SavePreferences();

		Relaunch();
		// Volumes are set to 1 before loading, so the values asserted afterwards can only come
		// from the saved preferences.
		MasterAudio.PlaylistMasterVolume = 1f;
		MasterAudio.MasterVolumeLevel = 1f;
		FirstScene.Load();
		Engine.RunFrames(2);

		Assert.Equal(0.25f, MasterAudio.PlaylistMasterVolume);
		Assert.Equal(0.25f, PlaylistController.InstanceByName("MusicController", true).PlaylistVolume);
		Assert.Equal(0.5f, MasterAudio.MasterVolumeLevel);
		Assert.Equal(0.5f, PlaylistController.InstanceByName("soundscapeController", true).PlaylistVolume);
		// The stored first-run version reads 1, and this launch no longer counts as a first run.
		Assert.Equal("1", (string)Preferences.GetPreferenceValue(Preferences.kFirstRunVersionKey));
		Assert.False(Preferences.IsFirstRunOnThisVersion());
	}

	[Fact]
	public void TheViewedGamesListKeepsTheNewestKeysAndSurvivesARelaunch()
	{
		// Adds kMaxViewListCount + 1 keys, room0 up to the key numbered by the limit, then room5
		// again. The oldest key, room0, falls out. The repeated room5 pushes nothing out, since
		// room1 stays listed after the relaunch.
		for (int i = 0; i <= Preferences.kMaxViewListCount; i++)
			Preferences.AddGameToViewedList("room" + i);
		Preferences.AddGameToViewedList("room5");

		Relaunch();
		Assert.False(Preferences.IsGameInViewedList("room0"));
		Assert.True(Preferences.IsGameInViewedList("room1"));
		Assert.True(Preferences.IsGameInViewedList("room" + Preferences.kMaxViewListCount));
		Assert.False(Preferences.IsGameInViewedList("room" + (Preferences.kMaxViewListCount + 1)));
	}
}
