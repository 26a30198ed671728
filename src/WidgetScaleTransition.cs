/*
 * Scales the widget with iTween.ScaleTo toward transInEndScale or transOutEndScale, ignoring the
 * time scale. With initializeAtStartScale set, the start scale is applied as soon as TransitionIn
 * is accepted and again when each tween is created. Without it, each tween starts from whatever
 * scale the widget has. The onstart callbacks set the start scale anyway when each tween begins
 * after its delay, whatever initializeAtStartScale is.
 */
using UnityEngine;

[AddComponentMenu("SYVEVO/UI/ScaleTransition")]
public class WidgetScaleTransition : WidgetBaseTransition 
{
	public float scaleInTime = 1f;
	public Vector3 transInStartScale = Vector3.one;
	public Vector3 transInEndScale = Vector3.one;
	public iTween.EaseType scaleInEaseType = iTween.EaseType.easeOutCubic;
	public float scaleInDelay;
	/// <summary>
	/// Controls only the immediate snaps in OnTransitionInStart, _TransitionIn and _TransitionOut,
	/// not the onstart callbacks.
	/// </summary>
	public bool initializeAtStartScale;
	
	public float scaleOutTime = 1f;
	public Vector3 transOutStartScale = Vector3.one;
	public Vector3 transOutEndScale = Vector3.one;
	public iTween.EaseType scaleOutEaseType = iTween.EaseType.easeOutCubic;
	public float scaleOutDelay;

	protected override void Start()
	{
        base.Start();
	}

    protected override void OnTransitionInStart()
    {
        // Start the transition by setting the widget to the start scale
		if( initializeAtStartScale )
		{
			gameObject.transform.localScale = transInStartScale;
		}
	}

    protected override void _TransitionIn()
	{
		if( initializeAtStartScale )
		{
			// Start the transition by setting the widget to the start scale
			gameObject.transform.localScale = transInStartScale;
		}
		
		// Tween the widget to the end scale
		iTween.ScaleTo(gameObject, iTween.Hash("scale", transInEndScale,
		                                       "easetype", scaleInEaseType,
		                                       "time", scaleInTime,
                                               "delay", scaleInDelay,
		                                       "onstart", "OnStartScaleIn",
		                                       "onstarttarget", gameObject,
                                               "ignoretimescale",true));
	}
	
    protected override void _TransitionOut()
	{
		if( initializeAtStartScale )
		{
			// Start the transition by setting the widget to the start scale
			gameObject.transform.localScale = transOutStartScale;
		}
		
		// Tween the widget to the end scale
		iTween.ScaleTo(gameObject, iTween.Hash("scale", transOutEndScale,
		                                       "easetype", scaleOutEaseType,
		                                       "time", scaleOutTime,
                                               "delay", scaleOutDelay,
		                                       "onstart", "OnStartScaleOut",
		                                       "onstarttarget", gameObject,
                                               "ignoretimescale",true));
    }

    /// <summary>
    /// Runs when the delay ends. With a delay of 0.5 and initializeAtStartScale off, the widget
    /// keeps its current scale for 0.5 seconds and then jumps to transInStartScale.
    /// </summary>
    private void OnStartScaleIn()
    {
		gameObject.transform.localScale = transInStartScale;
    }

    private void OnStartScaleOut()
    {
		gameObject.transform.localScale = transOutStartScale;
    }

    protected override float _GetTransInTime()
    {
        // Example: a delay of 0.2 and a time of 1 report 1.2 seconds.
        return scaleInDelay + scaleInTime;
    }

    protected override float _GetTransOutTime()
    {
        return scaleOutDelay + scaleOutTime;
    }
}
