/*
 * Plays NGUI tween groups on this object and its children as screen transitions: group 1 plays on
 * transition in and group 2 on transition out. Both directions go through the single UIPlayTween
 * on this object, and its group is switched just before each Play. When transition in is enabled,
 * Start puts the in-group tweeners at their starting values so the widgets show that state before
 * anything plays. Each reported duration is the longest delay plus duration found in that group.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUITransition : WidgetBaseTransition
{
    private UIPlayTween _player;

    public static int IN_GROUP = 1;
    public static int OUT_GROUP = 2;
	
	protected override void Start()
	{
        base.Start();

        _player = gameObject.GetComponent<UIPlayTween>();
		
		if (transitionInEnabled)
		{
			InitializeTransIn();
		}
	}

    private void InitializeTransIn()
	{
        UITweener[] uit = gameObject.GetComponentsInChildren<UITweener>();
        List<UITweener> tweeners = new List<UITweener>(uit);
		
		UITweener t = GetComponent<UITweener>();
        if (t != null) { tweeners.Add(t); }

        // Keeps only the tweeners tagged with the in group, so out-group tweeners are left
        // untouched at startup.
        tweeners = tweeners.FindAll(delegate(UITweener x) { return x.tweenGroup == IN_GROUP; });
        
        foreach (UITweener tween in tweeners)
        {
            // Sampling at factor 0 applies each tweener's starting value right away, without
            // playing it.
            tween.Sample(0, false);
        }
    }

    protected override void _TransitionIn()
    {
		// resetOnPlay is set again on every call, so the same player can be reused for both
		// directions with a fresh start each time.
		_player.resetOnPlay = true;
        _player.tweenGroup = IN_GROUP; 
        _player.Play(true);
    }

   protected override void _TransitionOut()
    {
        _player.resetOnPlay = true;
        _player.tweenGroup = OUT_GROUP;
        _player.Play(true);
    }

    protected override float _GetTransInTime()
    {
        return GetTimeForGroup( IN_GROUP );
    }

    private float GetTimeForGroup( int group )
    {
        UITweener[] uit = gameObject.GetComponentsInChildren<UITweener>();
        List<UITweener> tweeners = new List<UITweener>(uit);

        UITweener t = GetComponent<UITweener>();
        if (t != null) { tweeners.Add(t); }

        tweeners = tweeners.FindAll(delegate(UITweener x) { return x.tweenGroup == group; });

        // With no tweener in the group, the result stays 0. For example, tweeners with delay 0.2
        // and duration 0.5, and with delay 0 and duration 0.6, report 0.7.
        float maxTime = 0;
        foreach (UITweener tween in tweeners)
        {
            float curTime = tween.delay + tween.duration;
            if (curTime > maxTime) maxTime = curTime;
        }
        return maxTime;
    }

    protected override float _GetTransOutTime()
    {
        return GetTimeForGroup(OUT_GROUP);
    }
}
