/*
 * Drives one turn-order icon: an off sprite on this object and an on sprite on a child that State
 * shows or hides. Setting Race or IconColor rebuilds both sprite names from the pair. Either
 * setter therefore needs Awake to have cached the sprite first.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class TurnOrderIcon : MonoBehaviour
{
    bool _state;
    UISprite _sprite;
    TeamRace _race = TeamRace.TR_ADORABLES;
    TeamColor _color = TeamColor.TC_BLUE;
    [Tooltip("object that represents the 'on' state for this icon")]
    public UISprite onObject;

    public TeamRace Race
    {
        get
        {
            return _race;
        }

        set
        {
            _race = value;
            BuildIcon();
        }
    }

    public TeamColor IconColor
    {
        get
        {
            return _color;
        }

        set
        {
            _color = value;
            BuildIcon();
        }
    }

    public bool State
    {
        get
        {
            return _state;
        }

        set
        {
            _state = value;
            if (_state)
            {
                onObject.gameObject.SetActive(true);
            }
            else
            {
                onObject.gameObject.SetActive(false);
            }
        }
    }

    // Use this for initialization
    void Awake()
    {
        _sprite = GetComponent<UISprite>();
    }
	
	// Use this for initialization
	void Start ()
    {
	} // Start

    // Update is called once per frame
    void Update()
    {
    }

    void BuildIcon()
    {
        string icon = GameDataFunctions.GetRaceToString(_race);
        string iconcolor = GameDataFunctions.GetColorShortString(_color);
        // Each name joins the race string, a state word and the color short string, so a race
        // string R and color string C give R_on_C and R_off_C.
        string onicon = icon + "_on_" + iconcolor;
        string officon = icon + "_off_" + iconcolor;
        
        _sprite.spriteName = officon;
        onObject.spriteName = onicon;
    }
}
