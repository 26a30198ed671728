/*
 * Names the attached sprite after the inspector race, class and team colour, joined with
 * underscores as race_class_colour, and re-applies the name whenever the colour changes.
 */
using UnityEngine;

public class UISpawnMenuSkinSwapper : MonoBehaviour
{
    public TeamRace race;
    public TeamColor color;
    public PawnClass role;

    private UISprite _sprite;

    // Use this for initialization
    void Awake()
    {
        // Awake caches the sprite before Start calls SwapColor, which writes to it.
        _sprite = GetComponent<UISprite>();
    }

    void Start()
    {
        SwapColor(color);   
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }

    public void SwapColor(TeamColor newColor)
    {
        color = newColor;

        string raceStr = GameDataFunctions.GetRaceToString(race);
        string colorShortStr = GameDataFunctions.GetColorShortString(color);
        string roleStr = GameDataFunctions.GetClassName(role);

        string newImgName = raceStr + "_" + roleStr + "_" + colorShortStr;

        _sprite.spriteName = newImgName;
    }
}
