/*
 * Fades a fill value between two targets as a widget transition. Start builds two paused GoKit
 * tweens that drive CurrentFill on this component, one toward fillInTo and one toward fillOutTo.
 * _TransitionIn and _TransitionOut restart the matching tween from its beginning. The time getters
 * report delay plus duration, so the base transition can wait the right amount. Both tweens stay
 * registered until OnDestroy.
 */
using UnityEngine;

public class GoKitFillSpriteTransitionComponent : WidgetBaseTransition
{
	public float fillOutTo = 1;
	public float fillInTo = 0;
	public float inDelay, outDelay;
	public float inTime = 1, outTime = 1;
	public GoEaseType inCurve, outCurve;
	public bool timeScaleIndependent;
	
	private GoTween _inTween, _outTween;
	/// <summary>
	/// Starts at 1 and is written by the tweens through the CurrentFill setter.
	/// </summary>
	public float _currentFill = 1;
	
	#region BaseTransition
	
	public float CurrentFill
	{
		get { return _currentFill; }
		set
		{
			_currentFill = value;
			ChangeChildrenFills();
		}
	}
	
	protected override void Start ()
	{
		base.Start();
		BuildTweens();
	}
	
	void OnDestroy()
	{
		Go.removeTween(_outTween);
		Go.removeTween(_inTween);
	}
	
	void BuildTweens()
	{
		// The tween finds its target by property name, so this string must keep matching
		// CurrentFill.
		var inPropList = new FloatTweenProperty("CurrentFill", fillInTo);
		var inConfig = new GoTweenConfig();
		inConfig.setDelay(inDelay);
		inConfig.startPaused();
		inConfig.setEaseType(inCurve);
		inConfig.addTweenProperty(inPropList);
		if (timeScaleIndependent)
		{
			inConfig.setUpdateType(GoUpdateType.TimeScaleIndependentUpdate);
		}
		_inTween = new GoTween( this, inTime, inConfig );
		// Kept after completion so the same tween can be replayed on every transition; OnDestroy
		// removes it instead.
		_inTween.autoRemoveOnComplete = false;

		var outPropList = new FloatTweenProperty("CurrentFill", fillOutTo);
		var outConfig = new GoTweenConfig();
		outConfig.setDelay(outDelay);
		outConfig.startPaused();
		outConfig.setEaseType(outCurve);
		outConfig.addTweenProperty(outPropList);
		if (timeScaleIndependent)
		{
			outConfig.setUpdateType(GoUpdateType.TimeScaleIndependentUpdate);
		}
		_outTween = new GoTween(this, outTime, outConfig);
		_outTween.autoRemoveOnComplete = false;

		Go.addTween(_inTween);
		Go.addTween(_outTween);
		_outTween.goTo(0);
		_inTween.goTo(0);
		
	}

	void ChangeChildrenFills()
	{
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
