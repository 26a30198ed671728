using UnityEngine;

/// <summary>
/// Tweens one colour, or only its alpha, across this object and every sprite and label under it,
/// through the CurrentColor property.
/// </summary>
public class GoKitColorUISpriteTransitionComponent : WidgetBaseTransition
{
    //The amount of time to wait before starting the tween (in seconds)
    public float inDelay;
    public float outDelay;

    //The amount of time to tween
    public float inTime = 1.0f;
    public float outTime = 1.0f;

    //The curve type to use for the tween
    public GoEaseType inCurve;
    public GoEaseType outCurve;

    private GoTween _inTween;
    private GoTween _outTween;

    //The color to tween to
    public Color inFrom = Color.white;
    public Color outTo = Color.white;
    public Color currentColor = Color.white;
    public bool timeScaleIndependent;

    //make sure the alpha is the only thing lerped
    public bool alphaOnly;

    /// <summary>
    /// The tweens write this property by name, and each write pushes the colour to all children.
    /// </summary>
    public Color CurrentColor
    {
        get { return currentColor; }
        set
        {
            currentColor = value;
            ChangeChildrenColors();
        }
    }

    protected override void Start()
	{
        base.Start();

        BuildTweens();
	}
	
    private void BuildTweens()
    {
        //Create a color tween property
        ColorTweenProperty colorProperty = new ColorTweenProperty("CurrentColor", inFrom, false);

        //Create a tween configuration
        GoTweenConfig tweenConfig = new GoTweenConfig();
        
        // The delay belongs to the tween config, so _GetTransInTime adds it to the length.
        tweenConfig.setDelay(inDelay);
        tweenConfig.startPaused();

        //specify the ease type to use for this tween using the curveType variable
        tweenConfig.setEaseType(inCurve);

        //add the tween property to the tween
        tweenConfig.addTweenProperty(colorProperty);
        // A "from" tween runs from inFrom to the value CurrentColor has at creation. A white
        // default fades from inFrom back to white.
        tweenConfig.setIsFrom();

        if (timeScaleIndependent)
        {
            tweenConfig.setUpdateType(GoUpdateType.TimeScaleIndependentUpdate);
        }

        //Create the tween
        _inTween = new GoTween(this, inTime, tweenConfig);


        _inTween.autoRemoveOnComplete = false;

        ColorTweenProperty colorProperty2 = new ColorTweenProperty("CurrentColor", outTo, false);

        //Create a tween configuration
        GoTweenConfig tweenConfig2 = new GoTweenConfig();

        tweenConfig2.setDelay(outDelay);
        tweenConfig2.startPaused();

        //specify the ease type to use for this tween using the curveType variable
        tweenConfig2.setEaseType(outCurve);

        //add the tween property to the tween
        tweenConfig2.addTweenProperty(colorProperty2);

        if (timeScaleIndependent)
        {
            tweenConfig2.setUpdateType(GoUpdateType.TimeScaleIndependentUpdate);
        }

        //Create the tween
        _outTween = new GoTween(this, outTime, tweenConfig2);


        _outTween.autoRemoveOnComplete = false;


        Go.addTween(_inTween);

        Go.addTween(_outTween);
        

        // Seeking to 0 applies the starting values at once, so the widget starts at inFrom before
        // it is ever shown. The in tween goes last, so its value wins.
        _outTween.goTo(0); //this does the seek magic
        _inTween.goTo(0);
    }

    private void ChangeChildrenColors()
    {
        //children UISprites
        UISprite parentSprite = gameObject.GetComponent<UISprite>();
        // Unity's GetComponentsInChildren includes the object itself, so the object can be
        // coloured twice; the result is the same.
        if (parentSprite != null)
        {
            parentSprite.color = SetColorHelper(parentSprite.color);
        }
        UISprite[] childSprites = gameObject.GetComponentsInChildren<UISprite>();
        foreach (UISprite s in childSprites)
        {
            s.color = SetColorHelper(s.color);
        }
        //children UILabels
        UILabel label = gameObject.GetComponent<UILabel>();
        if (label != null)
        {
            label.color = SetColorHelper(label.color);
        }
        
        UILabel[] childLabels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel l in childLabels)
        {
            l.color = SetColorHelper(l.color);
        }

        tk2dSprite tk2dSpriteCom = gameObject.GetComponent<tk2dSprite>();
        if(tk2dSpriteCom != null)
        tk2dSpriteCom.color = SetColorHelper(tk2dSpriteCom.color);
        
        tk2dSprite[] childtk2dSprites = gameObject.GetComponentsInChildren<tk2dSprite>();
        foreach (tk2dSprite s in childtk2dSprites)
        {
            s.color = SetColorHelper(s.color);
        }
    }

    

    /// <summary>
    /// With alphaOnly, each child keeps its own RGB and takes only the alpha. Example: red with
    /// current alpha 0.3 gives red at 0.3.
    /// </summary>
    private Color SetColorHelper(Color origColor)
    {
        if (alphaOnly)
        {
            origColor.a = currentColor.a;
            return origColor;
        }
        else
        {
            return currentColor;
        }
    }

    public Color GetStartingColor(Color origColor)
    {
        if (alphaOnly)
        {
            origColor.a = inFrom.a;
            return origColor;
        }
        else
        {
            return inFrom;
        }
    }

    /// <summary>
    /// The tweens were added to Go globally, so they must be removed or they go on writing to a
    /// destroyed object.
    /// </summary>
    void OnDestroy()
    {
        Go.removeTween(_outTween);
        Go.removeTween(_inTween);
    }

    protected override void _TransitionIn()
    {
        // Rewinding and playing restarts the tween from the beginning even after a previous run
        // completed.
        _inTween.goToAndPlay(0); //restore the tween
        _inTween.rewind(false);
        _inTween.play();
    }

    protected override void _TransitionOut()
    {
        _outTween.goToAndPlay(0); //restore the tween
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
}
