using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The board's input: a press and its release are mapped to board tiles through the hex view,
/// and turned into the action the current context allows. A release on another tile than the
/// press is a slide.
/// </summary>
public class GestureRecognizerComponent : MonoBehaviour
{
	/// <summary>
	/// Messenger&lt;bool&gt;: false turns board input off, true turns it on again.
	/// </summary>
	public static string MSG_SET_BUBBLE_DOWN_INPUT = "setBubbleDownInput";

	private bool _inputEnabled = true;
	private TileInstance _pressTile;
	private Vector3 _pressPosition;
	private CharacterSpawnData _previewed;
	private ActionContext _previewContext;

	void Awake()
	{
		Messenger<bool>.AddListener(MSG_SET_BUBBLE_DOWN_INPUT, OnSetInput);
		Messenger<CharacterSpawnData>.AddListener(UICharacterButton.MSG_ON_CHAR_SELECT, OnCharacterSelected);
	}

	void OnDestroy()
	{
		Messenger<bool>.RemoveListener(MSG_SET_BUBBLE_DOWN_INPUT, OnSetInput);
		Messenger<CharacterSpawnData>.RemoveListener(UICharacterButton.MSG_ON_CHAR_SELECT, OnCharacterSelected);
	}

	void OnSetInput(bool enabled)
	{
		_inputEnabled = enabled;
		_pressTile = null;
	}

	void Update()
	{
		if (!_inputEnabled)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			_pressPosition = Input.mousePosition;
			_pressTile = TileAtScreenPoint(_pressPosition);
		}
		if (Input.GetMouseButtonUp(0) && _pressTile != null)
		{
			TileInstance releaseTile = TileAtScreenPoint(Input.mousePosition);
			if (releaseTile != null)
			{
				OnGesture(_pressTile, releaseTile, Input.mousePosition);
			}
			_pressTile = null;
		}
	}

	private TileInstance TileAtScreenPoint(Vector3 screenPoint)
	{
		Vector3 world = Camera.main.ScreenToWorldPoint(screenPoint);
		return GetComponent<HexViewComponent>().getTileFromWorldPoint(world.x, world.y);
	}

	private void OnGesture(TileInstance pressTile, TileInstance tile, Vector3 screenPoint)
	{
		GameState gs = GameStateService.GetCurrentGameState();
		if (gs == null || gs.isInReplay() || ActionManager.instance == null)
		{
			return;
		}
		bool slide = pressTile != tile;

		if (gs.isInContext("SpitActionContext"))
		{
			SpitActionContext spit = (SpitActionContext)gs.getActionContext();
			TryAction(new SpitAction(gs, spit.getMobiID(), tile.ix, tile.iy), gs);
			return;
		}

		if (gs.isInContext("SelectUnitContext"))
		{
			SelectUnitContext context = (SelectUnitContext)gs.getActionContext();
			if (!context.isInEnemyContext() && UseSelectedUnit(gs, context.getUnit(), tile, slide))
			{
				return;
			}
			Actions.ClearOverlays();
			gs.clearContext();
		}

		Pawn pawn = gs.getPawnAtPosition(tile.ix, tile.iy);
		if (pawn != null && pawn.owner == gs.getCurrentPlayer().owner)
		{
			TryAction(new SelectUnitAction(gs, pawn.identifier, screenPoint.x, screenPoint.y, true), gs);
		}
		else if (pawn != null)
		{
			TryAction(new SelectEnemyUnitAction(gs, pawn.identifier, screenPoint.x, screenPoint.y), gs);
		}
		else
		{
			Actions.ClearOverlays();
			gs.clearContext();
			TryAction(new SelectSpawnTileAction(gs, tile.ix, tile.iy), gs);
		}
	}

	/// <summary>
	/// What the selected unit does on the tile: a move (confirmed through the top menu), its
	/// attack or ability, or its in-place switch on its own tile. False when it can do nothing
	/// there.
	/// </summary>
	private bool UseSelectedUnit(GameState gs, Pawn unit, TileInstance tile, bool slide)
	{
		int ix = tile.ix;
		int iy = tile.iy;
		List<IAction> candidates = new List<IAction>();
		switch (unit.role)
		{
		case PawnClass.PC_BRAMBLE:
			RootBrambleAction root = new RootBrambleAction(unit.identifier, ix, iy);
			root.setUsingSlideGesture(slide);
			candidates.Add(root);
			candidates.Add(new SpawnThornAction(unit.identifier, ix, iy));
			break;
		case PawnClass.PC_THORNS:
			RetractThornAction retract = new RetractThornAction(unit.identifier, ix, iy);
			retract.setUsingSlideGesture(slide);
			candidates.Add(retract);
			candidates.Add(new SpawnThornAction(unit.identifier, ix, iy));
			break;
		case PawnClass.PC_BOMBSHELL:
			ToggleBombShellModeAction toggle = new ToggleBombShellModeAction(gs, unit.identifier, ix, iy);
			toggle.setUsedSlideGesture(slide);
			candidates.Add(toggle);
			break;
		case PawnClass.PC_MEDIC:
			candidates.Add(new ActiveHealAction(gs, unit.identifier, ix, iy));
			break;
		case PawnClass.PC_MOBI:
			candidates.Add(new EatAction(gs, unit.identifier, ix, iy));
			break;
		case PawnClass.PC_SCRAMBLER:
			candidates.Add(new ScramblerSpellAction(gs, unit.identifier, ix, iy));
			break;
		}
		candidates.Add(new RangeAttackAction(gs, unit.identifier, ix, iy));

		MoveUnitAction move = new MoveUnitAction(gs, unit.identifier, ix, iy);
		if (ActionManager.instance.isValid(move, gs))
		{
			if (TopMenuController.instance != null)
			{
				TopMenuController.instance.showMoveConfirm(move, gs);
			}
			else
			{
				ActionManager.instance.doAction(move, gs);
			}
			return true;
		}
		foreach (IAction action in candidates)
		{
			if (TryAction(action, gs))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A unit picked in the spawn menu is previewed; picked again, it is spawned on the spawn point
	/// picked before it.
	/// </summary>
	void OnCharacterSelected(CharacterSpawnData character)
	{
		GameState gs = GameStateService.GetCurrentGameState();
		if (!_inputEnabled || gs == null || ActionManager.instance == null || !gs.isInContext("SelectSpawnUnitContext"))
		{
			return;
		}
		if (character != _previewed || gs.getActionContext() != _previewContext)
		{
			_previewed = character;
			_previewContext = gs.getActionContext();
			return;
		}
		TryAction(new SpawnUnitAction(gs.getCurrentPlayer().color, character.role), gs);
	}

	private bool TryAction(IAction action, GameState gs)
	{
		if (!ActionManager.instance.isValid(action, gs))
		{
			return false;
		}
		ActionManager.instance.doAction(action, gs);
		return true;
	}
}
