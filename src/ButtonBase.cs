/*
 * Base class for buttons that run _OnClick at most once per second of real time. Subclasses
 * override _OnClick and can opt in to the Android Escape key.
 */
using UnityEngine;

public class ButtonBase : MonoBehaviour {
	
	float _clickTime = 1.0f;
	float _clickTimeLeft = 0;
	
	bool _listenToEscape = false;

	// Update is called once per frame
	void Update () {
		
		_clickTimeLeft -= RealTime.deltaTime;
		
		if(Application.platform == RuntimePlatform.Android)
		{
			if(_listenToEscape)
			{
				// GetKey is true on every frame the key is held, so the one-second cooldown is
				// what limits a held key to one click per second.
				if(Input.GetKey(KeyCode.Escape))
				{
					OnClick();
				}
			}
		}
		
		if(_clickTimeLeft <= 0)
		{
			_clickTimeLeft = 0;
		}
	}
	
	protected void SetListenToEscape(bool listen)
	{
		_listenToEscape = listen;
	}
	
	protected bool IsClickable()
	{
		return _clickTimeLeft <= 0;
	}
	
	protected void Clicked()
	{
		_clickTimeLeft = _clickTime;
	}
	
	
	protected virtual void _OnClick()
	{
	}
	
	void OnClick()
	{
		if(IsClickable())
		{
			_OnClick();
			Clicked();
		}
	}
}
