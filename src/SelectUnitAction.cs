using UnityEngine;
using System.Collections;

/// <summary>
/// Selects one of the current player's units: its reach is shown and a SelectUnitContext holds
/// where it may move and what it may attack.
/// </summary>
public class SelectUnitAction : IAction
{
	private Pawn _pawn;
	private float _touchX;
	private float _touchY;
	private bool _isLiveTouch;

	/// <summary>
	/// isLiveTouch is false for an action rebuilt from its JSON, which plays no tap sound.
	/// </summary>
	public SelectUnitAction(GameState gs, int pawnID, float touchX, float touchY, bool isLiveTouch)
	{
		_touchX = touchX;
		_touchY = touchY;
		_isLiveTouch = isLiveTouch;
		_pawn = gs.getPawnWithID(pawnID);
	}

	public bool isValid (GameState gs)
	{
		if (_pawn == null) return false;

		if (gs.getOutcome() != GameOutcome.GO_None) return false;

		if (gs.isOnline() && !gs.isLocallyControlled()) return false;

		// A carried unit must be spat out before another unit is picked.
		if (gs.isInContext("SpitActionContext")) return false;

		if (gs.getCurrentPlayer().owner != _pawn.owner) return false;

		return true;
	}

	public void apply (GameState gs)
	{
		Actions.ClearOverlays();

		int ix;
		int iy;
		gs.getPawnPosition(_pawn.identifier, out ix, out iy);
		if (!gs.isInReplay())
		{
			RangeViewComponent.CreateRangeViewObject(_pawn.color, ix, iy);
			TopMenuController.ShowTopMenuUnitTip(_pawn.role);
		}
		if (_isLiveTouch)
		{
			AudioService.PlaySoundWithVolume("ui_tap_character", 0.45f);
		}

		gs.setActionContext(new SelectUnitContext(_pawn, ix, iy, _touchX, _touchY));
	}

	public void undo(GameState gs)
	{
		gs.clearContext();
	}

	public bool isUndoable()
	{
		return true;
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
		a["touchX"] = (object)_touchX;
		a["touchY"] = (object)_touchY;
		a["pawnID"] = (object)_pawn.identifier;

		h["action"] = (object)a;
		return TinyJSON.JSON.Dump(h, false);
	}

	public string getName() { return "SelectUnitAction"; }

	public bool isVisible(GameState gs)
	{
		int ix;
		int iy;
		gs.getPawnPosition(_pawn.identifier, out ix, out iy);
		return gs.isTileVisible(ix, iy);
	}

	public bool canAlterVisibility() { return false; }

	public void getFocalPoint(GameState gs, out int ix, out int iy)
	{
		gs.getPawnPosition(_pawn.identifier, out ix, out iy);
	}
}
