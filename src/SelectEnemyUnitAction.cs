/*
 * Selects a visible opponent pawn for inspection while no other context is active and the game is
 * undecided. apply shows the pawn's range at its tile, plays a tap sound and shows a tip for its
 * role. It then installs a SelectUnitContext flagged as an enemy selection. The action is local to
 * the interface: it is not serializable, never reports itself as visible and has a focal point of
 * (0,0).
 */
using System.Collections;
using UnityEngine;

public class SelectEnemyUnitAction : IAction
{
	private Pawn _pawn;
	private float _touchX; // used so the context menu (LINE TO DRAG FINGER FROM OF DEATH) looks right.
	private float _touchY;
	
	public SelectEnemyUnitAction(GameState gs, int pawnID, float touchX, float touchY)
	{
		_touchX = touchX;
		_touchY = touchY;
		_pawn = gs.getPawnWithID(pawnID);
	}
	
	public bool isValid(GameState gs)
	{
		if (gs.getActionContext() != null)
		{
			// enemy only selectable when you don't have a current context
			return false;
		}
		
		Player currentPlayer = gs.getCurrentPlayer();
		// Pawns owned by the current player are rejected here.
		if (currentPlayer.owner == _pawn.owner)
		{
			return false;
		}
		
		// make sure it's visible
		int ix;
		int iy;
		gs.getPawnPosition(_pawn.identifier, out ix, out iy);
		if (!gs.isTileVisible(ix,iy))
		{
			return false;
		}
		
		// no selecting opponents units when game is over
		if (gs.getOutcome() != GameOutcome.GO_None)
		{
			return false;
		}
		
		return true;
	}
	
	public void apply(GameState gs)
	{
		int ix;
		int iy;
		gs.getPawnPosition(_pawn.identifier, out ix, out iy);
		RangeViewComponent.CreateRangeViewObject(_pawn.color, ix, iy);

		AudioService.PlaySoundWithVolume("ui_tap_character", 0.45f);

		TopMenuController.ShowTopMenuUnitTip(_pawn.role);

		SelectUnitContext context = new SelectUnitContext(_pawn,ix,iy,_touchX,_touchY);
		// Setting this context also makes later calls to isValid fail until the context is
		// cleared, since selection needs an empty context.
		context.setInEnemyContext(true);
		gs.setActionContext(context);
	}

	public void undo(GameState gs)
	{}
	
	public bool isUndoable()
	{
		return true;
	}
	
	/// <summary>
	/// Not serializable, even though serialize still builds name, touch coordinates and pawnID.
	/// </summary>
	public bool isSerializable()
	{
		return false;
	}
	
	public string serialize()
	{
		Hashtable action = new Hashtable();
		Hashtable info = new Hashtable();
		
		info["name"] = getName();
		info["touchX"] = _touchX;
		info["touchY"] = _touchY; 
		info["pawnID"] = _pawn.identifier; 
		
		action["action"] = info;
		
		return TinyJSON.JSON.Dump(action, false);
	}
	
	public string getName()
	{
		return "SelectEnemyUnitAction";
	}
	
	/// <summary>
	/// Returns false so the selection is never treated as visible and never changes visibility.
	/// </summary>
	public bool isVisible(GameState gs)
	{
		return false;
	}
	
	public bool canAlterVisibility()
	{
		return false;
	}
	
	public void getFocalPoint(GameState gs, out int ix, out int iy)
	{
		ix = 0;
		iy = 0;
	}
}
