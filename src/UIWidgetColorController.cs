/*
 * Tints every UIWidget under this object with one colour, either at once through NewColor or by
 * tweening over half a second.
 */
using UnityEngine;

public class UIWidgetColorController : MonoBehaviour
{

    [Tooltip("color to set children widgets")]
    public Color color = Color.white;

    public Color NewColor
    {
        get
        {
            return color;
        }
        set
        {
            color = value;
            UpdateColors();
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetColor(Color c)
    {
        // The tween drives NewColor by name, so each step's setter recolours every child widget.
        Go.to(this, 0.5f, new GoTweenConfig().colorProp("NewColor", c));
    }

    void UpdateColors()
    {
        // Children are fetched anew on each call, so widgets added later are included.
        UIWidget[] widgets = gameObject.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget w in widgets)
        {
            w.color = color;
        }
    }
}
