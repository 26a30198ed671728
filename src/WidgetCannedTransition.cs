/*
 * Plays animation clips through this object's legacy Animation component. The in clip starts as
 * soon as TransitionIn is accepted, through OnTransitionInStart, and the out clip starts on the
 * frame after TransitionOut. Reported times are the clip lengths.
 */
using UnityEngine;

using Object = UnityEngine.Object;

[ AddComponentMenu( "SYVEVO/UI/CannedTransition" ) ]
public class WidgetCannedTransition : WidgetBaseTransition
{
    public AnimationClip transInAnim;
    public AnimationClip transOutAnim;
    private Animation transCannedAnimation;
	
	protected override void Start()
	{
        base.Start();
        transCannedAnimation = gameObject.animation;
	}
	
    protected override void OnTransitionInStart()
    {
        // Covers a TransitionIn that arrives before Start has run.
        if (transCannedAnimation == null)
        {
            transCannedAnimation = gameObject.animation;
        }
        transCannedAnimation.Play(transInAnim.name);
    }

    protected override void _TransitionIn()
	{
	}
	
    protected override void _TransitionOut()
    {
        transCannedAnimation.Play(transOutAnim.name);
    }

    protected override float _GetTransInTime()
    {
        return transInAnim.length;
    }

    protected override float _GetTransOutTime()
    {
        return transOutAnim.length;
    }
}
