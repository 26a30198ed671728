/*
 * Checks the game's rules on GameStates loaded from shipped map files through the Match helpers,
 * with no UI: seating and board contents on load, the map list, pathfinding, hex distances, fog of
 * war, capture points, base destruction and checkmate. Each fact loads its own map, usually with
 * Match.Crossing, which also sets the starting player and starts the game. It then calls GameState
 * methods such as moveUnit, killUnit or createPawnAtPosition directly instead of sending actions,
 * and asserts on tiles and pawns at fixed coordinates of that map.
 */
using System.Collections.Generic;
using TinyJSON;
using Xunit;

public class MatchRulesTests : Fresh
{
	[Fact]
	public void LocalGameFromAShippedMapSeatsPlayersAndPlacesBasesSpawnsAndUnits()
	{
		// No starting player is set before startGame, so the check on the current player index
		// only bounds it to the two seats, 0 or 1.
		GameState gs = Match.Load("crossing.bytes", Match.Settings(false));
		gs.startGame();

		Assert.Equal(2, gs.getPlayerCount());
		Assert.Equal("Crossing", gs.getFriendlyMapName());
		Assert.InRange(gs.getCurrentPlayerIndex(), 0, 1);
		Assert.Equal(PlayerIdentifier.PI_1, gs.getPlayer(1).owner);
		// (0,3) is blue's base anchor, on the base column 0 named in the Match.Crossing summary;
		// the same tile must pass both the logical-type check and the anchor check.
		Assert.Equal(TileLogicalType.LT_BASE0, gs.getTileAtPosition(0, 3).logicalType);
		Assert.True(GameDataFunctions.IsTileBaseAnchorType(gs.getTileAtPosition(0, 3)));
		Assert.Equal(5, gs.getBase(PlayerIdentifier.PI_1).hitPoints);
		// (7,5) is one of red's spawn tiles, next to red's base column 8.
		Assert.True(GameDataFunctions.IsSpawnTileSameTeam(gs.getTileAtPosition(7, 5).logicalType, PlayerIdentifier.PI_1));
		Pawn redSoldier = gs.getPawnAtPosition(6, 3);
		Assert.Equal(PawnClass.PC_SOLDIER, redSoldier.role);
		Assert.Equal(TeamSide.TS_TEAM1, redSoldier.team);
		Assert.Equal(TeamColor.TC_RED, redSoldier.color);
		Assert.Equal(TeamRace.TR_ADORABLES, redSoldier.race);
		Assert.True(GameDataFunctions.IsTileWalkableType(gs.getTileAtPosition(3, 3)));
		// (15,15) lies past the map's last column, 8, so it is not walkable.
		Assert.False(GameDataFunctions.IsTileWalkableType(gs.getTileAtPosition(15, 15)));
	}

	[Fact]
	public void OnTheFourBaseMapEachSeatHasItsUnitsAndOnlyTheEnemyBasesCanBeHit()
	{
		// Settings(true) seats blue and green on team 0 and red and yellow on team 1; the map is
		// only loaded, not started, because these checks read the board as loaded.
		GameState gs = Match.Load("fourcorners.bytes", Match.Settings(true));
		Assert.Equal(4, gs.getPlayerCount());
		Assert.Equal(TeamColor.TC_GREEN, gs.getPawnAtPosition(2, 6).color);
		// For PI_0 (blue), base 2 is expected not to be hittable and base 3 is; in this seating
		// green is seat 2 and on blue's team, while yellow is seat 3 and on the enemy team.
		Assert.False(gs.baseIsHittable(TileLogicalType.LT_BASE2, PlayerIdentifier.PI_0));
		Assert.True(gs.baseIsHittable(TileLogicalType.LT_BASE3, PlayerIdentifier.PI_0));
	}

	[Fact]
	public void MapListForAGameTypeIsSortedAndLocksTheUnboughtPackMap()
	{
		// The 1v1 list holds two maps in a fixed order: crossing first and unlocked, then the
		// openfield pack map, locked. The 2v2 random pick is asserted exactly, so the 2v2 list can
		// only yield fourcorners.
		ProxyArray maps = MapUtility.GetMapListForGameType("1v1");

		Assert.Equal(2, maps.Count);
		Assert.Equal("crossing.bytes", (string)maps[0]["filename"]);
		Assert.Equal("thumb_openfield", (string)maps[1]["thumbname"]);
		Assert.False((bool)maps[0]["isLocked"]);
		Assert.True((bool)maps[1]["isLocked"]);
		Assert.Equal("fourcorners.bytes", MapUtility.GetRandomMapFileForGameType("2v2"));
	}

	/// <summary>
	/// Sets up the pathfinder as a unit of this team would use it: wall tiles and tiles of logical
	/// type none are impassable, and setHomeTeam makes units of any other team block tiles.
	/// </summary>
	static AStar PathFor(GameState gs, Pawn unit)
	{
		AStar aStar = new AStar(gs, unit.owner);
		aStar.addInvalidLogicalType(TileLogicalType.LT_WALL);
		aStar.addInvalidLogicalType(TileLogicalType.LT_NONE);
		aStar.setHomeTeam(unit.team);
		return aStar;
	}

	[Fact]
	public void AStarGoesAroundWallsAndIsBlockedByEnemyUnits()
	{
		GameState gs = Match.Crossing();
		Pawn blue = gs.getPawnAtPosition(2, 3);

		// path[0] is the destination, (5,3), so the path runs from the goal back toward the start.
		// It needs more than three tiles because the straight way through (4,3) is inside the wall
		// at (4,2)-(4,4).
		List<TileInstance> path = PathFor(gs, blue).findPath(gs.getTileAtPosition(3, 3), gs.getTileAtPosition(5, 3));
		Assert.True(path.Count > 3);
		Assert.Equal(gs.getTileAtPosition(5, 3), path[0]);
		Assert.DoesNotContain(path, t => t.logicalType == TileLogicalType.LT_WALL);

		// Red units in both gaps of the wall close every way round it.
		gs.createPawnAtPosition(4, 1, TeamColor.TC_RED, PawnClass.PC_SOLDIER, PlayerIdentifier.PI_1, TeamRace.TR_ADORABLES, TeamSide.TS_TEAM1);
		gs.createPawnAtPosition(4, 5, TeamColor.TC_RED, PawnClass.PC_SOLDIER, PlayerIdentifier.PI_1, TeamRace.TR_ADORABLES, TeamSide.TS_TEAM1);
		gs.createPawnAtPosition(4, 0, TeamColor.TC_RED, PawnClass.PC_SOLDIER, PlayerIdentifier.PI_1, TeamRace.TR_ADORABLES, TeamSide.TS_TEAM1);
		gs.createPawnAtPosition(4, 6, TeamColor.TC_RED, PawnClass.PC_SOLDIER, PlayerIdentifier.PI_1, TeamRace.TR_ADORABLES, TeamSide.TS_TEAM1);
		Assert.Empty(PathFor(gs, blue).findPath(gs.getTileAtPosition(3, 3), gs.getTileAtPosition(5, 3)));

		// Without a home team no unit blocks.
		AStar anyTeam = new AStar(gs, blue.owner);
		anyTeam.addInvalidLogicalType(TileLogicalType.LT_WALL);
		anyTeam.addInvalidLogicalType(TileLogicalType.LT_NONE);
		// The same four red blockers are on the board, yet a path is found, so units only block
		// once setHomeTeam has been called.
		Assert.NotEmpty(anyTeam.findPath(gs.getTileAtPosition(3, 3), gs.getTileAtPosition(5, 3)));
	}

	[Fact]
	public void HexDistanceAndTilesInRangeFollowTheShiftedColumns()
	{
		GameState gs = Match.Crossing();

		// Odd and even columns are shifted, so from (2,3) the tile (3,2) is one step away while
		// (3,4) is two. Four columns along the same row cost 4.
		Assert.Equal(1, gs.getHexDistanceBetweenTwoTiles(2, 3, 3, 3));
		Assert.Equal(1, gs.getHexDistanceBetweenTwoTiles(2, 3, 3, 2));
		Assert.Equal(2, gs.getHexDistanceBetweenTwoTiles(2, 3, 3, 4));
		Assert.Equal(4, gs.getHexDistanceBetweenTwoTiles(2, 3, 6, 3));

		// Radius 1 gives the six neighbouring tiles and leaves out the centre tile.
		List<TileInstance> ring = gs.getTilesInRange(2, 3, 1);
		Assert.Equal(6, ring.Count);
		Assert.DoesNotContain(ring, t => t.ix == 2 && t.iy == 3);
		// Tiles off the map are never in range.
		Assert.Equal(2, gs.getTilesInRange(0, 0, 1).Count);
	}

	[Fact]
	public void FogOfWarHidesAnEnemyOutOfSight()
	{
		GameState gs = Match.Crossing(0);
		// Fog is computed for the starting player, blue, so tiles near blue's soldier at (2,3) are
		// visible, while red's soldier at (6,3) and red's base column 8 are not.
		gs.calculateFogOfWar();

		Assert.True(gs.isTileVisible(2, 3));
		Assert.True(gs.isTileVisible(3, 3));
		Assert.False(gs.isTileVisible(6, 3));
		Assert.False(gs.isTileVisible(8, 3));

		// After the starting player is switched to red and fog is recomputed, visibility flips to
		// red's side of the map.
		gs.setStartingPlayerIndex(1);
		gs.calculateFogOfWar();
		Assert.True(gs.isTileVisible(6, 3));
		Assert.False(gs.isTileVisible(2, 3));
	}

	[Fact]
	public void ACapturePointTurnsToTheMoverAndAnEnemyOnlyNeutralisesIt()
	{
		GameState gs = Match.Crossing();
		Pawn blue = gs.getPawnAtPosition(2, 3);
		Pawn red = gs.getPawnAtPosition(6, 3);

		// moveUnit places the pawn directly, without action checks. Landing on the capture point
		// (4,0) turns it to PI_0's capture type.
		gs.moveUnit(blue.identifier, 4, 0);
		Assert.Equal(GameDataFunctions.GetCaptureTileType(PlayerIdentifier.PI_0), gs.getTileAtPosition(4, 0).logicalType);

		gs.moveUnit(blue.identifier, 3, 0);
		// Red steps onto the point after blue has left it. The point goes back to the neutral
		// LT_CAPTURE0, with the matching display type, and does not become red's.
		gs.moveUnit(red.identifier, 4, 0);
		Assert.Equal(TileLogicalType.LT_CAPTURE0, gs.getTileAtPosition(4, 0).logicalType);
		Assert.Equal(TileDisplayType.TT_capture0, gs.getTileAtPosition(4, 0).displayType);
	}

	[Fact]
	public void BaseDestroyedEndsTheGameWithTheWinnerAndEndStats()
	{
		GameState gs = Match.Crossing();

		// Taking 9 from a base with 5 hit points leaves it at 0, not at -4, and that counts as an
		// end by base death.
		gs.addHPToBase(-9, PlayerIdentifier.PI_1);
		Assert.Equal(0, gs.getBase(PlayerIdentifier.PI_1).hitPoints);
		Assert.True(gs.endedViaBaseDeath());
		// The winner is passed to endGame explicitly; the outcome and end stats are read only
		// after this call.
		gs.endGame(PlayerIdentifier.PI_0);

		Assert.Equal(GameOutcome.GO_Player1Wins, gs.getOutcome());
		EndGameStats stats = gs.getEndGameStats();
		Assert.Equal("Player 1", stats.getWinners()[0].name);
		Assert.Equal(0, stats.getLosers()[0].baseHealth);
		// A decided game shows the whole board.
		gs.calculateFogOfWar();
		Assert.True(gs.isTileVisible(8, 3));
	}

	[Fact]
	public void CheckmateNeedsNoEnemyUnitsAndEveryEnemySpawnHeld()
	{
		// Checkmate needs two things: red has no units left, and blue holds both of red's spawn
		// tiles, (7,1) and (7,5). Each condition alone leaves it false.
		GameState gs = Match.Crossing(0);
		Assert.False(gs.isInCheckmateCondition());

		gs.killUnit(gs.getPawnAtPosition(6, 3).identifier);
		Assert.False(gs.isInCheckmateCondition());

		gs.createPawnAtPosition(7, 1, TeamColor.TC_BLUE, PawnClass.PC_SOLDIER, PlayerIdentifier.PI_0, TeamRace.TR_VEGGIENAUTS, TeamSide.TS_TEAM0);
		Assert.False(gs.isInCheckmateCondition());
		gs.createPawnAtPosition(7, 5, TeamColor.TC_BLUE, PawnClass.PC_SOLDIER, PlayerIdentifier.PI_0, TeamRace.TR_VEGGIENAUTS, TeamSide.TS_TEAM0);
		Assert.True(gs.isInCheckmateCondition());
	}
}
