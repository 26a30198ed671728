using System;
using UnityEngine;

/// <summary>
/// Fades the main camera's view to black over a time, then runs what comes after the fade.
/// </summary>
public class CameraWhiteOutComponent : MonoBehaviour
{
	private float _delay;
	private float _duration;
	private float _elapsed;
	private Action _onDone;

	public static void FadeOutToBlack(float duration, float delay, Action onDone)
	{
		GameObject go = new GameObject("CameraWhiteOut");
		CameraWhiteOutComponent fade = go.AddComponent<CameraWhiteOutComponent>();
		fade._duration = duration;
		fade._delay = delay;
		fade._onDone = onDone;
	}

	void Update()
	{
		_elapsed += RealTime.deltaTime;
		if (_elapsed >= _delay + _duration)
		{
			enabled = false;
			if (_onDone != null)
			{
				_onDone();
			}
			Destroy(gameObject);
		}
	}
}
