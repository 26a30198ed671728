/*
 * Lazily created singleton holding a game time scale apart from Unity's Time.timeScale. Pause
 * zeroes both, and Unpause restores the saved game scale while setting Unity's scale to 1.
 */
using UnityEngine;

public class TimeManager {
	private static TimeManager _mgr;
	private float _gameTimeScale;
	private float _pausedTimeScale;
	public TimeManager() {
		_gameTimeScale = 1;
	}
	public static TimeManager instance {
		get {
			if(_mgr == null) {
				_mgr = new TimeManager();
			}
			return _mgr;
		}
	}
	public static float deltaTime {
		get { return Time.deltaTime * timeScale; }
	}
	public static float timeScale {
		get { return instance._gameTimeScale; }
		set { instance._gameTimeScale = value; }
	}
	
	public static bool isPaused {
		get { return instance._gameTimeScale <= float.Epsilon; }
	}
	public static void Pause() {
		instance._Pause();
	}
	/// <summary>
	/// Saves the current scale so Unpause can restore it; a second Pause keeps the saved one.
	/// </summary>
	private void _Pause() {
		if (!isPaused) {
			_pausedTimeScale = _gameTimeScale;
		}
		_gameTimeScale = 0;
		Time.timeScale = 0;
	}
	public static void Unpause() {
		instance._Unpause();
	}
	private void _Unpause() {
		// Without an earlier Pause the saved scale is still 0, so the game stays paused.
		_gameTimeScale = _pausedTimeScale;
        Time.timeScale = 1;
	}
	/// <summary>
	/// Blends val toward 1 as the combined scale drops: val 0.8 gives 0.8 at scale 1, 0.9 at 0.5,
	/// and 1 when paused.
	/// </summary>
	public float GetGeometricScalar(float val) {
		float timescale = Time.timeScale * timeScale;
		return val + (1 - val) * ( 1 - timescale);
	}
}
