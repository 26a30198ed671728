/*
 * Shows one turn-order icon per player, each with that player's race and color, and lights only
 * the current player's icon. Each call to UpdateTurnStatus reads the current game state. During a
 * replay, or with two or fewer players, it hides the label and every icon.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurnOrderHUDController : MonoBehaviour
{
	public GameObject turnLabel;
    public List<TurnOrderIcon> icons;

	// Use this for initialization
	void Start ()
    {
	} // Start

    // Update is called once per frame
    void Update ()
    {
	} // Update

    public void UpdateTurnStatus()
    {
        GameState gs = GameStateService.GetCurrentGameState();
        if (gs.isInReplay())
        {
            Hide();
            return;
        } // !

        if (gs.getPlayerCount() <= 2)
        {
            Hide();
            return;
        } // !

        Show();
        for (int i = 0; i < gs.getPlayerCount(); i++)
        {
            Player plr = gs.getPlayer(i);
            TurnOrderIcon icon = icons[i];
            icon.Race = plr.race;
            icon.IconColor = plr.color;
            // Each icon is first switched on and then switched off unless its player is the
            // current one, so only the current player's icon ends in the on state.
            icon.State = true;
            if (gs.getCurrentPlayer() != plr)
            {
                icon.State = false;
            } // !
        } // Players
    } // UpdateTurnStatus

    private void Show()
    {
        turnLabel.SetActive(true);
		foreach(TurnOrderIcon icon in icons)
		{
			icon.gameObject.SetActive(true);
		}
    } // Show

    private void Hide()
    {
        turnLabel.SetActive(false);
		foreach(TurnOrderIcon icon in icons)
		{
			icon.gameObject.SetActive(false);
		}
    } // Hide
} // TurnOrderHUDController
