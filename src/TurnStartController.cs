/*
 * Runs the banner shown at the start of each player's turn, with the player's name, the turn
 * number and that player's color and race tags. ShowTurnBanner opens the banner screen and fills
 * its public fields. Start then builds the labels from those fields, which works because Unity
 * runs Start after the spawning call has returned. Dismissing the banner, by the back button or
 * onStartTurn, exits the screen and sets a flag. The later FinishedTransitionOff message for this
 * object may then open the main tutorial.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurnStartController : MonoBehaviour
{
    public GameObject blackout;
    public TeamColor color;
    public TeamRace race;
    public string playerName;
    public int turnCount;

    public UILabel nameLabel;
    public UILabel turnLabel;

    public List<TeamColorTag> colors;
    public List<TeamRaceTag> logos;

    bool _checkForTut;

	// Use this for initialization
	void Start ()
    {
        preprocess();
	} // Start

    // Update is called once per frame
    void Update ()
    {
        if(ScreenManager.instance.BackButtonPressed(gameObject))
        {
            onStartTurn();
        }
    } // Update

    private void preprocess()
    {
        nameLabel.text = playerName + "'s Turn";
        turnLabel.text = "Turn " + turnCount.ToString();

        // Only the tag matching the color is activated; if none matches, no tag is switched on,
        // and the other tags are not touched.
        TeamColorTag colorTag = colors.Find(x => x.color == color);
        if (colorTag != null)
        {
            colorTag.gameObject.SetActive(true);
        }

        TeamRaceTag raceTag = logos.Find(x => x.race == race);
        if (raceTag != null)
        {
            raceTag.gameObject.SetActive(true);
        }

        AudioService.PlaySoundWithVolume("ui_turnbannerappears", 0.3f);
    } // preprocess

    public void onStartTurn()
    {
        GameScreen gs = GetComponent<GameScreen>();
        // The guard keeps a repeated press from exiting twice and replaying the dismiss sound
        // while the screen is already leaving.
        if(gs.IsExiting)
        {
            return;
        }

        gs.ExitScreen();
        _checkForTut = true;
        AudioService.PlaySoundWithVolume("ui_turnbannerdismissed", 0.5f);

        GameState g = GameStateService.GetCurrentGameState();
        // Offline, the top menu's wit display is set to the current player's action points as the
        // banner closes.
        if(!g.isOnline())
        {
            TopMenuController tm = TopMenuController.instance;
            if (tm != null)
            {
                Player currentPlayer = g.getCurrentPlayer();
                tm.updateWitAmount(currentPlayer.actionPoints);
            }
        }

    } // onStartTurn

    public void FinishedTransitionOff(GameObject obj)
    {
        // The message is broadcast for every screen that finishes leaving, so only this banner's
        // own exit is handled, and only after onStartTurn has set the flag.
        if (obj != gameObject)
        {
            return;
        }

        if (_checkForTut)
        {
            _checkForTut = false;
            GameState gs = GameStateService.GetCurrentGameState();
            if (!Preferences.IsTutorialComplete(Preferences.kMainTutorial) && !gs.isInReplay())
            {
                ScreenManager.instance.AddScreen("UI_Tutorial");
            }
        }
    }

    void OnEnable()
    {
        Messenger<GameObject>.AddListener("FinishedTransitionOff", FinishedTransitionOff);
    }

    void OnDisable()
    {
        Messenger<GameObject>.RemoveListener("FinishedTransitionOff", FinishedTransitionOff);
    }

    void HideBlackout()
    {
        blackout.SetActive(false);
    }

    public static void ShowTurnBanner(Player plr, GameState gs)
    {
        GameObject obj = null;
        if (gs.isOnline())
        {
            obj = ScreenManager.instance.AddScreen("UI_turnbanner", 0.3f);
        }
        else
        {
            obj = ScreenManager.instance.AddScreen("UI_turnbanner");
        }
        TurnStartController tsc = obj.GetComponent<TurnStartController>();

        tsc.color = plr.color;
        tsc.race = plr.race;
        tsc.playerName = plr.name;
        tsc.turnCount = gs.getTurnCount();

        if(gs.isOnline())
        {
            tsc.HideBlackout();
        }

    } // ShowTurnBanner

} // TurnStartController
