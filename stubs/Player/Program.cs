// Stand-in for the Unity player: starts the game server stand-in, builds what the game's first
// scene holds and runs the frame loop.
//   dotnet run --project stubs/Player -- --frames 120 --data <dir>
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class FirstScene
{
	/// <summary>The main navigation screen that the MainMenu level's UIBootStrap opens.</summary>
	public const string MainNavigationScreen = "UI_MainMenu";

	/// <summary>The objects the first scene holds, as the engine would load them.</summary>
	public static void Load()
	{
		Engine.LevelLoaded = Level;

		// The audio host's playlists, kept across levels.
		foreach (string playlist in new[] { "MusicController", "soundscapeController" })
		{
			GameObject pl = new GameObject(playlist);
			pl.AddComponent<PlaylistController>();
			UnityEngine.Object.DontDestroyOnLoad(pl);
		}

		GameObject startUp = new GameObject("StartUpGame");
		startUp.AddComponent<StartUpGame>().LevelToLoad = "MainMenu";

		GameObject services = new GameObject("ServiceBootStrap");
		services.AddComponent<ServiceLocator>();
		services.AddComponent<ServiceBootStrap>();

		new GameObject("SYVEVOWebService").AddComponent<SYVEVOWebService>();
		new GameObject("URLSchemeLauncherListener").AddComponent<URLSchemeLauncherListener>();
	}

	/// <summary>What each level holds that the code looks up, made when the level has loaded.</summary>
	public static void Level(string level)
	{
		if (level == "MainMenu")
		{
			GameObject boot = new GameObject("UIBootStrap");
			boot.SetActive(false);
			boot.AddComponent<UIBootStrap>().startingScreenName = MainNavigationScreen;
			boot.SetActive(true);
		}
		else if (level == "LoadingScene" || level == "LoadingScene-hd")
		{
			GameObject main = new GameObject("Main Camera");
			main.tag = "MainCamera";
			main.AddComponent<Camera>();
			main.AddComponent<CameraBoundsComponent>();
			GameObject ui = new GameObject("UI Camera");
			ui.tag = "UICamera";
			ui.AddComponent<Camera>();
			ui.AddComponent<UICamera>();
		}
		else if (level.StartsWith("bg_"))
		{
			GameObject bg = new GameObject(level);
			bg.tag = "BGElement";
			bg.AddComponent<WorldBoundary>();
		}
	}
}

public static class Program
{
	public static int Main(string[] args)
	{
		int frames = 120;
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
			if (args[i] == "--data") UnityEngine.Application.persistentDataPath = args[i + 1];
		}

		GameServer server = GameServer.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
		FirstScene.Load();
		Stopwatch clock = Stopwatch.StartNew();
		for (int frame = 1; frame <= frames && !UnityEngine.Application.quitRequested; frame++)
		{
			Engine.RunFrame();
			// Frames keep real time at 60 per second, so answers from the network come in as they would.
			int wait = (int)(frame * 1000L / 60 - clock.ElapsedMilliseconds);
			if (wait > 0) Thread.Sleep(wait);
		}
		Console.WriteLine("Ran " + frames + " frames; level " + UnityEngine.Application.loadedLevelName);
		server.Dispose();
		return 0;
	}
}
