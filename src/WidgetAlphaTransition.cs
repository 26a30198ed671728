/*
 * Fades the UIPanel on this object by tweening its alpha with iTween.ValueTo, which calls
 * UpdateAlpha with the current value on each step. Transition in sets the alpha to alphaInStart as
 * soon as the request is accepted, then tweens to alphaInEnd on the next frame. Transition out
 * tweens from alphaOutStart to alphaOutEnd. Both fades ignore the time scale, and each reported
 * time is delay plus duration.
 */
using UnityEngine;

[AddComponentMenu("SYVEVO/UI/AlphaTransition")]
public class WidgetAlphaTransition : WidgetBaseTransition
{
	public float alphaInTime = 1f;
	public float alphaInStart = 1f;
	public float alphaInEnd = 1f;
    public float alphaInDelay;
	
	public float alphaOutTime = 1f;
    public float alphaOutStart = 1f;
    public float alphaOutEnd = 1f;
    public float alphaOutDelay;

    private UIPanel _alphaPanel;

    protected override void Start()
    {
        base.Start();
        if (transitionInEnabled || transitionOutEnabled)
        {
            _alphaPanel = gameObject.GetComponent<UIPanel>();
        }
    }

    protected override void OnTransitionInStart()
    {
        // Looks the panel up again here, because TransitionIn can be called after Awake but before
        // Start has run.
        if (_alphaPanel == null)
        {
            if( transitionInEnabled || transitionOutEnabled)
		    {
			    _alphaPanel = gameObject.GetComponent<UIPanel>();
		    }
        }
        UpdateAlpha(alphaInStart);
    }

    protected override void _TransitionIn()
	{
		iTween.ValueTo(gameObject,iTween.Hash("from",alphaInStart,
		                                                "to",alphaInEnd,
		                                                "time",alphaInTime,
                                                        "delay",alphaInDelay,
		                                                "onupdate","UpdateAlpha",
                                                        "onupdatetarget",gameObject,
                                                        "ignoretimescale",true));
		
	}
	
    protected override void _TransitionOut()
    {
		iTween.ValueTo(gameObject,iTween.Hash("from",alphaOutStart,
		                                                "to",alphaOutEnd,
		                                                "time",alphaOutTime,
                                                        "delay", alphaOutDelay,
		                                                "onupdate","UpdateAlpha",
                                                        "onupdatetarget", gameObject,
                                                        "ignoretimescale",true));
    }

    /// <summary>
    /// Called by name through the onupdate and onupdatetarget entries, so it requires a UIPanel on
    /// this object.
    /// </summary>
    private void UpdateAlpha(float val)
    {
        _alphaPanel.alpha = val;
    }

    protected override float _GetTransInTime()
    {
        // Example: a delay of 0.5 and a time of 1 report 1.5 seconds.
        return alphaInDelay + alphaInTime;
    }

    protected override float _GetTransOutTime()
    {
        return alphaOutDelay + alphaOutTime;
    }
}
