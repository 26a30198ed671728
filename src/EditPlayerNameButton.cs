/*
 * Keeps one setup slot's player name in step with its label. The label text is pushed into the
 * parent GameSetupDataHolder on Start and on each enable. A successful edit in the name editor
 * screen updates both the label and the slot.
 */
using UnityEngine;

public class EditPlayerNameButton : MonoBehaviour
{
    [Tooltip("index slot in UI so game setup data can attribute this data to correct player")]
    public int index;
    public UILabel nameLabel;

    // Use this for initialization
    void Start()
    {
        UpdateGameSetup(nameLabel.text);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnEnable()
    {
        UpdateGameSetup(nameLabel.text);
    }

    void UpdateGameSetup(string newName)
    {
        GameSetupDataHolder gameSetup = NGUITools.FindInParents<GameSetupDataHolder>(this.gameObject);
        // Without a setup holder in the parents, the name is only kept in the label.
        if (gameSetup != null)
        {
            PlayerEntryData playerEntry = gameSetup.GetPlayer(index);
            playerEntry.name = newName;
        }
    }

    public void EditPlayerName()
    {
        GameObject plrNameObj = ScreenManager.instance.AddScreen("UI_PlayerNameEditor");
        PlayerNameEditorController plrNameController = (PlayerNameEditorController)plrNameObj.GetComponent(typeof(PlayerNameEditorController));
        plrNameController.SetName(nameLabel.text);
        System.Action<bool, string> callback = (bool success, string newName) =>
        {
            // A cancelled edit leaves the label and the setup data unchanged.
            if (success)
            {
                nameLabel.text = newName;
                UpdateGameSetup(newName);
            }
        };
        plrNameController.editCallback = callback;
    }
}
