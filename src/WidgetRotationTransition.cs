/*
 * Rotates the widget with iTween.RotateAdd, which adds the difference between the end and start
 * Euler angles instead of aiming at an absolute rotation. Each direction first sets the local
 * rotation to its start angles, so the added amount ends on the end angles. Transition in also
 * sets its start as soon as the request is accepted. The onstart callbacks set the start again
 * when each tween begins after its delay. Both tweens ignore the time scale.
 */
using UnityEngine;

[AddComponentMenu("SYVEVO/UI/RotationTransition")]
public class WidgetRotationTransition : WidgetBaseTransition 
{
	public float rotationInTime = 1f;
	public iTween.EaseType rotationInEaseType = iTween.EaseType.easeOutCubic;
    public float rotationInDelay;
	
	public float rotationOutTime = 1f;
	public iTween.EaseType rotationOutEaseType = iTween.EaseType.easeOutCubic;
	public float rotationOutDelay;

    public Vector3 transInStartRotation;
    public Vector3 transInEndRotation;
    public Vector3 transOutStartRotation;
    public Vector3 transOutEndRotation;


	protected override void Start()
	{
        base.Start();
	}

    protected override void OnTransitionInStart()
    {
        // Start the transition by setting the widget to the start rotation
        gameObject.transform.localRotation = Quaternion.Euler(transInStartRotation);
	}

    protected override void _TransitionIn()
    {
        // Start the transition by setting the widget to the start rotation
        gameObject.transform.localRotation = Quaternion.Euler(transInStartRotation);

        // Tween the widget to the end rotation
        Vector3 rotationDiff = transInEndRotation - transInStartRotation;
        iTween.RotateAdd(gameObject, iTween.Hash("amount", rotationDiff,
            "isLocal", true,
            "easetype", rotationInEaseType,
            "time", rotationInTime,
            "delay", rotationInDelay,
            "onstart", "OnStartRotationIn",
            "onstarttarget", gameObject,
            "ignoretimescale", true));
	}
	
    protected override void _TransitionOut()
	{
        // A widget not already at transOutStartRotation snaps to it here, before the out delay
        // begins.
        gameObject.transform.localRotation = Quaternion.Euler(transOutStartRotation);
        Vector3 rotationDiff = transOutEndRotation - transOutStartRotation;
        iTween.RotateAdd(gameObject, iTween.Hash("amount", rotationDiff,
                                       "isLocal", true,
                                       "easetype", rotationOutEaseType,
                                       "time", rotationOutTime,
                                       "delay", rotationOutDelay,
                                       "onstart", "OnStartRotationOut",
                                       "onstarttarget", gameObject,
                                       "ignoretimescale", true));
    }

    private void OnStartRotationIn()
    {
		// Re-applying the start when the tween begins keeps the added amount anchored to the
		// configured start angles.
		gameObject.transform.localRotation = Quaternion.Euler(transInStartRotation);
    }

    private void OnStartRotationOut()
    {
		gameObject.transform.localRotation = Quaternion.Euler(transOutStartRotation);
    }

    protected override float _GetTransInTime()
    {
        // Example: a delay of 0.5 and a time of 0.75 report 1.25 seconds.
        return rotationInDelay + rotationInTime;
    }

    protected override float _GetTransOutTime()
    {
        return rotationOutDelay + rotationOutTime;
    }
}
