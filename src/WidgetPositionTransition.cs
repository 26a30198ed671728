/*
 * Moves the widget in local space with iTween.MoveTo, ignoring the time scale. Transition in snaps
 * to transInStartPosition when the request is accepted, again on the next frame when the tween is
 * created, and once more when the delay ends, through the onstart callback. It then moves to
 * transInEndPosition. Transition out jumps to transOutStartPosition only when its tween begins,
 * then moves to transOutEndPosition. Each reported time is delay plus duration.
 */
using UnityEngine;

[AddComponentMenu("SYVEVO/UI/PositionTransition")]
public class WidgetPositionTransition : WidgetBaseTransition 
{
	public float positionInTime = 1f;
	public iTween.EaseType positionInEaseType = iTween.EaseType.easeOutCubic;
    public float positionInDelay;
	
	public float positionOutTime = 1f;
	public iTween.EaseType positionOutEaseType = iTween.EaseType.easeOutCubic;
    public float positionOutDelay;

    public Vector3 transInStartPosition;
    public Vector3 transInEndPosition;
    public Vector3 transOutStartPosition;
    public Vector3 transOutEndPosition;

	protected override void Start()
	{
        base.Start();
	}

    protected override void OnTransitionInStart()
    {
        // Start the transition by setting the widget to the start position
        gameObject.transform.localPosition = transInStartPosition;
    }

    protected override void _TransitionIn()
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
                                               "onstarttarget", gameObject,
                                               "ignoretimescale", true));
    }

    protected override void _TransitionOut()
	{
        iTween.MoveTo(gameObject, iTween.Hash("position", transOutEndPosition,
                                       "isLocal", true,
                                       "easetype", positionOutEaseType,
                                       "time", positionOutTime,
                                       "delay", positionOutDelay,
                                       "onstart", "OnStartPositionOut",
                                       "onstarttarget", gameObject,
                                       "ignoretimescale", true));
    }

    /// <summary>
    /// Called by name from iTween through onstart and onstarttarget once the delay ends, so the
    /// move always begins from the configured start.
    /// </summary>
    private void OnStartPositionIn()
    {
		gameObject.transform.localPosition = transInStartPosition;
    }

    private void OnStartPositionOut()
    {
		// Until this runs, the widget stays where it was during the out delay.
		gameObject.transform.localPosition = transOutStartPosition;
    }

    protected override float _GetTransInTime()
    {
        // Example: a delay of 0.25 and a time of 1 report 1.25 seconds.
        return positionInDelay + positionInTime;
    }

    protected override float _GetTransOutTime()
    {
        return positionOutDelay + positionOutTime;
    }
}
