/*
 * Reskins a UI sprite, a button, or both to one UISkinColor, looking up sprite names in
 * inspector-set lists keyed by colour. Start applies the serialized colour once, and other code
 * such as the replay turn banner calls SwapColor at runtime. Two static helpers convert between
 * UISkinColor and the game's TeamColor.
 */
using UnityEngine;
using System.Collections.Generic;
using Parse;

public class UISkinSwapper : MonoBehaviour
{

    [System.Serializable]
    public class SpriteSkinData
    {
        public UISkinColor color;
        public string spriteName;
    }

    [System.Serializable]
    public class ButtonSkinData
    {
        public UISkinColor color;
        public string normalSprite;
        public string hoverSprite;
        public string pressedSprite;
        public string disabledSprite;
    }

    public UISkinColor color;
    [Tooltip("if not null will swap out sprite image")]
    public UISprite sprite;
    [Tooltip("if not null will swap out button images")]
    public UIButton button;

    [Tooltip("list of sprite skins")]
    public List<SpriteSkinData> sprites;

    [Tooltip("list of button skins")]
    public List<ButtonSkinData> buttonSprites;


    // Use this for initialization
    void Start()
    {
        SwapColor(color);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SwapColor(UISkinColor newColor)
    {
        color = newColor;
        // Find returns the first entry with a matching colour, so any later duplicates are
        // ignored; with no match or no sprite assigned, the sprite keeps its current name.
        SpriteSkinData foundEntry = sprites.Find(x => x.color == color);
        if (foundEntry != null && sprite != null)
        {
            sprite.spriteName = foundEntry.spriteName;
        }

        if (button != null)
        {
            // The normal sprite is replaced whenever an entry matches, but hover, pressed and
            // disabled are replaced only when the entry's string is non-empty, so blank fields
            // keep the button's existing images.
            ButtonSkinData buttonEntry = buttonSprites.Find(x => x.color == color);
            if (buttonEntry != null)
            {
                button.normalSprite = buttonEntry.normalSprite;

                if (!string.IsNullOrEmpty(buttonEntry.hoverSprite))
                    button.hoverSprite = buttonEntry.hoverSprite;

                if (!string.IsNullOrEmpty(buttonEntry.pressedSprite))
                    button.pressedSprite = buttonEntry.pressedSprite;

                if (!string.IsNullOrEmpty(buttonEntry.disabledSprite))
                    button.disabledSprite = buttonEntry.disabledSprite;
            }
        }
    }

    /// <summary>
    /// Colours without a case map to TC_NULL.
    /// </summary>
    public static TeamColor UIColorToGameColor(UISkinColor color)
    {
        switch (color)
        {
            case UISkinColor.Blue:
                return TeamColor.TC_BLUE;
            case UISkinColor.Green:
                return TeamColor.TC_GREEN;
            case UISkinColor.Red:
                return TeamColor.TC_RED;
            case UISkinColor.Yellow:
                return TeamColor.TC_YELLOW;
            default:
                return TeamColor.TC_NULL;
        }
    }

    /// <summary>
    /// This is not a strict inverse of UIColorToGameColor: TC_NULL and any other unlisted colour
    /// map to Red rather than to a null skin.
    /// </summary>
    public static UISkinColor TeamColorToUISkinColor(TeamColor color)
    {
        switch (color)
        {
            case TeamColor.TC_BLUE:
                return UISkinColor.Blue;
            case TeamColor.TC_RED:
                return UISkinColor.Red;
            case TeamColor.TC_GREEN:
                return UISkinColor.Green;
            case TeamColor.TC_YELLOW:
                return UISkinColor.Yellow;
            default:
                return UISkinColor.Red;
        }
    }
}
