using UnityEngine;

public class TimedDismiss : MonoBehaviour {
	
	public float delay;
	
	GameScreen _screen;
	float _timeLeft;
	
	// Use this for initialization
	void Start () {
		// Requires a GameScreen on the same object.
		_screen = this.gameObject.GetComponent<GameScreen>();
		
		_timeLeft = delay;
	}
	
	void Dismiss()
	{
		_screen.ExitScreen();
		// Disabled so ExitScreen is called only once.
		this.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Unscaled time, so the countdown runs while paused.
		_timeLeft -= RealTime.deltaTime;
		
		if(_timeLeft < 0)
		{
			Dismiss();
		}
	}
}
