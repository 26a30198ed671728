/*
 * Drives one UI screen through OffScreen, TransOn, Active and TransOff, counting down transition
 * times in unscaled time. The durations come from Start, which broadcasts a TransitionTimeArgs to
 * child components. SetState broadcasts TransitionIn, TransitionOut or ResetTransitionTransform so
 * that the children animate themselves. When an exiting screen finishes its TransOff, it becomes
 * Dead and asks ScreenManager to remove it, which destroys the object.
 */
using UnityEngine;
using com.ootii.Messages;


[AddComponentMenu("SYVEVO/UI/GameScreen")]
public class GameScreen : MonoBehaviour {
	
	[HideInInspector]
	public string screenName = string.Empty;
	public bool isPopUp = false;
	[HideInInspector]
	public bool isCovered = false;
	
	float timeLeft = 0.0f;
	ScreenState _state;
	
	bool _isExiting = false;
	
	float _transOnTime;
	float _transOffTime;
	
	public ScreenState State
	{
		get { return _state;}
	}
	public bool IsExiting
	{
		get { return _isExiting;}
	}
	public bool IsTopScreen
	{
		get { return ScreenManager.instance.TopScreenObject == this.gameObject; }
	}
	
	// Use this for initialization
	void Awake ()
	{
		_state = ScreenState.OffScreen;
	}
	
	void Start()
	{
		_transOnTime = CalculateTransOnTime();
		_transOffTime = CalculateTransOffTime();
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		if(_state == ScreenState.TransOn)
		{
			timeLeft -= ScreenManager.instance.realTimeDelta;
			if(timeLeft <= 0)
			{
				OnFinishTransitionOn();
				_state = ScreenState.Active;
			}
		}
		if(_state == ScreenState.TransOff)
		{
			timeLeft -= ScreenManager.instance.realTimeDelta;
			if(timeLeft <= 0)
			{
				OnFinishTransitionOff();
				_state = ScreenState.OffScreen;
			
				this.gameObject.SetActive(false);
				
				// Only a screen marked by ExitScreen is removed. Other screens that finish
				// TransOff are just deactivated and stay in the manager's stack until they are
				// shown again.
				if(_isExiting)
				{
					_state = ScreenState.Dead;
					ScreenManager.instance.RemoveScreen(this.gameObject,false);
				}
			}
		}
	}
	
	public void SetState(ScreenState state)
	{ 
		if(_state == state)
			return;
		
		// Once a screen is exiting its state can no longer change, so a covered-screen transition
		// cannot pull a leaving screen back on.
		if(_isExiting)
			return;
		
		if(_state == ScreenState.OffScreen && state == ScreenState.TransOn)
		{
			ResetScreenTransforms(this.gameObject);
		}
		
		_state = state;

		if(_state == ScreenState.TransOn)
		{
			TransitionWidgetsOn(this.gameObject);
			timeLeft = _transOnTime;
		}
		else if(_state == ScreenState.TransOff)
		{
			TransitionWidgetsOff(this.gameObject);
			timeLeft = _transOffTime;
		}
	}
	
	public void LoadContent()
	{
	}
	
	public void OnAdd()
	{
	}
	
	public void ExitScreen()
	{
		// SetState has to run before _isExiting is set, because SetState ignores every request
		// once the screen is exiting.
		SetState(ScreenState.TransOff);
		
		_isExiting = true;

		ScreenManager.instance.TransitionCoveredScreens(this.gameObject);
		
		Messenger<GameScreen>.Invoke("exitingGameScreen", this);
	}
	
	float CalculateTransOnTime()
	{
		TransitionTimeArgs args = new TransitionTimeArgs();
		// Receivers write into args.time. With no receiver the time stays 0, and the transition
		// ends on the next Update.
		this.gameObject.BroadcastMessage("GetTransitionInTime",args,SendMessageOptions.DontRequireReceiver);
		
		return args.time;
	}
	float CalculateTransOffTime()
	{
		TransitionTimeArgs args = new TransitionTimeArgs();
		this.gameObject.BroadcastMessage("GetTransitionOutTime",args,SendMessageOptions.DontRequireReceiver);
		
		return args.time;
	}
	
	void OnFinishTransitionOff()
	{
		Messenger<GameObject>.Invoke("FinishedTransitionOff",this.gameObject);
	}
	
	void OnFinishTransitionOn()
	{
		Messenger<GameObject>.Invoke("FinishedTransitionOn",this.gameObject);
	}
	
	
	void ResetScreenTransforms(GameObject parent)
	{
		parent.BroadcastMessage("ResetTransitionTransform",SendMessageOptions.DontRequireReceiver);
	}
	
	void TransitionWidgetsOn(GameObject parent)
	{
		parent.BroadcastMessage("TransitionIn",SendMessageOptions.DontRequireReceiver);
	}
	
	void TransitionWidgetsOff(GameObject parent)
	{
		parent.BroadcastMessage("TransitionOut",SendMessageOptions.DontRequireReceiver);
	}

}
