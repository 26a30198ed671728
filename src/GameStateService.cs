using UnityEngine;

/// <summary>
/// Holds the match being played.
/// </summary>
public class GameStateService : IService {
	private static GameStateService _instance;
	private string _name;

	public GameStateService() {}

	public static GameStateService instance {
		get {
			if(_instance == null) { _instance = new GameStateService(); }
			return _instance;
		}
	}

	public void init() {
	}

	public void onRemove() {
	}

	public void cleanUp() {
	}

	public void onResumeFromBackground() {
	}

	public string Name {
		get { return _name; }
		set { _name = value; }
	}
}
