/*
 * Ends the current turn. It is refused only in an online game that is not locally controlled.
 * apply first undoes any pending spit, then hands the turn to the next player and resets overlays
 * and context. The action cannot be undone.
 */
using UnityEngine;
using System.Collections;


public class EndTurnAction : IAction
{
	public EndTurnAction()
	{
	}

	public bool isValid (GameState gs)
	{
		if(gs.isOnline() && !gs.isLocallyControlled())
		{
			return false;
		}
		return true;
	}
		
	public void apply (GameState gs)
	{
		// The pending spit is undone while the outgoing player is still current, before the turn
		// rotates.
		if ( gs.isInContext("SpitActionContext") ){
			SpitActionContext.UndoSpitContextAction(gs);
		}
		
		// Clears the flag on the player whose turn is ending, so this must run before
		// rotateToNextPlayer.
		gs.getCurrentPlayer().isInvited = false;
		gs.rotateToNextPlayer();
		Actions.ClearOverlays();
		gs.clearContext();
		gs.endTurn();
	}
	
	public void undo(GameState gs)
	{ // nothing to undo here
	}
	
	public bool isUndoable()  
	{ 
		return false; 
	}

	public bool isSerializable()  
	{ 
		return true; 
	}

	public string serialize()
	{
		Hashtable h = new Hashtable();
		Hashtable a = new Hashtable();
		
		a["name"] = (object)getName();

		h["action"] = (object)a;
		// Only the name is stored, because the action carries no state.
		return TinyJSON.JSON.Dump(h, false);

	}
	public string getName() { return "EndTurnAction"; }
	

	public bool isVisible(GameState gs) { return false; }
	public bool canAlterVisibility() { return false; }
	public void getFocalPoint(GameState gs, out int ix, out int iy) { ix = 0; iy = 0; }

}
