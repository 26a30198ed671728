/*
 * Combines position, scale, alpha and canned-animation transitions in one component, each turned
 * on by its own flags, without the on/off-screen tracking of WidgetBaseTransition. TransitionIn
 * and TransitionOut only set a pending flag, and TransitionIn also snaps the enabled start
 * position and scale. Update starts the tweens on the next frame. When a direction uses a canned
 * animation, the clip replaces that direction's position and scale tweens, while the alpha fade
 * runs either way. These iTween calls carry no ignoretimescale entry, unlike the separate
 * Widget*Transition components.
 */
using UnityEngine;

public class WidgetTransition : MonoBehaviour 
{
	//use this to have a widget transition in or out when the TransitionIn function is called
	
	public bool transInPositionEnabled;
	public float positionInTime = 1f;
	public iTween.EaseType positionInEaseType = iTween.EaseType.easeOutCubic;
    public float positionInDelay;
    public Vector3 transInStartPosition;
    public Vector3 transInEndPosition;

	public bool transOutPositionEnabled;
	public float positionOutTime = 1f;
	public iTween.EaseType positionOutEaseType = iTween.EaseType.easeOutCubic;
    public float positionOutDelay;
    public Vector3 transOutStartPosition;
    public Vector3 transOutEndPosition;

	public bool transInScaleEnabled;
	public float scaleInTime = 1f;
	public Vector3 transInStartScale = Vector3.one;
	public Vector3 transInEndScale = Vector3.one;
	public iTween.EaseType scaleInEaseType = iTween.EaseType.easeOutCubic;
	public float scaleInDelay;
	/// <summary>
	/// This flag is checked only on the way in. The out scale tween starts from the current scale
	/// until OnStartScaleOut sets transOutStartScale after the delay.
	/// </summary>
	public bool initializeAtStartScale;
	
	public bool transOutScaleEnabled;
	public float scaleOutTime = 1f;
	public Vector3 transOutStartScale = Vector3.one;
	public Vector3 transOutEndScale = Vector3.one;
	public iTween.EaseType scaleOutEaseType = iTween.EaseType.easeOutCubic;
	public float scaleOutDelay;
	
	public bool transInRotationEnabled;
	public float rotationInTime = 1f;
	public iTween.EaseType rotationInEaseType = iTween.EaseType.easeOutCubic;
    public float rotationInDelay;
    public float transInStartRotation;
    public float transInEndRotation;

	public bool transOutRotationEnabled;
	public float rotationOutTime = 1f;
	public iTween.EaseType rotationOutEaseType = iTween.EaseType.easeOutCubic;
	public float rotationOutDelay;
    public float transOutStartRotation;
    public float transOutEndRotation;
	
	public bool transInAlphaEnabled;
	public float alphaInTime = 1f;
	public float alphaInStart = 1f;
	public float alphaInEnd = 1f;
    public float alphaInDelay;
	
	public bool transOutAlphaEnabled;
	public float alphaOutTime = 1f;
	public float alphaOutStart = 1f;
	public float alphaOutEnd = 1f;
	public float alphaOutDelay;
	
	/// <summary>
	/// When either flag is set, that direction plays its clip through the legacy Animation
	/// component fetched in Start, so both the component and the clip must exist.
	/// </summary>
	public bool useCannedTransitionInAnimation;
	public bool useCannedTransitionOutAnimation;
    public AnimationClip transInAnim;
    public AnimationClip transOutAnim;
    private Animation transCannedAnimation;
	
	/// <summary>
	/// Pending requests consumed by Update. Repeated calls in one frame start a single set of
	/// tweens.
	/// </summary>
	private bool _transitioningIn;
	private bool _transitioningOut;
	
	private UIPanel _alphaPanel;

	void Start()
	{
		transCannedAnimation = gameObject.animation;
		
		// The panel is fetched only when an alpha flag is set, so UpdateAlpha works only with one
		// of those flags and a UIPanel on this object.
		if( transInAlphaEnabled || transOutAlphaEnabled )
		{
			_alphaPanel = gameObject.GetComponent<UIPanel>();
		}
	}
	
	void Update () 
	{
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
		// Unlike WidgetBaseTransition, nothing blocks a repeated call, so each call starts new
		// tweens on the next frame.
		_transitioningIn = true;
		
		// Start the transition by setting the widget to the start position
		if( transInPositionEnabled )
		{
			gameObject.transform.localPosition = transInStartPosition;
		}
	
		// Start the transition by setting the widget to the start scale
		if( transInScaleEnabled && initializeAtStartScale )
		{
			gameObject.transform.localScale = transInStartScale;
		}
	}
	
    private void _TransitionIn()
	{
        // The canned clip replaces position and scale for this direction, so their enabled flags
        // are ignored here.
        if (useCannedTransitionInAnimation)
        {
			Debug.Log("transition in");
            transCannedAnimation.Play(transInAnim.name);
        }
        else
        {
			if( transInPositionEnabled )
			{
				// Start the transition by setting the widget to the start position
				gameObject.transform.localPosition = transInStartPosition;
				
				// Tween the widget to the end position
				iTween.MoveTo(gameObject, iTween.Hash("position", transInEndPosition,
				                                               "isLocal", true,
				                                               "easetype", positionInEaseType,
				                                               "time", positionInTime,
															   "delay", positionInDelay,
				                                               "onstart", "OnStartPositionIn",
				                                               "onstarttarget", gameObject));
			}
			
			if( transInScaleEnabled )
			{
				// Start the transition by setting the widget to the start scale
				if( initializeAtStartScale )
				{
					gameObject.transform.localScale = transInStartScale;
				}
				
				// Tween the widget to the end scale
				iTween.ScaleTo(gameObject, iTween.Hash("scale", transInEndScale,
				                                       "easetype", scaleInEaseType,
				                                       "time", scaleInTime,
                                                       "delay", scaleInDelay,
				                                       "onstart", "OnStartScaleIn",
				                                       "onstarttarget", gameObject));
			}
        }
		
		// The fade sits outside the canned branch, so it runs alongside a canned clip.
		if( transInAlphaEnabled )
		{
			// ValueTo calls UpdateAlpha by name on this object on each step, passing a value
			// moving from alphaInStart to alphaInEnd after alphaInDelay.
			iTween.ValueTo(gameObject,iTween.Hash("from",alphaInStart,
			                                                "to",alphaInEnd,
			                                                "time",alphaInTime,
			                                                "delay",alphaInDelay,
			                                                "onupdate","UpdateAlpha",
			                                                "onupdatetarget",gameObject));
		}
		
	}
	
	public void TransitionOut()
	{
		// Nothing is snapped here. The out position and scale starts are applied only by the
		// onstart callbacks when those tweens begin.
		_transitioningOut = true;
	}
	
    private void _TransitionOut()
	{
		if( useCannedTransitionOutAnimation )
        {
            transCannedAnimation.Play(transOutAnim.name);
        }
        else
        {
			if( transOutPositionEnabled )
			{
				// Tween the widget to the end position
				iTween.MoveTo(gameObject, iTween.Hash("position", transOutEndPosition,
				                                               "isLocal", true,
				                                               "easetype", positionOutEaseType,
				                                               "time", positionOutTime,
				                                               "delay", positionOutDelay,
				                                               "onstart", "OnStartPositionOut",
				                                               "onstarttarget", gameObject));
			}
			
			if( transOutScaleEnabled )
			{
				// Tween the widget to the end scale
				iTween.ScaleTo(gameObject, iTween.Hash("scale", transOutEndScale,
				                                       "easetype", scaleOutEaseType,
				                                       "time", scaleOutTime,
                                                       "delay", scaleOutDelay,
				                                       "onstart", "OnStartScaleOut",
				                                       "onstarttarget", gameObject));
			}
		}
		
		if( transOutAlphaEnabled )
		{
			iTween.ValueTo(gameObject,iTween.Hash("from",alphaOutStart,
			                                                "to",alphaOutEnd,
			                                                "time",alphaOutTime,
                                                            "delay", alphaOutDelay,
			                                                "onupdate","UpdateAlpha",
                                                            "onupdatetarget", gameObject));
		}
    }
	
	private void UpdateAlpha( float val )
	{
		// Reached only through the ValueTo onupdate entries, which run only when an alpha flag is
		// set.
		_alphaPanel.alpha = val;
	}

    private void OnStartScaleIn()
    {
		// Called by name through onstart after a tween's delay. It re-applies transInStartScale
		// even when initializeAtStartScale is off, so a delayed scale-in jumps to that scale when
		// the tween begins.
		gameObject.transform.localScale = transInStartScale;
    }

    private void OnStartPositionIn()
    {
		gameObject.transform.localPosition = transInStartPosition;
    }

    private void OnStartRotationIn()
    {
    }

    private void OnStartScaleOut()
    {
		// Until the out tween starts, the widget keeps its current scale during scaleOutDelay. It
		// then jumps to transOutStartScale.
		gameObject.transform.localScale = transOutStartScale;
    }

    private void OnStartPositionOut()
    {
		gameObject.transform.localPosition = transOutStartPosition;
    }

    private void OnStartRotationOut()
    {
    }
}
