/*
 * Scales this object's transform as a widget transition, with two paused GoKit scale tweens built
 * in Start. By default the in tween is a from-tween that starts at scaleInFrom and ends at the
 * current scale; with reverseInScale it scales toward scaleInFrom instead. The out tween scales
 * toward scaleOutTo. Both tweens stay registered for replay until OnDestroy.
 */
using UnityEngine;

public class GoKitScaleTransitionComponent : WidgetBaseTransition
{	
	public Vector3 scaleInFrom = Vector3.one, scaleOutTo = Vector3.one; // point of origin for scale, and ending point
	public float inDelay, outDelay; // wait time until scale occurs
	public float inTime = 1, outTime = 1; // time it takes to scale
	public GoEaseType inCurve, outCurve; // scale easy function
	public bool reverseInScale; // if true, transition will be reverse, and vice versa
	public bool timeScaleIndependent;
	
	private GoTween _inTween, _outTween;
	
	#region BaseTransition
	protected override void Start()
	{
		base.Start();
		BuildTweens();
	}
	
	void BuildTweens()
	{
		
		var inPropList = new ScaleTweenProperty(scaleInFrom);
		var inConfig = new GoTweenConfig();
		inConfig.setDelay(inDelay);
		inConfig.startPaused();
		inConfig.setEaseType(inCurve);
		inConfig.addTweenProperty(inPropList);
		// reverseInScale flips the in tween's direction. Unset, a scaleInFrom of (0, 0, 0) grows
		// the object up to its current scale; set, it shrinks the object down to zero.
		if(!reverseInScale)
		{
			inConfig.setIsFrom();
		}
		if (timeScaleIndependent)
		{
			inConfig.setUpdateType(GoUpdateType.TimeScaleIndependentUpdate);
		}
		_inTween = new GoTween( gameObject.transform, inTime, inConfig );
		_inTween.autoRemoveOnComplete = false;
		
		
		
		
		var outPropList = new ScaleTweenProperty(scaleOutTo);
		var outConfig = new GoTweenConfig();
		outConfig.setDelay(outDelay);
		outConfig.startPaused();
		outConfig.setEaseType(outCurve);
		outConfig.addTweenProperty(outPropList);
		if (timeScaleIndependent)
		{
			outConfig.setUpdateType(GoUpdateType.TimeScaleIndependentUpdate);
		}
		_outTween = new GoTween(gameObject.transform, outTime, outConfig);
		_outTween.autoRemoveOnComplete = false;

		Go.addTween(_inTween);
		Go.addTween(_outTween);
		_outTween.goTo(0);
		_inTween.goTo(0);
		
	}
	
	void OnDestroy()
	{
		Go.removeTween(_outTween);
		Go.removeTween(_inTween);
	}
	
	
	protected override void _TransitionIn()
	{
		_inTween.goToAndPlay(0);
		_inTween.rewind(false);
		_inTween.play();
	}

	protected override void _TransitionOut()
	{
		_outTween.goToAndPlay(0);
		_outTween.rewind(false);
		_outTween.play();
	}

	protected override float _GetTransInTime()
	{
		return inDelay + inTime;
	}
	
	/// <summary>
	/// Delay plus duration, so outDelay 0.5 with outTime 1 gives 1.5 seconds.
	/// </summary>
	protected override float _GetTransOutTime()
	{
		return outDelay + outTime;
	}
	#endregion
	
}
