/*
 * Moves this object's transform as a widget transition, using two paused GoKit position tweens
 * built in Start. The in tween is a from-tween that starts at positionInFrom and ends where the
 * transform sits. The out tween moves to positionOutTo, and either tween can be relative through
 * its flag. The transition hooks restart a tween from its beginning, and the time getters return
 * delay plus duration: outDelay 0.25 with outTime 1 gives 1.25.
 */
using UnityEngine;


public class GoKitPositionTransitionComponent : WidgetBaseTransition
{
	public bool inRelative, outRelative; // should transition be relative to current position anchor
	public Vector3 positionInFrom, positionOutTo; // position we are transitioning to at the anchor
	public float inDelay, outDelay; // delay before transitioning
	public float inTime = 1, outTime = 1; // time of transition
	public GoEaseType inCurve, outCurve; // movement easy function	
	public bool timeScaleIndependent;
	
	private GoTween _inTween, _outTween;
	
	#region MonoBehavior
	protected override void Start()
	{
		base.Start();
		BuildTweens();
	}
	
	void BuildTweens()
	{
		Vector3 positionIn = positionInFrom;
		if (inRelative)
		{
			// A relative in offset is negated before use, so inRelative with positionInFrom (0,
			// 100, 0) passes (0, -100, 0) to the tween.
			positionIn *= -1;
		}
		var inPropList = new PositionTweenProperty(positionIn, inRelative);
		var inConfig = new GoTweenConfig();
		inConfig.setDelay(inDelay);
		inConfig.startPaused();
		inConfig.setEaseType(inCurve);
		inConfig.addTweenProperty(inPropList);
		inConfig.setIsFrom();
		if (timeScaleIndependent)
		{
			inConfig.setUpdateType(GoUpdateType.TimeScaleIndependentUpdate);
		}
		_inTween = new GoTween( gameObject.transform, inTime, inConfig );
		// Not removed on completion, so later transitions can replay it; OnDestroy takes both
		// tweens out of Go.
		_inTween.autoRemoveOnComplete = false;
		
		Vector3 positionOut = positionOutTo;
		var outPropList = new PositionTweenProperty(positionOut, outRelative);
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
	
	protected override float _GetTransOutTime()
	{
		return outDelay + outTime;
	}
	#endregion
}
