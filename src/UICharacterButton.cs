/*
 * Makes character buttons act as a group in which the selected button is highlighted and the rest
 * are dimmed. Selecting a button broadcasts its data and its parent transform. Every other button
 * hears the data message and dims itself if it was selected. Listening starts in Awake and ends in
 * OnDestroy, so inactive buttons still follow selections.
 */
using UnityEngine;

public class UICharacterButton : MonoBehaviour
{
    public static string MSG_ON_CHAR_SELECT = "charSelectedInSpawn";
    public static string MSG_ON_CHAR_TRANS_SELECT = "charselecttransform";

    public CharacterSpawnData data;
    public Color highlightColor = Color.white;
    public Color dimmedColor = new Color(100f / 255f, 100f / 255f, 100f / 255f, 1f);
    public UIWidgetColorController dimmer;

    public bool startSelected;

    bool _selected;

    // Use this for initialization
    void Start()
    {
    } // Start

    public void Init()
    {
        // Only active buttons take part; a starting selection is announced to the group, and other
        // buttons start dimmed.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if (startSelected)
        {
            UpdateDescription();
        }
        else
        {
            Dim();
        }
    } // Init

    // Update is called once per frame
    void Update()
    {

    } // Update

    void Awake()
    {
        Messenger<CharacterSpawnData>.AddListener(MSG_ON_CHAR_SELECT, OnCharSelect);
    } // Awake

    void OnDisable()
    {
    }

    void OnDestroy()
    {
        Messenger<CharacterSpawnData>.RemoveListener(MSG_ON_CHAR_SELECT, OnCharSelect);
    } // OnDestroy

    void OnCharSelect(CharacterSpawnData character)
    {
        // A button receives its own broadcast too, and the data check skips it. The dim runs only
        // when the selection is lost, not on every message.
        if (character != data)
        {
            bool state = _selected;
            _selected = false;
            if (state != _selected)
            {
                Dim();
            }
        }
    } // OnCharSelect

    

    public void UpdateDescription()
    {
        Messenger<Transform>.Invoke(MSG_ON_CHAR_TRANS_SELECT, transform.parent);
        Messenger<CharacterSpawnData>.Invoke(MSG_ON_CHAR_SELECT, data);

        bool state = _selected;
        _selected = true;
        if (state != _selected)
        {
            Highlight();
        }
    }


    
    void Dim()
    {
        dimmer.SetColor(dimmedColor);
    }

    void Highlight()
    {
        dimmer.SetColor(highlightColor);
    }
} // UICharacterButton
