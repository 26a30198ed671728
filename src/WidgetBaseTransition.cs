/*
 * Base class for widget transitions. It tracks whether the widget is on or off screen, so
 * TransitionIn acts only when the widget is off screen and TransitionOut only when it is on
 * screen, each only if its direction is enabled. An accepted call flips that state and runs the
 * OnTransition*Start hook at once. The subclass's _TransitionIn or _TransitionOut then runs on the
 * next Update through a pending flag. Awake saves the local transform for
 * ResetTransitionTransform.
 */
using UnityEngine;

public class WidgetBaseTransition : MonoBehaviour 
{
	public bool transitionInEnabled;
	public bool transitionOutEnabled;

	/// <summary>
	/// Pending requests, set by the public calls and cleared by Update just before the subclass
	/// method runs.
	/// </summary>
	private bool _transitioningIn;
	private bool _transitioningOut;

    private bool _offScreen;
    private bool _onScreen;

    private Vector3 _origPosition;
    private Vector3 _origScale = Vector3.one;
    private Quaternion _origRotation = Quaternion.identity;

    private void Awake()
    {
        // Every widget begins off screen, so the first accepted call must be TransitionIn.
        _offScreen = true;
        _onScreen = false;

        _origPosition = gameObject.transform.localPosition;
        _origScale = gameObject.transform.localScale;
        _origRotation = gameObject.transform.localRotation;
    }
	
	// Use this for initialization
	protected virtual void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (_transitioningIn)
		{
			_transitioningIn = false;
			_TransitionIn();
		}
		if (_transitioningOut)
		{
			_transitioningOut = false;
			_TransitionOut();
		}
	}
	
	public void TransitionIn()
	{
        if (transitionInEnabled && _offScreen)
        {
            _offScreen = false;
            _onScreen = true;
            _transitioningIn = true;
            
            OnTransitionInStart();
        }
	}

    public void TransitionOut()
    {
        if (transitionOutEnabled && _onScreen)
        {
            _onScreen = false;
            _offScreen = true;
            _transitioningOut = true;

            OnTransitionOutStart();
        }
    }

    public void GetTransitionInTime(TransitionTimeArgs args)
    {
        if (transitionInEnabled)
        {
            float val = _GetTransInTime();
            // Only ever raises args.time, so passing one args object to several components leaves
            // the largest value. Starting from 0, times of 0.5, 1.2 and 0.8 give 1.2.
            if (val > args.time)
            {
                args.time = val;
            }
        }
    }

    public void GetTransitionOutTime(TransitionTimeArgs args)
    {
        if (transitionOutEnabled)
        {
            float val = _GetTransOutTime();
            if (val > args.time)
            {
                args.time = val;
            }
        }
    }

    public void ResetTransitionTransform()
    {
        gameObject.transform.localPosition = _origPosition;
        gameObject.transform.localRotation = _origRotation;
        gameObject.transform.localScale = _origScale;
    }

    protected virtual float _GetTransInTime()
    {
        return 0f;
    }

    protected virtual float _GetTransOutTime()
    {
        return 0f;
    }

    protected virtual void OnTransitionInStart()
    {
    }

    protected virtual void OnTransitionOutStart()
    {
    }
	
	protected virtual void _TransitionOut()
	{
	}

    protected virtual void _TransitionIn()
	{
	}
}
