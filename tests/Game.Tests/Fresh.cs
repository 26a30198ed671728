using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new start of the player: an empty scene, a new data folder, no loaded preferences.</summary>
public abstract class Fresh : IDisposable
{
	protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected Fresh()
	{
		Engine.Reset();
		Resources.Clear();
		Application.persistentDataPath = DataDir;
		Preferences.g_prefs = null;
		Preferences.g_tutorialProgress = null;
		GameStateUtil.SetDataPath(Application.persistentDataPath);
	}

	/// <summary>The player quits and starts again on the same device.</summary>
	protected void Relaunch()
	{
		Engine.Reset();
		Preferences.g_prefs = null;
		Preferences.g_tutorialProgress = null;
	}

	/// <summary>Frames run until the condition holds, while the server answers (10 s at most).</summary>
	protected static void Until(Func<bool> condition)
	{
		for (var clock = System.Diagnostics.Stopwatch.StartNew(); clock.ElapsedMilliseconds < 10000 && !condition();)
		{
			Engine.RunFrame();
			System.Threading.Thread.Sleep(2);
		}
		Assert.True(condition());
	}

	/// <summary>A tap on a control: the object itself, or the one at the path under it.</summary>
	protected static void Press(Component under, string path = null)
	{
		(path == null ? under.transform : under.transform.Find(path)).gameObject.SendMessage("OnClick");
	}

	/// <summary>The topmost open screen that holds the controller.</summary>
	protected static T Screen<T>() where T : Component
	{
		return ScreenManager.instance.AllScreens.Select(s => s.GetComponent<T>()).LastOrDefault(c => c != null);
	}

	/// <summary>New Game, then the game type's button; the setup screen it opens.</summary>
	protected static GameObject NewGame(GameSetupController setup, string gameType, string screen)
	{
		Press(setup, "List/NewGame");
		Press(setup, "GameTypeSelect/" + gameType);
		Engine.RunFrames(2);
		return setup.transform.Find(screen).gameObject;
	}

	/// <summary>Give Up in a match, and Yes on the question it asks.</summary>
	protected static void GiveUp()
	{
		Press(TopMenuController.instance, "GiveUp");
		Until(() => Screen<UIPopUpController>() != null);
		Press(Screen<UIPopUpController>(), "Multi/Yes");
	}

	/// <summary>The navigation screen's tab of that name, chosen on its tab bar.</summary>
	protected static void ChooseTab(string tab)
	{
		UnityEngine.Object.FindObjectOfType<MainMenuViewController>().transform.Find("Tabs/" + tab).GetComponent<UIToggle>().value = true;
		Engine.RunFrames(2);
	}

	public void Dispose()
	{
		Engine.Reset();
		// What is still staged for the worker thread is written now, so no later write reaches the
		// next test's folder.
		GameStateUtil.FinalizeGameStateToDisk();
		try { if (Directory.Exists(DataDir)) Directory.Delete(DataDir, true); }
		catch (IOException) { }
	}
}

/// <summary>A fresh start with the game server stand-in running and the game pointed at it.</summary>
public abstract class Served : Fresh, IDisposable
{
	protected readonly GameServer server = GameServer.Start();

	protected Served()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
	}

	void IDisposable.Dispose()
	{
		Close();
	}

	protected virtual void Close()
	{
		foreach (string setting in new[] { "GAME_SERVER_URL", "GAME_PLAYER_ID", "GAME_PLAYER_NAME", "GAME_LAUNCH_URL" }) Environment.SetEnvironmentVariable(setting, null);
		server.Dispose();
		Dispose();
	}
}
