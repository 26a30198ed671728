using UnityEngine;

/// <summary>
/// Tweens the colour of the chosen kind of renderable to endColor at a point in the shared flow.
/// </summary>
[AddComponentMenu("SYVEVO/GoKit/Color Tween")]
[RequireComponent(typeof(GoKitTweenFlowComponent))]
public class GoKitColorTweenComponent : MonoBehaviour
{
    //The amount of time to wait before starting the tween (in seconds)
    public float startingTime = 0.0f;

    //The amount of time to tween
    public float tweenTime = 1.0f;

    //The curve type to use for the tween
    public GoEaseType curveType;

    //The color to tween to
    public Color endColor;

    //What kind of object are you tweening?
    public ColorTweenType targetObjectType;

    public bool isTimeScaleIndependent;

    //Private variables
    private GoTween _colTween;
    private tk2dTextMesh _mesh;

    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods are called the first time.
    /// </summary>
    void Start()
    {
        // The target stays null if the required component is missing or the type is unmatched, and
        // the tween then has nothing to drive.
        object target = null;
        bool isMaterial = false;
        
        if (targetObjectType == ColorTweenType.sprite2D)
        {
            target = GetComponent<tk2dSprite>();
        }
        else if (targetObjectType == ColorTweenType.text2D)
        {
            _mesh = GetComponent<tk2dTextMesh>();
            target = _mesh;
        }
        else if (targetObjectType == ColorTweenType.guiLabel)
        {
            target = GetComponent<UILabel>();
        }
        else if (targetObjectType == ColorTweenType.meshrenderer)
        {
            MeshRenderer renderer = GetComponent<MeshRenderer>();
            // Renderer.material makes a per-object material instance, so shared materials are not
            // recoloured.
            target = renderer != null ? renderer.material : null;
            if(target == null)
            Debug.Log("wtf");
            isMaterial = true;

        }
        else if (targetObjectType == ColorTweenType.uisprite)
        {
            target = GetComponent<UISprite>();
        }

        //Create a color tween property
        AbstractTweenProperty colorProperty = null;
        
        if (isMaterial)
        {
            // Materials expose colour through the shader's _Color property rather than a C#
            // property, hence the separate tween property.
            colorProperty = new MaterialColorTweenProperty(endColor, "_Color", false);
        }
        else
        {
            colorProperty = new ColorTweenProperty("color", endColor, false);
        }
        //Create a tween configuration
        GoTweenConfig tweenConfig = new GoTweenConfig();

        //add the tween property to the tween
        tweenConfig.addTweenProperty(colorProperty);

        //specify the ease type to use for this tween using the curveType variable
        tweenConfig.setEaseType(curveType);

        if (isTimeScaleIndependent)
        {
            tweenConfig.setUpdateType(GoUpdateType.TimeScaleIndependentUpdate);
        }
        //Create the tween
        _colTween = new GoTween(target, tweenTime, tweenConfig);
      
        _colTween.autoRemoveOnComplete = false;



        GoTweenFlow flow = GetComponent<GoKitTweenFlowComponent>().flow;
        flow.insert(startingTime, _colTween);

    }


    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void Update()
    {
        // tk2d text meshes rebuild only when Commit is called, so a colour changed by the tween
        // would not show without this.
        if (_mesh != null)
        {
            _mesh.Commit();
        }
    }
}
