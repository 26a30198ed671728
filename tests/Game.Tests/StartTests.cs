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
		Assert.Same(menu.gameObject, ScreenManager.instance.TopScreenObject);
		Assert.Equal(NavTab.NT_Games, menu.CurrentTab);
		Assert.True(panel(NavTab.NT_Games).activeSelf);
		Assert.False(panel(NavTab.NT_Unlocks).activeSelf);

		MainMenuViewController.GoToStoreDirectly();
		Assert.Equal(NavTab.NT_Unlocks, menu.CurrentTab);
		Assert.True(panel(NavTab.NT_Unlocks).activeSelf);
		Assert.False(panel(NavTab.NT_Games).activeSelf);

		ChooseTab("Games");
		Assert.True(panel(NavTab.NT_Games).activeSelf);
		Assert.False(panel(NavTab.NT_Unlocks).activeSelf);

		ChooseTab("Profile");
		Assert.True(panel(NavTab.NT_Profile).activeSelf);
		Assert.False(panel(NavTab.NT_Games).activeSelf);
		Assert.Null(Object.FindObjectOfType<AchievementsButton>());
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
		MasterAudio.PlaylistMasterVolume = 1f;
		MasterAudio.MasterVolumeLevel = 1f;
		FirstScene.Load();
		Engine.RunFrames(2);

		Assert.Equal(0.25f, MasterAudio.PlaylistMasterVolume);
		Assert.Equal(0.25f, PlaylistController.InstanceByName("MusicController", true).PlaylistVolume);
		Assert.Equal(0.5f, MasterAudio.MasterVolumeLevel);
		Assert.Equal(0.5f, PlaylistController.InstanceByName("soundscapeController", true).PlaylistVolume);
		Assert.Equal("1", (string)Preferences.GetPreferenceValue(Preferences.kFirstRunVersionKey));
		Assert.False(Preferences.IsFirstRunOnThisVersion());
	}

	[Fact]
	public void TheViewedGamesListKeepsTheNewestKeysAndSurvivesARelaunch()
	{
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
