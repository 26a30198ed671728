/*
 * Drives the replay HUD in response to messages from TopMenuController, showing and hiding the
 * replay controls, a pause overlay, a sneak overlay and the turn banner. Listeners are added in
 * OnEnable and removed in OnDisable, so the HUD reacts only while enabled. Starting a replay plays
 * out tweens on the normal HUD elements and an in tween on the replay container, and hiding it
 * reverses both. The play toggle calls back into TopMenuController to pause or continue the
 * replay.
 */
using UnityEngine;
using System.Collections.Generic;
using Parse;

public class UIReplayViewController : MonoBehaviour
{

    public GameObject replayHUDContainer;
    /// <summary>
    /// Each object's UIPlayTween is played with the out group when a replay starts and with the in
    /// group when it ends; entries without a UIPlayTween are skipped.
    /// </summary>
    public List<GameObject> hudToHideOnReplay;

    public GameObject turnBanner;
    public UILabel turnBannerLabel;

    public GameObject sneakHUD;

    public UIToggle playToggle;

    public GameObject pauseHUD;

    public GameObject mainButtonsContainer;
    public GameObject skipButtonContainer;


    // Use this for initialization
    void Start()
    {

    }

    void OnDisable()
    {
        Messenger.RemoveListener(TopMenuController.MSG_OnStartReplay, OnStartReplay);
        Messenger.RemoveListener(TopMenuController.MSG_HideReplayHUD, OnHideReplay);
        Messenger<string, int, string>.RemoveListener(TopMenuController.MSG_SetTurnlabel, SetTurnLabel);
        Messenger.RemoveListener(TopMenuController.MSG_ShowSneakHUD, ShowSneak);
        Messenger.RemoveListener(TopMenuController.MSG_HideSneakHUD, HideSneak);
        Messenger.RemoveListener(TopMenuController.MSG_OnPauseReplay, OnPauseReplay);
        Messenger.RemoveListener(TopMenuController.MSG_ShowSingleSkipButton, ShowSingleSkipButton);
        Messenger.RemoveListener(TopMenuController.MSG_OnUnpauseReplay, HidePauseHUD);
    }
    void OnEnable()
    {
        Messenger.AddListener(TopMenuController.MSG_OnUnpauseReplay, HidePauseHUD);
        Messenger<string, int, string>.AddListener(TopMenuController.MSG_SetTurnlabel, SetTurnLabel);
        Messenger.AddListener(TopMenuController.MSG_HideReplayHUD, OnHideReplay);
        Messenger.AddListener(TopMenuController.MSG_OnStartReplay, OnStartReplay);
        Messenger.AddListener(TopMenuController.MSG_ShowSneakHUD, ShowSneak);
        Messenger.AddListener(TopMenuController.MSG_HideSneakHUD, HideSneak);
        Messenger.AddListener(TopMenuController.MSG_OnPauseReplay, OnPauseReplay);
        Messenger.AddListener(TopMenuController.MSG_ShowSingleSkipButton, ShowSingleSkipButton);
    }

    void OnStartReplay()
    {
        // A start message while the HUD is already shown only hides the sneak overlay and does not
        // replay the entry tweens.
        if (replayHUDContainer.activeSelf)
        {
            HideSneak();
        }
        else
        {

            replayHUDContainer.SetActive(true);

            foreach (GameObject go in hudToHideOnReplay)
            {
                UIPlayTween tween = go.GetComponent<UIPlayTween>();
                if (tween != null)
                {
                    tween.resetOnPlay = true;
                    tween.tweenGroup = NGUITransition.OUT_GROUP;
                    tween.Play(true);

                }
            }

            // A replay starts with the full button set; ShowSingleSkipButton can later swap it for
            // the lone skip button.
            mainButtonsContainer.SetActive(true);
            skipButtonContainer.SetActive(false);

            UIPlayTween replayTween = replayHUDContainer.GetComponent<UIPlayTween>();
            replayTween.resetOnPlay = true;
            replayTween.tweenGroup = TopMenuController.TWEENGROUP_REPLAYHUD_IN;
            replayTween.Play(true);
        }
    }

    void OnHideReplay()
    {
        replayHUDContainer.SetActive(false);
        foreach (GameObject go in hudToHideOnReplay)
        {
            UIPlayTween tween = go.GetComponent<UIPlayTween>();
            if (tween != null)
            {
                tween.resetOnPlay = true;
                tween.tweenGroup = NGUITransition.IN_GROUP;
                tween.Play(true);

            }
        }

       // The toggle's change delegates are detached while its value is cleared, so the reset fires
       // no change handlers, and they are then restored so later user input still triggers them.
       var playDelegates = playToggle.onChange;
       playToggle.onChange = null;
       playToggle.value = false;
       playToggle.onChange = playDelegates;

        pauseHUD.SetActive(false);

        UIPlayTween replayTween = replayHUDContainer.GetComponent<UIPlayTween>();
        replayTween.resetOnPlay = true;
        replayTween.tweenGroup = TopMenuController.TWEENGROUP_REPLAYHUD_OUT;
        replayTween.Play(true);
    }

    void ShowSingleSkipButton()
    {
        mainButtonsContainer.SetActive(false);
        skipButtonContainer.SetActive(true);

        UIPlayTween replayTween = replayHUDContainer.GetComponent<UIPlayTween>();
        replayTween.resetOnPlay = true;
        replayTween.tweenGroup = TopMenuController.TWEENGROUP_REPLAYHUD_IN;
        replayTween.Play(true);
    }

    void OnPauseReplay()
    {
        if (!pauseHUD.activeSelf)
        {

            // Starting from zero scale lets the tween grow the overlay to full size with a BackOut
            // overshoot after a 0.2 s delay; the activeSelf check stops a second pause message
            // from restarting it.
            pauseHUD.transform.localScale = Vector3.zero;
            pauseHUD.SetActive(true);

            Go.to(pauseHUD.transform, 0.25f, new GoTweenConfig()
                .scale(1)
                .setEaseType(GoEaseType.BackOut)
                .setDelay(0.2f));
        }
    }

    void HidePauseHUD()
    {
        if (pauseHUD.activeSelf)
        {
            // Scale is forced to one first and then shrunk to zero over 0.25 s; the object is
            // deactivated only in onComplete, so it stays visible for the whole shrink.
            pauseHUD.transform.localScale = Vector3.one;
            Go.to(pauseHUD.transform, 0.25f, new GoTweenConfig()
            .scale(0)
            .setEaseType(GoEaseType.BackIn)
            .onComplete((AbstractGoTween) =>
            {
                pauseHUD.SetActive(false);
            }));
        }
    }

    public void toggleReplayPlayButton()
    {
        // The toggle's new value picks the action: on continues the replay and hides the pause
        // overlay, off pauses it.
        if (playToggle.value)
        {
            TopMenuController.instance.continueReplay();
            HidePauseHUD();
        }
        else
        {
            TopMenuController.instance.pauseReplay();
        }
    }

    void SetTurnLabel(string plrName, int turnCount, string colorStr)
    {
        // For example plrName "P1" with turnCount 3 gives "Turn 3: P1".
        turnBannerLabel.text = "Turn " + turnCount.ToString() + ": " + plrName;


        // The short colour string becomes a TeamColor and then a UISkinColor for the banner's skin
        // swapper; team colours without a case in TeamColorToUISkinColor come out Red.
        TeamColor colorEnum = GameDataFunctions.GetTeamColorFromShortString(colorStr);

        var skinSwapper = turnBanner.GetComponent<UISkinSwapper>();
        skinSwapper.SwapColor(UISkinSwapper.TeamColorToUISkinColor(colorEnum));
    }

    void ShowSneak()
    {
        if (!sneakHUD.activeSelf)
        {

            // Same grow-in pattern as the pause overlay, but over 0.75 s with an elastic ease and
            // no delay.
            sneakHUD.transform.localScale = Vector3.zero;
            sneakHUD.SetActive(true);

            Go.to(sneakHUD.transform, 0.75f, new GoTweenConfig()
                .scale(1)
                .setEaseType(GoEaseType.ElasticOut));

        }
    }

    void HideSneak()
    {
        if (sneakHUD.activeSelf)
        {
            sneakHUD.transform.localScale = Vector3.one;
            Go.to(sneakHUD.transform, 0.25f, new GoTweenConfig()
            .scale(0)
            .setEaseType(GoEaseType.BackIn)
            .onComplete((AbstractGoTween) =>
            {
                sneakHUD.SetActive(false);
            }));

        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
