/*
 * Slides this object sideways to line up with whichever character transform is selected, staying
 * subscribed from Awake until OnDestroy.
 */
using UnityEngine;
using Parse;

public class UISpotlightSelector : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void Awake()
    {
        Messenger<Transform>.AddListener(UICharacterButton.MSG_ON_CHAR_TRANS_SELECT, OnSelectionUpdate);
    }

    void OnEnable()
    {
    }

    void OnDestroy()
    {
        Messenger<Transform>.RemoveListener(UICharacterButton.MSG_ON_CHAR_TRANS_SELECT, OnSelectionUpdate);
    }

    void OnSelectionUpdate(Transform trans)
    {
        Transform t = transform;
        Vector3 myPos = t.position;
        Vector3 wantedPos = trans.position;

        // Only x is taken from the selected transform and y and z keep their current values, so
        // the 0.3 s eased tween moves along x alone.
        wantedPos.y = myPos.y;
        wantedPos.z = myPos.z;
        Go.to(t, 0.3f, new GoTweenConfig().position(wantedPos).setEaseType(GoEaseType.SineInOut));
    }
}
