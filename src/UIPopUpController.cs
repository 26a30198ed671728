/*
 * Modal pop-up screen with a title, a message and confirm and cancel buttons. A static ShowAlert
 * or ShowAlertExtended call adds the popup screen through ScreenManager, fills in the callbacks
 * and text on its controller, and marks it DontDestroyOnLoad. Start then plays an alert sound and
 * copies title and message into the labels. ConfirmPopUp and CancelPopUp each run their callback
 * if one was given and then exit the screen, and the back button acts as cancel.
 */
using UnityEngine;

public class UIPopUpController : MonoBehaviour
{
    public string title;
    public string message;

    public System.Action confirm;
    public System.Action cancel;

    public GameScreen screen;

    public UILabel titleLabel;
    public UILabel messageLabel;
    public UILabel yesLabel;
    public UILabel noLabel;

    public GameObject singleContainer;
    public GameObject multiContainer;

    /// <summary>
    /// Start reads this, so it must be set before Start runs; when true, the two-button container
    /// is swapped for the single-button one.
    /// </summary>
    private bool _singleButton;
    
    // Use this for initialization
    void Start()
    {
        AudioService.PlaySound("ui2_alert");
        titleLabel.text = title;
        messageLabel.text = message;

        if(_singleButton)
        {
            multiContainer.SetActive(false);
            singleContainer.SetActive(true);
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        if (ScreenManager.instance.BackButtonPressed(gameObject))
        {
            CancelPopUp();
        }
    }

    /// <summary>
    /// The screen exits whether or not a confirm callback was supplied.
    /// </summary>
    public void ConfirmPopUp()
    {
        if(confirm != null)
        {
            confirm();
        }
        screen.ExitScreen();
    }

    public void CancelPopUp()
    {
        if(cancel != null)
        {
            cancel();
        }
        screen.ExitScreen();
    }

    public static void ShowAlert(string title, string msg, bool singleButton,System.Action confirmAction, System.Action onCancel)
    {
        GameObject screenObject = ScreenManager.instance.AddScreen("UI_popup");
        UIPopUpController screen = screenObject.GetComponent<UIPopUpController>();
        screen.confirm = confirmAction;
        screen.cancel = onCancel;
        screen.title = title;
        screen.message = msg;
        screen._singleButton = singleButton;

        DontDestroyOnLoad(screenObject);
    }

    public static void ShowAlert(string title, string msg, string okTitle, string dismissTitle,System.Action confirmAction, System.Action onCancel)
    {
        GameObject screenObject = ScreenManager.instance.AddScreen("UI_popup");
        UIPopUpController screen = screenObject.GetComponent<UIPopUpController>();
        screen.confirm = confirmAction;
        screen.cancel = onCancel;
        screen.title = title;
        screen.message = msg;
        // Button captions go straight into the labels because Start copies only title and message;
        // this overload leaves _singleButton false.
        screen.yesLabel.text = okTitle;
        screen.noLabel.text = dismissTitle;

        DontDestroyOnLoad(screenObject);
    }

    public static void ShowAlertExtended(string title, string msg, string okTitle, string dismissTitle,System.Action confirmAction, System.Action onCancel)
    {
        // Same as the captioned ShowAlert overload, but it loads the extended popup screen.
        GameObject screenObject = ScreenManager.instance.AddScreen("UI_popup_extended");
        UIPopUpController screen = screenObject.GetComponent<UIPopUpController>();
        screen.confirm = confirmAction;
        screen.cancel = onCancel;
        screen.title = title;
        screen.message = msg;
        screen.yesLabel.text = okTitle;
        screen.noLabel.text = dismissTitle;

        DontDestroyOnLoad(screenObject);
    }
}
