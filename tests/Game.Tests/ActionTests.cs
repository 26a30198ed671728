/*
 * Tests the game's actions on a GameState from Match.Begin: each test drives actions with
 * Match.Do, or checks a refusal with Refused, then asserts the board, the pawns and the current
 * player's wits (actionPoints). State saves the match as JSON with its save time stripped, so
 * Refused can show that a refused action leaves the saved state unchanged. The class inherits
 * Fresh, so each test starts from a reset engine and its own temporary data folder. The last test
 * sends actions through serialize and ActionFactory.loadAction and back.
 */
using TinyJSON;
using Xunit;

public class ActionTests : Fresh
{
	/// <summary>The match as saved, less the time it is saved at.</summary>
	static string State(GameState gs)
	{
		// The pattern removes each quoted string that begins like a date-time ("dddd-dd-ddT…"), so
		// two saves taken at different moments compare equal when only their time differs.
		return System.Text.RegularExpressions.Regex.Replace(GameStateUtil.SerializeGameStateToJSON(gs, false), "\"\\d{4}-\\d\\d-\\d\\dT[^\"]*\"", "");
	}

	static void Refused(GameState gs, string name, string keys = "")
	{
		// Only isValid is called and the action is never run, so comparing the states before and
		// after proves that checking an action changes nothing. An empty keys string is for
		// actions that take no parameters.
		string before = State(gs);
		Assert.False(ActionManager.instance.isValid(Match.Action(gs, name, keys), gs), name + " " + keys + " should be refused");
		Assert.Equal(before, State(gs));
	}

	[Fact]
	public void SpawningOnAFreeSpawnPointSpendsTheUnitsCost()
	{
		GameState gs = Match.Begin();
		Assert.Equal(5, gs.getCurrentPlayer().actionPoints);

		// A spawn can be undone: the unit goes, and the wits and the spawn point come back.
		Match.Do(gs, "SelectSpawnTileAction", "\"ix\":1,\"iy\":1");
		// Colour and role go into the JSON keys as the integer values of their enums.
		Match.Do(gs, "SpawnUnitAction", "\"color\":" + (int)TeamColor.TC_BLUE + ",\"role\":" + (int)PawnClass.PC_SOLDIER);
		ActionManager.instance.undo(gs);
		Assert.Null(gs.getPawnAtPosition(1, 1));
		Assert.Equal(5, gs.getCurrentPlayer().actionPoints);
		Assert.False(gs.isSpawnPointUsed(1, 1));

		Match.Do(gs, "SelectSpawnTileAction", "\"ix\":1,\"iy\":1");
		Match.Do(gs, "SpawnUnitAction", "\"color\":" + (int)TeamColor.TC_BLUE + ",\"role\":" + (int)PawnClass.PC_SOLDIER);

		Pawn soldier = gs.getPawnAtPosition(1, 1);
		Assert.Equal(PawnClass.PC_SOLDIER, soldier.role);
		Assert.Equal(TeamSide.TS_TEAM0, soldier.team);
		// 5 - 3: the soldier cost 2 wits.
		Assert.Equal(3, gs.getCurrentPlayer().actionPoints);
		Assert.True(gs.isSpawnPointUsed(1, 1));

		// Not enough wits for a heavy (4), and a used spawn point stays used this turn.
		Match.Do(gs, "SelectSpawnTileAction", "\"ix\":1,\"iy\":5");
		// The tile at (1,5) was accepted, but 3 wits are fewer than the heavy's 4, so the spawn is
		// refused.
		Refused(gs, "SpawnUnitAction", "\"color\":" + (int)TeamColor.TC_BLUE + ",\"role\":" + (int)PawnClass.PC_HEAVY);
		// Deleting the soldier outright frees tile (1,1), yet selecting it is still refused, so
		// the used flag does not depend on a pawn standing there.
		gs.deletePawnWithID(soldier.identifier);
		Refused(gs, "SelectSpawnTileAction", "\"ix\":1,\"iy\":1");
		// The enemy's spawn point is not the player's.
		Refused(gs, "SelectSpawnTileAction", "\"ix\":7,\"iy\":1");
	}

	[Fact]
	public void ASelectedUnitMovesWithinItsRangeOnly()
	{
		GameState gs = Match.Begin();
		// Match.Begin leaves a pawn at (2,3). The runner put at (2,2) takes up a tile the soldier
		// would otherwise reach.
		Pawn soldier = gs.getPawnAtPosition(2, 3);
		Match.Place(gs, 2, 2, PawnClass.PC_RUNNER, 0);

		Match.Select(gs, soldier);
		Assert.True(gs.isInContext("SelectUnitContext"));
		// (7,3) and (4,3) are out of reach and (2,2) is taken by the runner; only (3,4), below, is
		// accepted.
		Refused(gs, "MoveUnitAction", Match.At(soldier.identifier, 7, 3) + ",\"cancelled\":false");
		Refused(gs, "MoveUnitAction", Match.At(soldier.identifier, 4, 3) + ",\"cancelled\":false");
		Refused(gs, "MoveUnitAction", Match.At(soldier.identifier, 2, 2) + ",\"cancelled\":false");

		Match.Do(gs, "MoveUnitAction", Match.At(soldier.identifier, 3, 4) + ",\"cancelled\":false");
		Assert.Same(soldier, gs.getPawnAtPosition(3, 4));
		Assert.Null(gs.getPawnAtPosition(2, 3));
		Assert.True(soldier.hasMoved);
		// 5 to 4, so the move cost 1 wit. The context is then cleared, which is why later tests
		// select a unit again before each action.
		Assert.Equal(4, gs.getCurrentPlayer().actionPoints);
		Assert.Null(gs.getActionContext());
	}

	[Fact]
	public void AKillRefundsTheWitAndTheBombshellSplashHurtsTheNeighbours()
	{
		GameState gs = Match.Begin();
		Pawn soldier = gs.getPawnAtPosition(2, 3);
		Pawn runner = Match.Place(gs, 3, 3, PawnClass.PC_RUNNER, 1);
		Pawn farRunner = Match.Place(gs, 3, 5, PawnClass.PC_RUNNER, 1);

		Match.Select(gs, soldier);
		// The far runner at (3,5) is out of range. The adjacent one at (3,3) can be hit.
		Refused(gs, "RangeAttackAction", Match.At(soldier.identifier, 3, 5));
		Match.Do(gs, "RangeAttackAction", Match.At(soldier.identifier, 3, 3));
		Assert.Null(gs.getPawnWithID(runner.identifier));
		// Still 5 after the attack, so a kill leaves the wits where they were.
		Assert.Equal(5, gs.getCurrentPlayer().actionPoints);
		Assert.NotNull(gs.getPawnWithID(farRunner.identifier));

		Pawn bombshell = Match.Place(gs, 2, 1, PawnClass.PC_BOMBSHELL, 0);
		Pawn[] near = { Match.Place(gs, 4, 0, PawnClass.PC_SOLDIER, 1), Match.Place(gs, 5, 0, PawnClass.PC_SOLDIER, 1), Match.Place(gs, 5, 1, PawnClass.PC_SOLDIER, 1) };
		Match.Select(gs, bombshell);
		Match.Do(gs, "ToggleBombShellModeAction", Match.At(bombshell.identifier, 2, 1) + ",\"usedSlide\":false");
		Assert.True(bombshell.isAlt);
		// The toggle cleared the selection, so the bombshell is selected again before it attacks.
		Match.Select(gs, bombshell);
		// The target (4,1) is empty; the three enemy soldiers at (4,0), (5,0) and (5,1) next to it
		// are each left with 2 health by the splash.
		Match.Do(gs, "RangeAttackAction", Match.At(bombshell.identifier, 4, 1));

		foreach (Pawn p in near) Assert.Equal(2, p.health);
		// 5 to 3: the mode toggle and the splash attack cost 2 wits together.
		Assert.Equal(3, gs.getCurrentPlayer().actionPoints);
	}

	[Fact]
	public void AMedicHealsAFriendlyUnit()
	{
		GameState gs = Match.Begin();
		Pawn soldier = gs.getPawnAtPosition(2, 3);
		Pawn medic = Match.Place(gs, 2, 2, PawnClass.PC_MEDIC, 0);
		gs.addHealthToPawn(-2, soldier.identifier);

		Match.Select(gs, medic);
		Match.Do(gs, "ActiveHealAction", Match.At(medic.identifier, 2, 3));

		// Health ends one above maxHealth, so the heal is not capped at the unit's maximum.
		Assert.Equal(soldier.maxHealth + 1, soldier.health);
		Assert.True(medic.hasAttacked);
		// The heal cost 1 wit.
		Assert.Equal(4, gs.getCurrentPlayer().actionPoints);
	}

	[Fact]
	public void AMobiEatsAFriendlyUnitAndSpitsItOut()
	{
		GameState gs = Match.Begin();
		Pawn soldier = gs.getPawnAtPosition(2, 3);
		Pawn mobi = Match.Place(gs, 2, 2, PawnClass.PC_MOBI, 0);

		Match.Select(gs, mobi);
		Match.Do(gs, "EatAction", Match.At(mobi.identifier, 2, 3));
		Assert.True(gs.isInContext("SpitActionContext"));
		// The carried unit must be spat out before another unit is picked, and only onto a free tile.
		Refused(gs, "SelectUnitAction", "\"pawnID\":" + soldier.identifier + ",\"touchX\":0,\"touchY\":0");
		// (2,3) is refused because the eaten soldier still stands there until it is spat out, as
		// the next test shows when the turn ends first.
		Refused(gs, "SpitAction", Match.At(mobi.identifier, 2, 3));

		Match.Do(gs, "SpitAction", Match.At(mobi.identifier, 3, 2));
		Assert.Same(soldier, gs.getPawnAtPosition(3, 2));
		Assert.Null(gs.getPawnAtPosition(2, 3));
		// Being spat out counts as the soldier's move and as the mobi's attack, and eating and
		// spitting together cost 1 wit.
		Assert.True(soldier.hasMoved);
		Assert.True(mobi.hasAttacked);
		Assert.Equal(4, gs.getCurrentPlayer().actionPoints);
	}

	[Fact]
	public void EndingTheTurnBeforeTheSpitLeavesTheEatenUnitWhereItWas()
	{
		GameState gs = Match.Begin();
		Pawn soldier = gs.getPawnAtPosition(2, 3);
		Pawn mobi = Match.Place(gs, 2, 2, PawnClass.PC_MOBI, 0);
		Match.Select(gs, mobi);
		Match.Do(gs, "EatAction", Match.At(mobi.identifier, 2, 3));

		Match.Do(gs, "EndTurnAction");

		// The soldier was never taken off (2,3), so ending the turn leaves it there with no
		// context open.
		Assert.Same(soldier, gs.getPawnAtPosition(2, 3));
		Assert.Null(gs.getActionContext());
		// The selection and the eating are taken off the timeline with the spit they led to.
		var frames = new System.Collections.Generic.List<string>();
		// Each serialized timeline frame is read as a Hashtable, and its "frameName" gives the
		// sequence compared below.
		foreach (System.Collections.Hashtable frame in gs.getTimeline().serializeToJSON()) frames.Add((string)frame["frameName"]);
		Assert.Equal(new[] { "State", "StartTurnAction", "EndTurnAction" }, frames.ToArray());
	}

	[Fact]
	public void ABrambleRootsGrowsThornsRetractsOneAndUprootingKillsTheRest()
	{
		GameState gs = Match.Begin();
		Pawn bramble = Match.Place(gs, 3, 3, PawnClass.PC_BRAMBLE, 0);

		Match.Select(gs, bramble);
		// Rooting sets isAlt. Rooting again later clears it.
		Match.Do(gs, "RootBrambleAction", Match.At(bramble.identifier, 3, 3));
		Assert.True(bramble.isAlt);
		Match.Select(gs, bramble);
		Match.Do(gs, "SpawnThornAction", Match.At(bramble.identifier, 3, 4));
		Pawn thornA = gs.getPawnAtPosition(3, 4);
		Assert.Equal(PawnClass.PC_THORNS, thornA.role);
		// The first thorn records the bramble as originPawn, and a thorn grown from a thorn
		// records its parent in spawnedFromID, so thorns form a chain back to the bramble.
		Assert.Equal(bramble.identifier, thornA.originPawn);
		Match.Select(gs, thornA);
		Match.Do(gs, "SpawnThornAction", Match.At(thornA.identifier, 3, 5));
		Pawn thornB = gs.getPawnAtPosition(3, 5);
		Assert.Equal(thornA.identifier, thornB.spawnedFromID);
		// Rooting and growing two thorns cost 2 wits in total.
		Assert.Equal(5 - 2, gs.getCurrentPlayer().actionPoints);

		Match.Select(gs, thornB);
		Match.Do(gs, "RetractThornAction", Match.At(thornB.identifier, 3, 5));
		Assert.Null(gs.getPawnAtPosition(3, 5));

		// Two end/start pairs bring the turn back to the bramble's side before the uproot.
		Match.Do(gs, "EndTurnAction");
		Match.Do(gs, "StartTurnAction");
		Match.Do(gs, "EndTurnAction");
		Match.Do(gs, "StartTurnAction");
		Match.Select(gs, bramble);
		Match.Do(gs, "RootBrambleAction", Match.At(bramble.identifier, 3, 3));
		Assert.False(bramble.isAlt);
		// Uprooting also removes the thorn left at (3,4).
		Assert.Null(gs.getPawnAtPosition(3, 4));
	}

	[Fact]
	public void TheScramblerConvertsAnEnemy()
	{
		GameState gs = Match.Begin();
		Pawn scrambler = Match.Place(gs, 5, 3, PawnClass.PC_SCRAMBLER, 0);
		// Match.Begin leaves an enemy pawn at (6,3).
		Pawn enemy = gs.getPawnAtPosition(6, 3);

		Match.Select(gs, scrambler);
		Match.Do(gs, "ScramblerSpellAction", Match.At(scrambler.identifier, 6, 3));

		Assert.Equal(TeamSide.TS_TEAM0, enemy.team);
		Assert.Equal(TeamColor.TC_BLUE, enemy.color);
		// The converted unit takes the caster's side and colour, and is left with 1 health.
		Assert.Equal(1, enemy.health);
	}

	[Fact]
	public void EndTurnPassesToTheNextPlayerWhoseStartGivesTheirWits()
	{
		GameState gs = Match.Begin();
		Pawn soldier = gs.getPawnAtPosition(2, 3);
		// moveUnit puts the soldier on (4,0) without an action or a wit cost. Per the later count,
		// this is a capture point.
		gs.moveUnit(soldier.identifier, 4, 0);

		Match.Do(gs, "EndTurnAction");
		// Ending the turn already moves the seat to index 1 and the turn count to 2, before
		// StartTurnAction gives any wits.
		Assert.Equal(1, gs.getCurrentPlayerIndex());
		Assert.Equal(2, gs.getTurnCount());
		Match.Do(gs, "StartTurnAction");
		// 5 a turn, and 3 more on the second seat's first turn.
		Assert.Equal(8, gs.getCurrentPlayer().actionPoints);

		Match.Do(gs, "EndTurnAction");
		Match.Do(gs, "StartTurnAction");
		// Blue's 5 left from turn one, 5 more and 1 for the capture point it holds.
		Assert.Equal(11, gs.getCurrentPlayer().actionPoints);
		// hasMoved is false again once its side's new turn starts.
		Assert.False(soldier.hasMoved);
	}

	[Fact]
	public void TheStartingPlayersDamagedUnitsHealUpToTheirMaximum()
	{
		GameState gs = Match.Begin();
		Pawn soldier = gs.getPawnAtPosition(2, 3);
		Pawn heavy = Match.Place(gs, 3, 3, PawnClass.PC_HEAVY, 0);
		Pawn red = gs.getPawnAtPosition(6, 3);
		gs.addHealthToPawn(-2, soldier.identifier);
		gs.addHealthToPawn(-1, heavy.identifier);
		gs.addHealthToPawn(-2, red.identifier);

		Match.Do(gs, "EndTurnAction");
		Match.Do(gs, "StartTurnAction");
		// Only the side whose turn starts heals. Red's unit reaches 2 at its start while the
		// soldier stays at 1.
		Assert.Equal(2, red.health);
		Assert.Equal(1, soldier.health);

		Match.Do(gs, "EndTurnAction");
		Match.Do(gs, "StartTurnAction");
		// At its own side's start the soldier gains 1 and the heavy, one down, is back at its
		// maximum.
		Assert.Equal(2, soldier.health);
		Assert.Equal(heavy.maxHealth, heavy.health);
	}

	[Fact]
	public void EveryNewActionReloadsFromItsOwnJSON()
	{
		GameState gs = Match.Begin();
		Pawn soldier = gs.getPawnAtPosition(2, 3);
		// The actions are built directly with arbitrary arguments. Only their serialization is
		// checked, so whether they would be valid on this board does not matter.
		IAction[] actions =
		{
			new StartTurnAction(),
			new SelectSpawnTileAction(gs, 1, 1),
			new SpawnUnitAction(TeamColor.TC_BLUE, PawnClass.PC_MOBI),
			new SelectUnitAction(gs, soldier.identifier, 1.5f, 2.5f, false),
			new SpitAction(gs, soldier.identifier, 3, 3),
			new ToggleBombShellModeAction(gs, soldier.identifier, 2, 3),
			new SpawnThornAction(soldier.identifier, 3, 4),
		};
		foreach (IAction action in actions)
		{
			IAction loaded = ActionFactory.loadAction(gs, action.serialize());
			Assert.Equal(action.GetType(), loaded.GetType());
			// The serialized strings are compared, so each field an action writes must be read
			// back by loadAction.
			Assert.Equal(action.serialize(), loaded.serialize());
		}
	}
}
