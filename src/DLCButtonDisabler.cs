/*
 * Keeps a button disabled once its DLC item is unlocked and enabled while it is still locked. It
 * rechecks on Start and whenever a refresh or purchase message arrives.
 */
using UnityEngine;

public class DLCButtonDisabler : MonoBehaviour {

    private UIButton _button;
    public string dlcToBuy = string.Empty;

	// Use this for initialization
	void Awake () {
        _button = this.GetComponent<UIButton>();
        // Subscribed in Awake and removed in OnDestroy, so the button updates even while inactive.
        Messenger.AddListener("RefreshIAPDLCButton",RefreshStatus);
        Messenger<string>.AddListener("MadeDLCPurchase",RefreshStatusOfIAP);
	}

    void OnDestroy () {
        Messenger.RemoveListener("RefreshIAPDLCButton",RefreshStatus);
        Messenger<string>.RemoveListener("MadeDLCPurchase",RefreshStatusOfIAP);
    }

    void RefreshStatusOfIAP(string itemID) {
        SetupButton();
    }

    void RefreshStatus () {
        SetupButton();
    }

    
    void Start () {
        SetupButton();
    }
	// Update is called once per frame
	void Update () {
	
	}

    void SetupButton () {
        // With no item id set, the button's state is never touched.
        if (string.IsNullOrEmpty(dlcToBuy))
        {
            return;
        }

        if (Preferences.IsItemUnlocked(dlcToBuy))
        {
            _button.isEnabled = false; 
        }
        else
        {
            _button.isEnabled = true;
        }
    }
}
