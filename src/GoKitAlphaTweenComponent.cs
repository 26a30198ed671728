using UnityEngine;

/// <summary>
/// Builds an NGUI widget alpha tween and schedules it on the flow owned by the
/// GoKitTweenFlowComponent on this object.
/// </summary>
[AddComponentMenu("SYVEVO/GoKit/Alpha Tween")]
[RequireComponent(typeof(GoKitTweenFlowComponent))]
public class GoKitAlphaTweenComponent : MonoBehaviour 
{
    //The amount of time to wait before starting the tween (in seconds)
    public float startingTime = 0.0f;

    //The amount of time to tween
    public float tweenTime = 1.0f;

    //The curve type to use for the tween
    public GoEaseType curveType;

    //The ending alpha value
    [Range(0.0f, 1.0f)]
    public float endAlpha;

    public bool isTimeScaleIndependent;

    //Private variables
    private GoTween _alphaTween;
    /// <summary>
    /// The tween drives the UIWidget's "alpha" property through reflection, so a UIWidget is
    /// required on this object.
    /// </summary>
    private UIWidget _widget;


    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods are called the first time.
    /// </summary>
    void Start()
    {
        _widget = GetComponent<UIWidget>();
        
        //Create an alpha tween property
        FloatTweenProperty alphaProperty = new FloatTweenProperty("alpha", this.endAlpha, false);

        //Create a tween configuration
        GoTweenConfig tweenConfig = new GoTweenConfig();

        //add the tween property to the tween
        tweenConfig.addTweenProperty(alphaProperty);

        //specify the ease type to use for this tween using the curveType variable
        tweenConfig.setEaseType(curveType);

        if (isTimeScaleIndependent)
        {
            tweenConfig.setUpdateType(GoUpdateType.TimeScaleIndependentUpdate);
        }

        //Create the tween
        _alphaTween = new GoTween(_widget, tweenTime, tweenConfig);


        // Kept after it completes so the flow can replay or rewind it.
        _alphaTween.autoRemoveOnComplete = false;



        GoTweenFlow flow = GetComponent<GoKitTweenFlowComponent>().flow;
        // startingTime is the offset inside the flow, not a real delay. Tweens inserted at 0 and
        // 0.5 start half a second apart when the flow plays.
        flow.insert(startingTime, _alphaTween);

    }


    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void Update()
    {
        
    }
}
