/*
 * Shows the selected character's wit cost on a label, tints it by affordability and pops it in
 * with a scale tween.
 */
using UnityEngine;
using Parse;

public class UIWitSpawnSelectListener : MonoBehaviour
{
    public UILabel witLabel;
    public Color canBuyColor = Color.white;
    public Color cantAffordColor = Color.red;

    // Use this for initialization
    void OnEnable()
    {
        // Subscribed only while enabled, so selections made while disabled leave the label stale.
        Messenger<CharacterSpawnData>.AddListener(UICharacterButton.MSG_ON_CHAR_SELECT, OnDescriptionUpdate);
    }

    void OnDisable()
    {
        Messenger<CharacterSpawnData>.RemoveListener(UICharacterButton.MSG_ON_CHAR_SELECT, OnDescriptionUpdate);
    }

    public void CanAfford(bool can)
    {
        if (can)
        {
            witLabel.color = canBuyColor;
        }
        else
        {
            witLabel.color = cantAffordColor;
        }
    }

    void OnDescriptionUpdate(CharacterSpawnData data)
    {
        witLabel.text = "x " + data.cost.ToString();

        Transform t = transform;
        // For example, it shrinks to 0.7 on x and y, then springs back to 1 over 0.5 s with a
        // BackOut overshoot.
        t.localScale = new Vector3(0.7f, 0.7f, 1);
        Go.to(t, 0.5f, new GoTweenConfig().scale(1).setEaseType(GoEaseType.BackOut));
    }
}
