/*
 * Holds the complete state of a turn-based match on a hex board: a tile grid and a pawn grid that
 * share (i, j) indices, the players and their bases in turn order, the spawn points in use,
 * per-tile fog visibility and a replay timeline. The constructor builds players and bases from the
 * settings. initializeFromBoardData may then load a saved board, and startGame picks a starting
 * player when none is set. Pawns are found by scanning the grid for an identifier, so a pawn's
 * position is never stored. Mutating methods change the arrays first and then raise the matching
 * event, which listeners outside this class use to follow the game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameState
{
	#region Delegates
	/// <summary>
	/// Signatures of the notifications raised after state changes; positions are (i, j) storage
	/// indices, and units are referred to by pawn identifier rather than by reference.
	/// </summary>
	public delegate void OnUnitMoveEventHandler(int pawnID, int origi, int origj, int desti, int destj);
	public delegate void OnUnitAttackedEventHandler(int pawnID, int targetI, int targetJ);
	public delegate void OnUnitDamagedEventHandler(int pawnID, int damageDone);
	/// <summary>
	/// targetList holds pawn identifiers, and targetBases holds the owners of the bases that were
	/// hit.
	/// </summary>
	public delegate void OnUnitHitTargetEventHandler(int attackinID, List<int> targetList, List<PlayerIdentifier> targetBases);
	public delegate void OnKillUnitEventHandler(int pawnID);
	public delegate void OnStartTurnEventHandler();
	public delegate void OnActionPointsChangedHandler(int newPointValue);
	public delegate void OnHealthChangedHandler(int newHealthValue, int oldHealthValue, bool damaged, int pawnID);
	public delegate void OnCapturePointChangedHandler(int i, int j, TileLogicalType newType);
	public delegate void OnBaseHealthChangedHandler(int newBaseValue, PlayerIdentifier owner);
	public delegate void OnUnitTeamChangedHandler(int pawnID, TeamColor newTeamColor);
	public delegate void OnEndTurnEventHandler();
	public delegate void OnTransportUnitStartEventHandler(int transportedUnitID, int transporterID);
	public delegate void OnUnloadTransportEventHandler(int unloadingUnitID, int transporterID);
	public delegate void OnUnitTransformedEventHandler(int pawnID, bool isAlt, bool prevAlt);
	public delegate void OnWitGivenEventHandler(int pawnID);
	public delegate void OnSpawnedUnitEventHandler(int i, int j);
	public delegate void OnResetSpawnEventHandler();
	public delegate void OnFogOfWarUpdateEventHandler();
	#endregion

	#region Events
	/// <summary>
	/// Each event is raised only after a null test, so firing with no subscribers does nothing; no
	/// shown code in this class subscribes to them.
	/// </summary>
	public event OnUnitMoveEventHandler OnUnitMoveEvent;
	public event OnUnitAttackedEventHandler OnUnitAttackedEvent;
	public event OnUnitDamagedEventHandler OnUnitDamagedEvent;
	public event OnUnitHitTargetEventHandler OnUnitTargetEvent;
	public event OnKillUnitEventHandler OnKillUnitEvent;
	public event OnStartTurnEventHandler OnStartTurnEvent;
	public event OnActionPointsChangedHandler OnActionPointsChanged;
	public event OnHealthChangedHandler OnHealthChanged;
	public event OnCapturePointChangedHandler OnCapturePointsChanged;
	public event OnBaseHealthChangedHandler OnBaseHealthChanged;
	public event OnUnitTeamChangedHandler OnUnitTeamChanged;
	public event OnEndTurnEventHandler OnEndTurnEvent;
	public event OnTransportUnitStartEventHandler OnTransportUnitStartEvent;
	public event OnUnloadTransportEventHandler OnUnloadTransportEvent;
	public event OnUnitTransformedEventHandler OnUnitTransformedEvent;
	public event OnWitGivenEventHandler OnWitGivenEvent;
	public event OnSpawnedUnitEventHandler OnSpawnedUnitEvent;
	public event OnResetSpawnEventHandler OnResetSpawnEvent;
	public event OnFogOfWarUpdateEventHandler OnFogOfWarUpdateEvent;
	#endregion

	/// <summary>
	/// Set to -1 until a starting player is chosen; while it is negative, getCurrentPlayer falls
	/// back to slot 0.
	/// </summary>
	private int _currentPlayerIndex;

	private ActionContext _currentContext;

	/// <summary>
	/// Indexed [i, j] across the full maximum map size. A tile's ix/iy record its storage slot,
	/// while iAxisIndex/jAxisIndex are the hex axis coordinates used for distance and adjacency.
	/// </summary>
	private TileInstance[,] _tiles = new TileInstance[GameConstants.kMaxMapWidth, GameConstants.kMaxMapHeight];
	/// <summary>
	/// Slots 0 to _playerCount - 1 hold the players in turn order, and the remaining slots stay
	/// null; _bases uses the same slot for each player's base.
	/// </summary>
	private Player[] _players = new Player[GameConstants.kMaxPlayers];
	/// <summary>
	/// Same shape as _tiles, with at most one pawn per tile; null means the tile is empty.
	/// </summary>
	private Pawn[,] _pawns = new Pawn[GameConstants.kMaxMapWidth, GameConstants.kMaxMapHeight];
	private Base[] _bases = new Base[GameConstants.kMaxPlayers];
	private int _playerCount;
	private string _mapName;
	private string _friendlyName;
	private string _tileSetName;
	private GameSettings _settings;
	/// <summary>
	/// setUsedSpawn appends without a duplicate check, so the same position can appear more than
	/// once.
	/// </summary>
	private List<TilePosition> _usedSpawns;
	private int _turnCount;
	private GameOutcome _outcome;
	private string _onlineRoomKey;
	private string _localKey;
	private bool _isOnline;
	private bool _isLocallyControlled;
	private bool _isInReplay;
	private GameStateTimeline _timeline;
	private PlayerIdentifier _replayStarter;
	private TeamSide _replayStarterTeam;
	private bool _isEndGameReplay;
	private bool _isPublicReplay;
	private EndGameStats _endStats;
	/// <summary>
	/// Per-tile visibility for the viewing side, rebuilt from scratch by calculateFogOfWar.
	/// </summary>
	private bool[,] _tileVisible = new bool[GameConstants.kMaxMapWidth, GameConstants.kMaxMapHeight];

	public GameState(GameSettings settings)
	{
		_currentContext = null;

		_currentPlayerIndex = -1;
		_isOnline = false;
		_onlineRoomKey = string.Empty;
		_isLocallyControlled = true;
		_settings = settings;
		_friendlyName = string.Empty;
		_turnCount = 1;
		_outcome = GameOutcome.GO_None;
		_timeline = null;
		_isInReplay = false;
		_usedSpawns = new List<TilePosition>();
		_isEndGameReplay = false;
		_isPublicReplay = false;
		_endStats = null;
		_timeline = new GameStateTimeline();

		// Every slot gets a fresh LT_NONE tile, so cells outside the real map count as nothing;
		// getTilesInRange skips them.
		for (Int32 k = 0; k < GameConstants.kMaxMapWidth; ++k)
		{
			for (Int32 j = 0; j < GameConstants.kMaxMapHeight; ++j)
			{
				_tiles[k, j] = new TileInstance();
				TileInstance tile = _tiles[k, j];
				tile.displayType = TileDisplayType.TT_none;
				tile.logicalType = TileLogicalType.LT_NONE;
				tile.ix = k;
				tile.iy = j;
				tile.imageIndex = 0;
				_pawns[k, j] = null;
			}
		}

		for (Int32 player = 0; player < GameConstants.kMaxPlayers; ++player)
		{
			_bases[player] = null;
			_players[player] = null;
		}

		// The order of the turn list fixes each player's slot, and base k is created for player k
		// with the same colour, owner, race and team.
		List<Player> turnOrder = settings.getTurnList();
		_playerCount = turnOrder.Count;

		for (int k = 0; k < _playerCount; ++k)
		{
			_players[k] = turnOrder[k];
			Base newBase = new Base();
			// Bases start with 5 hit points; addHPToBase later clamps health to the range 0 to
			// kMaxBaseHealth.
			newBase.hitPoints = 5;
			newBase.color = _players[k].color;
			newBase.owner = _players[k].owner;
			newBase.race = _players[k].race;
			newBase.team = _players[k].team;
			_bases[k] = newBase;
		}
		// Every tile starts hidden until calculateFogOfWar runs.
		this.clearTileVisibility(false);
	}

	/// <summary>
	/// Tiles are taken from the board data by reference, while pawns are rebuilt through
	/// CreatePawn, which receives !useUnitStats as its last argument. Saved per-unit stats are
	/// copied onto the new pawn only when useUnitStats is true. Pawn slots the data leaves empty
	/// keep their current content, which is null on a newly built state.
	/// </summary>
	public void initializeFromBoardData(BoardData data, bool useUnitStats)
	{
		_mapName = data.getMapName();
		_friendlyName = data.getFriendlyMapName();
		_turnCount = data.getTurnCount();
		_tileSetName = data.getTilesetName();
		for (int k = 0; k < GameConstants.kMaxMapWidth; ++k)
		{
			for (int j = 0; j < GameConstants.kMaxMapHeight; ++j)
			{
				TileInstance tile = data.getTile(k, j);
				_tiles[k, j] = tile;
				Pawn pawn = data.getPawn(k, j);
				// A stored pawn with role PC_NIL or team TS_NULL marks an empty slot.
				if (pawn.role != PawnClass.PC_NIL && pawn.team != TeamSide.TS_NULL)
				{
					Pawn p = GameDataFunctions.CreatePawn(pawn.color, pawn.role, pawn.race, pawn.owner, pawn.team, !useUnitStats);
					if (useUnitStats)
					{
						GameDataFunctions.CopyPawnTo(p, pawn);
					}
					_pawns[k, j] = p;
				}
			}
		}
		// Base health is loaded by slot index only when the data carries bases, so slot p of the
		// data must belong to the same player as _bases[p].
		if (data.basesCount() > 0)
		{
			for (int p = 0; p < _playerCount; ++p)
			{
				_bases[p].hitPoints = data.getBaseHealth(p);
			}
		}
		// A negative stored index keeps the current value, which is -1 on a new state, so
		// startGame can still pick a player.
		int index = data.getStartingPlayerIndex();
		if (index >= 0)
		{
			_currentPlayerIndex = index;
		}
		_outcome = data.getOutcome();
		_endStats = data.getEndGameStats();
		// Saved replay entries are appended in order after whatever the timeline already holds.
		List<GSTimelineData> replay = data.getReplay();
		for (int i = 0; i < replay.Count; i++)
		{
			_timeline.pushOntoTimeline(replay[i]);
		}
		// Replaces the spawn list with the data's list object itself.
		_usedSpawns = data.getUsedSpawns();
	}

	public void startGame()
	{
		// Online games get their starting index through setStartingPlayerIndex or
		// setStartingPlayerIndexOfPlayerWithID instead.
		if (_isOnline == false)
		{
			if (_currentPlayerIndex < 0)
			{
				// The integer overload of Random.Range excludes its maximum, so with 2 players
				// this yields 0 or 1.
				_currentPlayerIndex = UnityEngine.Random.Range(0, _playerCount);
			}
		}
	}
	
	/// <summary>
	/// Maps the winner's identifier to an outcome. PI_0 and PI_1 count as team wins only when every
	/// player slot is filled, and as player wins otherwise. PI_2 always gives a team 1 win and PI_3
	/// a team 2 win, and any other identifier leaves the outcome unchanged.
	/// </summary>
	public void endGame(PlayerIdentifier winner)
	{
		if (winner == PlayerIdentifier.PI_0)
		{
			if (_playerCount == GameConstants.kMaxPlayers)
				setOutcome(GameOutcome.GO_Team1Wins);
			else
				setOutcome(GameOutcome.GO_Player1Wins);
		}
		else if (winner == PlayerIdentifier.PI_1)
		{
			if (_playerCount == GameConstants.kMaxPlayers)
				setOutcome(GameOutcome.GO_Team2Wins);
			else
				setOutcome(GameOutcome.GO_Player2Wins);
		}
		else if (winner == PlayerIdentifier.PI_2)
		{
			setOutcome(GameOutcome.GO_Team1Wins);
		}
		else if (winner == PlayerIdentifier.PI_3)
		{
			setOutcome(GameOutcome.GO_Team2Wins);
		}
		// Stats are computed after the outcome is set, because calculateEndGameStats splits
		// winners from losers by reading getOutcome; during a replay nothing is recalculated or
		// recorded.
		if (isInReplay() == false)
		{
			calculateEndGameStats();
			pushOntoTimeline(GameStateTimeline.CreateStateTimelineData(this));
		}
	}

	public string getMapName() { return _mapName; }
	public string getFriendlyMapName() { return _friendlyName; }
	public int getPlayerCount() { return _playerCount; }
	public int getTurnCount() { return _turnCount; }
	public void setTurnCount(int count) { _turnCount = count; }
	/// <summary>
	/// Returns true as soon as any filled slot holds a placeholder player.
	/// </summary>
	public bool hasPlaceholderPlayers()
	{
		for (int k = 0; k < getPlayerCount(); ++k)
		{
			Player p = getPlayer(k);
			if (p != null && p.isPlaceHolder)
			{
				return true;
			}
		}
		return false;
	}


	public ActionContext getActionContext()
	{
		return _currentContext;
	}
	public bool isInContext(string contextType)
	{
		if (_currentContext == null)
		{
			return false;
		}
		return _currentContext.getContextType() == contextType;
	}
	/// <summary>
	/// Replaces the current context and does nothing else; isInContext compares the new context's
	/// getContextType string.
	/// </summary>
	public void setActionContext(ActionContext context)
	{
		clearContext();
		_currentContext = context;
	}
	public void clearContext()
	{
		_currentContext = null;
	}

	// --- Player Functions --- //

	// Returns the player whose turn it currently is.
	public Player getCurrentPlayer()
	{
		if (_currentPlayerIndex < 0)  // this will allow us to make decisions for more than the current player in single-player scenarios
		{
			return _players[0];
		}
		return _players[_currentPlayerIndex];
	}

	public int getCurrentPlayerIndex() { return _currentPlayerIndex; }

	public Player getPlayer(int index)
	{
		return _players[index];
	}
	/// <summary>
	/// Linear search over the filled slots; returns null when no player has that owner.
	/// </summary>
	public Player getPlayer(PlayerIdentifier playerID)
	{
		for (Int32 k = 0; k < _playerCount; ++k)
		{
			if (_players[k].owner == playerID)
			{
				return _players[k];
			}
		}
		return null;
	}
	/// <summary>
	/// Matches on the gcID string with ==, which compares string values; returns null when no
	/// player matches.
	/// </summary>
	public Player getPlayer(string gcID)
	{
		for (int k = 0; k < _playerCount; ++k)
		{
			if (_players[k].gcID == gcID)
				return _players[k];
		}
		return null;
	}

	// --- Pawn Functions --- //

	public Pawn getPawnWithID(int pawnID)
	{
		// Scans the whole grid, i outer and j inner, and returns the first pawn with the ID, or
		// null when the ID is not on the board.
		for (Int32 k = 0; k < GameConstants.kMaxMapWidth; ++k)
		{
			for (Int32 j = 0; j < GameConstants.kMaxMapHeight; ++j)
			{
				Pawn pawn = _pawns[k, j];
				if (pawn != null)
				{
					if (pawn.identifier == pawnID)
					{
						return pawn;
					}
				}
			}
		}
		return null;
	}
	/// <summary>
	/// If no pawn has the ID, both outputs stay 0, so the caller receives (0, 0).
	/// </summary>
	public void getPawnPosition(int pawnID, out int iIndex, out int jIndex)
	{
		iIndex = 0;
		jIndex = 0;

		for (Int32 k = 0; k < GameConstants.kMaxMapWidth; ++k)
		{
			for (Int32 j = 0; j < GameConstants.kMaxMapHeight; ++j)
			{
				Pawn pawn = _pawns[k, j];
				if (pawn != null)
				{
					if (pawn.identifier == pawnID)
					{
						iIndex = k;
						jIndex = j;
						return;
					}
				}
			}
		}
	}
	public Pawn getPawnAtPosition(int i, int j)
	{
		return _pawns[i, j];
	}
	/// <summary>
	/// Overwrites whatever pawn was at (i, j). If the tile is a spawn tile, the position is
	/// recorded as used and OnSpawnedUnitEvent fires.
	/// </summary>
	public Pawn createPawnAtPosition(int i, int j, TeamColor color, PawnClass role, PlayerIdentifier owner, TeamRace race, TeamSide team)
	{
		Pawn p = GameDataFunctions.CreatePawn(color, role, race, owner, team, true);
		_pawns[i, j] = p;
		TileInstance tile = getTileAtPosition(i, j);
		if (GameDataFunctions.IsTileSpawnType(tile))
		{
			setUsedSpawn(i, j);
		}
		return (p);
	}
	/// <summary>
	/// Places an existing pawn with no spawn bookkeeping and no events.
	/// </summary>
	public void addPawnAtPosition(Pawn p, int i, int j)
	{
		_pawns[i, j] = p;
	}
	/// <summary>
	/// Clears the pawn's slot silently; unlike killUnit, it raises no event and leaves linked
	/// thorns in place.
	/// </summary>
	public void deletePawnWithID(int pawnID)
	{
		Pawn pawn = getPawnWithID(pawnID);
		int iAxis = 0;
		int jAxis = 0;
		this.getPawnPosition(pawnID, out iAxis, out jAxis);
		_pawns[iAxis, jAxis] = null;
	}

	// --- Tile Functions --- //

	public TileInstance getTileAtPosition(int i, int j)
	{
		return _tiles[i, j];
	}
	/// <summary>
	/// Converts hex axis coordinates to storage indices with j = y + x / 2, where integer division
	/// truncates. For example, (x 3, y 1) maps to slot (3, 2). Coordinates that fall outside the
	/// grid return null.
	/// </summary>
	public TileInstance getTileAtHexCoordinate(int x, int y)
	{
		Int32 i = x;
		Int32 j = y + (x / 2);
		if (i >= 0 && i < GameConstants.kMaxMapWidth)
		{
			if (j >= 0 && j < GameConstants.kMaxMapHeight)
			{
				return _tiles[i, j];
			}
		}
		return null;
	}
	/// <summary>
	/// Reads the tile's hex axis indices rather than its storage slot, then applies the offset for
	/// one of six neighbours, for example North is (x, y - 1) and NorthEast is (x + 1, y - 1).
	/// Returns null for an off-grid neighbour or an unknown direction.
	/// </summary>
	public TileInstance getAdjacentTile(int i, int j, TileLocation relativeCoord)
	{
		TileInstance inst = getTileAtPosition(i, j);
		int x = inst.iAxisIndex;
		int y = inst.jAxisIndex;
		switch (relativeCoord)
		{
			case TileLocation.TL_North:
				return getTileAtHexCoordinate(x, y - 1);
			case TileLocation.TL_South:
				return getTileAtHexCoordinate(x, y + 1);
			case TileLocation.TL_NorthWest:
				return getTileAtHexCoordinate(x - 1, y);
			case TileLocation.TL_SouthWest:
				return getTileAtHexCoordinate(x - 1, y + 1);
			case TileLocation.TL_NorthEast:
				return getTileAtHexCoordinate(x + 1, y - 1);
			case TileLocation.TL_SouthEast:
				return getTileAtHexCoordinate(x + 1, y);
			default:
				return null;
		}
	}
	/// <summary>
	/// Scans the whole grid, skipping LT_NONE tiles and the source tile itself. Tiles exactly at
	/// the range are inserted at the front and nearer ones appended, so with range 2 the list
	/// starts with the outer ring in reverse scan order, followed by the distance-1 tiles in scan
	/// order. A range of 0 returns an empty list.
	/// </summary>
	public List<TileInstance> getTilesInRange(int ix, int iy, int range)
	{
		List <TileInstance> tiles = new List<TileInstance>();

		TileInstance source = getTileAtPosition(ix, iy);
		for (int k = 0; k < GameConstants.kMaxMapWidth; ++k)
		{
			for (int j = 0; j < GameConstants.kMaxMapHeight; ++j)
			{
				TileInstance tile = getTileAtPosition(k, j);
				if (tile.logicalType == TileLogicalType.LT_NONE)
				{
					continue;
				}
				if (tile.ix == ix && tile.iy == iy)
				{
					continue;
				}
				// Distance comes from the difference in hex axis indices, not storage indices.
				Int32 distance = GameDataFunctions.HexDistance(source.iAxisIndex - tile.iAxisIndex, source.jAxisIndex - tile.jAxisIndex);
				if (distance <= range)
				{
					if (distance == range)
					{
						tiles.Insert(0, tile);
					}
					else
					{
						tiles.Add(tile);
					}
				}
			}
		}
		return tiles;
	}
	/// <summary>
	/// Looks up both tiles by storage slot and measures the hex distance between their axis
	/// indices.
	/// </summary>
	public Int32 getHexDistanceBetweenTwoTiles(Int32 i1, Int32 j1, Int32 i2, Int32 j2)
	{
		TileInstance t1 = _tiles[i1, j1];
		TileInstance t2 = _tiles[i2, j2];

		return GameDataFunctions.HexDistance(t1.iAxisIndex - t2.iAxisIndex, t1.jAxisIndex - t2.jAxisIndex);
	}

	/// <summary>
	/// Maps each base tile type to the owner with the same number; any other tile type, or an owner
	/// not in this game, returns null.
	/// </summary>
	public Base getBase(TileLogicalType tileType)
	{
		switch (tileType)
		{
			case TileLogicalType.LT_BASE0:
				return getBase(PlayerIdentifier.PI_0);
			case TileLogicalType.LT_BASE1:
				return getBase(PlayerIdentifier.PI_1);
			case TileLogicalType.LT_BASE2:
				return getBase(PlayerIdentifier.PI_2);
			case TileLogicalType.LT_BASE3:
				return getBase(PlayerIdentifier.PI_3);
			default:
				break;
		}
		return null;
	}
	/// <summary>
	/// Only the filled slots are searched, so a PI_2 base in a 2-player game is not found.
	/// </summary>
	public Base getBase(PlayerIdentifier owner)
	{
		Base returnBase = null;
		for (int j = 0; j < _playerCount; j++)
		{
			if (_bases[j] != null)
			{
				if (_bases[j].owner == owner)
				{
					returnBase = _bases[j];
					break;
				}
			}
		}
		return returnBase;
	}
	public Player getBaseOwner(Base b)
	{
		for (int k = 0; k < _playerCount; ++k)
		{
			if (_players[k].owner == b.owner)
			{
				return _players[k];
			}
		}
		return null;
	}
	/// <summary>
	/// Answers whether any target exists within the pawn's attack range, returning at the first
	/// hit. A target is an enemy-team pawn, a hittable base, or, for a medic, a same-team pawn. The
	/// pawn's own tile is at distance 0 and holds a same-team pawn, so a medic passes as soon as it
	/// clears the first two guards.
	/// </summary>
	public bool pawnCanAttack(int pawnID)
	{
		Pawn pawn = getPawnWithID(pawnID);

		// A pawn that has already attacked this turn, or has an attack range below 1, can never
		// attack.
		if (pawn.hasAttacked == true)
		{
			return false;
		}

		if (pawn.attackRange < 1)
		{
			return false;
		}

		int iAxis = 0;
		int jAxis = 0;
		getPawnPosition(pawnID, out iAxis, out jAxis);

		for (int k = 0; k < GameConstants.kMaxMapWidth; ++k)
		{
			for (int j = 0; j < GameConstants.kMaxMapHeight; ++j)
			{
				Int32 distance = getHexDistanceBetweenTwoTiles(k, j, iAxis, jAxis);
				Pawn target = getPawnAtPosition(k, j);
				TileInstance targetTile = getTileAtPosition(k, j);
				if (distance <= pawn.attackRange)
				{
					if (target != null)
					{
						if (target.team != pawn.team)
						{
							return true;
						}
					}
					if (GameDataFunctions.IsTileBaseType(targetTile))
					{
						if (baseIsHittable(targetTile.logicalType, pawn.owner) == true)
						{
							return true;
						}
					}
					if (target != null)
					{
						if (pawn.role == PawnClass.PC_MEDIC
						&&	target.team == pawn.team)
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns true only when no pawn outside the current player's team remains on the board. Every
	/// spawn tile for which IsSpawnTileSameTeam is false must also hold one of the current team's
	/// pawns. A single empty spawn tile of that kind, or a single pawn of another team, makes the
	/// result false.
	/// </summary>
	public bool isInCheckmateCondition()
	{
		Player p = getCurrentPlayer();
		TeamSide team = p.team;

		for (int k = 0; k < GameConstants.kMaxMapWidth; ++k)
		{
			for (int j = 0; j < GameConstants.kMaxMapHeight; ++j)
			{
				Pawn pawn = getPawnAtPosition(k, j);
				if (pawn != null)
				{
					if (pawn.team != team)
					{
						return false;
					}
				}
			}
		}

		for (int k = 0; k < GameConstants.kMaxMapWidth; ++k)
		{
			for (int j = 0; j < GameConstants.kMaxMapHeight; ++j)
			{
				TileInstance tile = getTileAtPosition(k, j);
				if (GameDataFunctions.IsTileSpawnType(tile) && !GameDataFunctions.IsSpawnTileSameTeam(tile.logicalType, p.owner))
				{
					Pawn pawn = getPawnAtPosition(k, j);
					if (pawn == null)
					{
						return false;
					}
					else if (pawn != null && pawn.team != team)
					{
						return false;
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// True only when hittingPlayer is in this game, the base exists, its owner is found, and that
	/// owner is on a different team. An unknown hitting player or a base of an absent owner gives
	/// false.
	/// </summary>
	public bool baseIsHittable(TileLogicalType baseType, PlayerIdentifier hittingPlayer)
	{
		Base realBase = getBase(baseType);
		for (int j = 0; j < _playerCount; j++)
		{
			Player p = _players[j];
			if (p.owner == hittingPlayer && realBase != null)
			{
				Player baseO = getBaseOwner(realBase);
				if (baseO != null)
				{
					if (baseO.team != p.team)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Scans every slot, including unfilled ones, which are skipped because they are null, and
	/// converts each matching base's owner to its base tile type.
	/// </summary>
	public List<TileLogicalType> getTeamBases(TeamSide side)
	{
		List<TileLogicalType> bases = new List<TileLogicalType>();
		for (int playerIndex = 0; playerIndex < GameConstants.kMaxPlayers; ++playerIndex)
		{
			Base b = _bases[playerIndex];
			if (b != null && b.team == side)
			{
				TileLogicalType newBaseType = GameDataFunctions.MapPlayerIDToBaseTile(b.owner);
				bases.Add(newBaseType);
			}
		}
		return bases;
	}

	public bool isSpawnPointUsed(int k, int j)
	{
		for (Int32 i = 0; i < _usedSpawns.Count; ++i)
		{
			TilePosition pos = _usedSpawns[i];
			if (pos.ix == k && pos.iy == j)
			{
				return true;
			}
		}
		return false;
	}
	public void clearUsedSpawns()
	{
		_usedSpawns.Clear();
		if (OnResetSpawnEvent != null)
		{
			OnResetSpawnEvent();
		}
	}
	public List<TilePosition> getUsedSpawns()
	{
		return _usedSpawns;
	}
	/// <summary>
	/// Appends even when the position is already listed, then notifies listeners of the spawn.
	/// </summary>
	public void setUsedSpawn(int i, int j)
	{
		TilePosition pos = new TilePosition();
		pos.ix = i;
		pos.iy = j;
		_usedSpawns.Add(pos);
		if (OnSpawnedUnitEvent != null)
		{
			OnSpawnedUnitEvent(i, j);
		}
	}
	/// <summary>
	/// Removes only the first matching entry, so a position added twice stays used after one
	/// removal.
	/// </summary>
	public void removeUsedSpawn(int k, int j)
	{
		for (Int32 i = 0; i < _usedSpawns.Count; ++i)
		{
			TilePosition pos = _usedSpawns[i];
			if (pos.ix == k && pos.iy == j)
			{
				_usedSpawns.RemoveAt(i);
				break;
			}
		}
	}

	public GameSettings getGameSettings()
	{
		return _settings;
	}
	public string getTilesetName()
	{
		return _tileSetName;
	}

	public bool isTileVisible(int i, int j)
	{
		return _tileVisible[i, j];
	}
	public void setTileVisibility(int i, int j, bool isVisible)
	{
		_tileVisible[i, j] = isVisible;
	}
	/// <summary>
	/// Sets every cell to isVisible, so passing true reveals the whole grid.
	/// </summary>
	public void clearTileVisibility(bool isVisible)
	{
		for (int k = 0; k < GameConstants.kMaxMapWidth; ++k)
		{
			for (int j = 0; j < GameConstants.kMaxMapHeight; ++j)
			{
				this._tileVisible[k, j] = isVisible;
			}
		}
	}

	// --- State Modification Functions --- //

	public void moveUnit(Int32 pawnID, Int32 desti, Int32 destj)
	{
		// The pawn is moved and flagged, and fog is recalculated before OnUnitMoveEvent, so
		// listeners already see the new visibility. The capture update runs after the event, so
		// any OnCapturePointsChanged follows it. Any pawn at the destination is overwritten.
		int origi = 0;
		int origj = 0;
		getPawnPosition(pawnID, out origi, out origj);
		Pawn p = _pawns[origi, origj];
		p.hasMoved = true;
		_pawns[desti, destj] = p;
		_pawns[origi, origj] = null;
		calculateFogOfWar();
		if (OnUnitMoveEvent != null)
		{
			OnUnitMoveEvent(pawnID, origi, origj, desti, destj);
		}
		updateTileType(p, desti, destj);
	}
	/// <summary>
	/// Removing a bramble in its alt form also kills every thorns pawn of the same owner whose
	/// originPawn is this bramble. Killing a thorns pawn kills the thorns of its team spawned from
	/// it, recursively, so whole chains disappear. Each linked pawn gets a damage event equal to
	/// its health before its own kill event. Children are therefore reported before the parent.
	/// </summary>
	public void killUnit(int pawnID)
	{
		int iAxis = 0;
		int jAxis = 0;
		getPawnPosition(pawnID, out iAxis, out jAxis);
		Pawn pawnToKill = _pawns[iAxis, jAxis];
		if (pawnToKill.role == PawnClass.PC_BRAMBLE && pawnToKill.isAlt)
		{
			for (int k = 0; k < GameConstants.kMaxMapWidth; ++k)
			{
				for (int j = 0; j < GameConstants.kMaxMapHeight; ++j)
				{
					Pawn p = getPawnAtPosition(k, j);
					if (p != null)
					{
						if (p.role == PawnClass.PC_THORNS
						&& p.owner == pawnToKill.owner
						&& p.originPawn == pawnToKill.identifier)
						{
							// For an alt-form pawn, altHealth absorbs part of this damage first,
							// so health need not reach 0; the following killUnit removes the pawn
							// anyway.
							addHealthToPawn(-p.health, p.identifier, true);
							killUnit(p.identifier);
						}
					}
				}
			}
		}
		if (pawnToKill.role == PawnClass.PC_THORNS)
		{
			for (int k = 0; k < GameConstants.kMaxMapWidth; ++k)
			{
				for (int j = 0; j < GameConstants.kMaxMapHeight; ++j)
				{
					Pawn p = getPawnAtPosition(k, j);
					if (p != null)
					{
						if (p.role == PawnClass.PC_THORNS
						&& p.spawnedFromID == pawnToKill.identifier
						&& p.team == pawnToKill.team)
						{
							addHealthToPawn(-p.health, p.identifier, true);
							killUnit(p.identifier);
						}
					}
				}
			}
		}
		// The kill event fires while the pawn is still on the grid, so listeners can still look it
		// up by ID; the slot is cleared afterwards.
		if (OnKillUnitEvent != null)
		{
			OnKillUnitEvent(pawnID);
		}
		_pawns[iAxis, jAxis] = null;
	}

	/// <summary>
	/// Only notifies listeners and changes no state, as does onUnitHitTargets below.
	/// </summary>
	public void unitAttacked(int attackingPawn, int targetI, int targetJ)
	{
		if (OnUnitAttackedEvent != null)
		{
			OnUnitAttackedEvent(attackingPawn, targetI, targetJ);
		}
	}

	public void onUnitHitTargets(int attackingPawn, List<int> targetUnits, List<PlayerIdentifier> targetBases)
	{	
		if (OnUnitTargetEvent != null)
		{
			OnUnitTargetEvent(attackingPawn, targetUnits, targetBases);
		}
	}

	/// <summary>
	/// This method does not change the pawn's fields. updateTileType reads p.owner, so the pawn's
	/// new owner must already be set for the capture point it stands on to follow the change.
	/// </summary>
	public void unitChangedTeams(int pawnID, TeamColor newTeam)
	{
		if (OnUnitTeamChanged != null)
		{
			OnUnitTeamChanged(pawnID, newTeam);
		}
		Pawn p = getPawnWithID(pawnID);
		int i = 0;
		int j = 0;
		getPawnPosition(pawnID, out i, out j);
		updateTileType(p, i, j);
	}

	public void unitTransformed(int pawnID, bool isAlt, bool prevAlt)
	{
		if (OnUnitTransformedEvent != null)
		{
			OnUnitTransformedEvent(pawnID, isAlt, prevAlt);
		}
	}

	/// <summary>
	/// The amount may be negative to spend points; nothing clamps the total.
	/// </summary>
	public void addActionPointsToCurrentPlayer(int pointsToAdd)
	{
		Player p = getCurrentPlayer();
		p.actionPoints += pointsToAdd;
		if (OnActionPointsChanged != null)
		{
			OnActionPointsChanged(p.actionPoints);
		}
	}

	/// <summary>
	/// Clears the per-turn move, attack and transform flags of every pawn on the board, whatever
	/// its team.
	/// </summary>
	public void startTurn()
	{
		for (int i = 0; i < GameConstants.kMaxMapWidth; ++i)
		{
			for (int j = 0; j < GameConstants.kMaxMapHeight; ++j)
			{
				Pawn p = _pawns[i, j];
				if (p != null)
				{
					p.hasMoved = false;
					p.hasAttacked = false;
					p.hasTransformed = false;
				}
			}
		}
		if (OnStartTurnEvent != null)
		{
			OnStartTurnEvent();
		}
	}
	/// <summary>
	/// Only advances the turn counter and notifies listeners; rotateToNextPlayer is a separate
	/// call.
	/// </summary>
	public void endTurn()
	{
		_turnCount++;
		if (OnEndTurnEvent != null)
		{
			OnEndTurnEvent();
		}
	}

	/// <summary>
	/// Advances past empty slots; in a 2-player game, index 1 steps through the null slots 2 and 3
	/// and lands on 0.
	/// </summary>
	public void rotateToNextPlayer()
	{
		_currentPlayerIndex = _getNextPlayerIndex(_currentPlayerIndex);
		while (_players[_currentPlayerIndex] == null)
		{
			_currentPlayerIndex = _getNextPlayerIndex(_currentPlayerIndex);
		}
	}

	/// <summary>
	/// Negative amounts are damage. An alt-form pawn's altHealth absorbs damage first: with health
	/// 5, altHealth 2 and -3 damage, altHealth becomes 0 and health drops by only 1 to 4. Damage
	/// clamps health to the range 0 to maxHealth + 1, so a pawn buffed to 10 with maxHealth 5 drops
	/// to 6 after 1 damage. Healing clamps to maxHealth and refills altHealth to altMaxHealth.
	/// </summary>
	public void addHealthToPawn(int healthToAdd, int pawnID, bool sendHealthUpdateEvent = false)
	{
		Pawn p = getPawnWithID(pawnID);
		int original = p.health;
		int actualAmount = healthToAdd;
		if (p.isAlt && healthToAdd < 0)
		{
			Int32 negAmount = -healthToAdd;
			Int32 iClamped = Mathf.Clamp(negAmount, 0, p.altHealth);
			p.altHealth -= iClamped;
			actualAmount = -(negAmount - iClamped);
		}
		p.health += actualAmount;
		if (healthToAdd < 0)
		{
			p.health = Mathf.Clamp(p.health, 0, p.maxHealth + 1);
		}
		else
		{
			p.health = Mathf.Clamp(p.health, 0, p.maxHealth);
			p.altHealth = p.altMaxHealth;
		}
		// OnHealthChanged fires only on request, but OnUnitDamagedEvent fires for any damage and
		// carries the requested amount, which is 3 in the example above even though health fell by
		// 1.
		if (sendHealthUpdateEvent == true)
		{
			Boolean damaged = healthToAdd < 0;
			if (OnHealthChanged != null)
			{
				OnHealthChanged(p.health, original, damaged, p.identifier);
			}
		}
		if (healthToAdd < 0 && OnUnitDamagedEvent != null)
		{
			OnUnitDamagedEvent(p.identifier, -healthToAdd);
		}
	}
	/// <summary>
	/// Re-announces current health, with the old and new values equal and damaged set to false.
	/// </summary>
	public void sendHealthMessageUpdateOut(int pawnID)
	{
		Pawn p = getPawnWithID(pawnID);
		if (OnHealthChanged != null)
		{
			OnHealthChanged(p.health, p.health, false, p.identifier);
		}
	}
	/// <summary>
	/// Adds health with no clamp and no event, so health can exceed maxHealth.
	/// </summary>
	public void addBuffToPawn(int buffToAdd, int pawnID)
	{
		Pawn p = getPawnWithID(pawnID);
		p.health += buffToAdd;
	}

	/// <summary>
	/// Acts only on capture tiles. A neutral point is claimed by the pawn's owner, while a point
	/// held by another team is reset to neutral, so taking an enemy point takes two captures. The
	/// display type is recomputed in every case, from the owning player's colour in the settings,
	/// but the event fires only when the logical type changed.
	/// </summary>
	public void updateTileType(Pawn p, Int32 i, Int32 j)
	{
		TileInstance tile = _tiles[i, j];
		if (GameDataFunctions.IsTileCaptureType(tile))
		{
			Boolean changed = false;
			if (tile.logicalType == TileLogicalType.LT_CAPTURE0)
			{
				tile.logicalType = GameDataFunctions.GetCaptureTileType(p.owner);
				changed = true;
			}
			else if (GameDataFunctions.IsCaptureTileSameTeam(tile.logicalType, p.owner) == false)
			{
				tile.logicalType = TileLogicalType.LT_CAPTURE0;
				changed = true;
			}
			if (tile.logicalType == TileLogicalType.LT_CAPTURE0)
			{
				tile.displayType = TileDisplayType.TT_capture0;
			}
			else
			{
				tile.displayType = GameDataFunctions.MapPlayerColorToCaptureColor(_settings.getColorOfPlayer(GameDataFunctions.MapCaptureTileToPlayerID(tile.logicalType)));
			}
			if (changed && OnCapturePointsChanged != null)
			{
				OnCapturePointsChanged(i, j, tile.logicalType);
			}
		}
	}
    /// <summary>
    /// Sets the logical type directly and always notifies listeners; displayType is left as it was.
    /// </summary>
    public void changeCapturePointStatus(int i, int j, TileLogicalType newType)
    {
        TileInstance tile = _tiles[i, j];
        tile.logicalType = newType;
        if (OnCapturePointsChanged != null)
        {
            OnCapturePointsChanged(i, j, newType);
        }
    }
    /// <summary>
    /// Negative values damage the base, and the result is clamped, so a base with 1 hit point
    /// taking -3 ends at 0. Listeners are notified even when the value did not change.
    /// </summary>
    public void addHPToBase(int hpToAdd, PlayerIdentifier baseOwner)
	{
		Base hitBase = getBase(baseOwner);
		hitBase.hitPoints += hpToAdd;
		hitBase.hitPoints = Mathf.Clamp(hitBase.hitPoints, 0, GameConstants.kMaxBaseHealth);
		if (OnBaseHealthChanged != null)
		{
			OnBaseHealthChanged(hitBase.hitPoints, hitBase.owner);
		}
	}
	/// <summary>
	/// The base is looked up only when a listener exists.
	/// </summary>
	public void sendBaseHealthUpdate(PlayerIdentifier owner)
	{
		if (OnBaseHealthChanged != null)
		{
			Base baseToSend = getBase(owner);
			OnBaseHealthChanged(baseToSend.hitPoints, baseToSend.owner);
		}
	}

	/// <summary>
	/// Only notifies listeners and leaves the grid unchanged. The event's parameters are
	/// (transported, transporter), so transportID is passed first and owningID second.
	/// </summary>
	public void transportUnit(int owningID, int transportID)
	{
		if (OnTransportUnitStartEvent != null)
		{
			OnTransportUnitStartEvent(transportID, owningID);
		}
	}
	/// <summary>
	/// Moves the unloaded pawn like moveUnit does, but without recalculating fog. The unload event
	/// fires before the capture update on the destination tile.
	/// </summary>
	public void unloadTransportUnit(int mobiID, int movingUnitID, int desti, int destj)
	{
		int origi = 0;
		int origj = 0;
		getPawnPosition(movingUnitID, out origi, out origj);
		Pawn p = _pawns[origi, origj];
		_pawns[origi, origj] = null;
		_pawns[desti, destj] = p;
		p.hasMoved = true;
		if (OnUnloadTransportEvent != null)
		{
			OnUnloadTransportEvent(movingUnitID, mobiID);
		}
		updateTileType(p, desti, destj);
	}

	public void sendUnloadTransportUnitMessage(int mobiID, int movingUnitID)
	{
		if (OnUnloadTransportEvent != null)
		{
			OnUnloadTransportEvent(movingUnitID, mobiID);
		}
	}

	/// <summary>
	/// Notifies listeners only when the unit is still on the board.
	/// </summary>
	public void showWitGiveAboveUnit(int unitID)
	{
		Pawn wittyPawn = getPawnWithID(unitID);
		if (wittyPawn != null)
		{
			if (OnWitGivenEvent != null)
			{
				OnWitGivenEvent(unitID);
			}
		}
	}

	public void setOutcome(GameOutcome outcome) { _outcome = outcome; }
	public GameOutcome getOutcome() { return _outcome; }
	/// <summary>
	/// Checks every base slot, so any base at 0 hit points or fewer means the game ended by base
	/// destruction.
	/// </summary>
	public bool endedViaBaseDeath()
	{
		for (Int32 j = 0; j < _bases.Length; ++j)
		{
			Base b = _bases[j];
			if (b != null)
			{
				if (b.hitPoints <= 0)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Rebuilds visibility from nothing on every call, so the result depends only on the current
	/// board. Finished games, and replays of finished games, reveal everything and return early.
	/// </summary>
	public void calculateFogOfWar()
	{
		clearTileVisibility(false);
		if (getOutcome() != GameOutcome.GO_None)
		{	// End Game, show all
			clearTileVisibility(true);
			return;
		}
		if (isInReplay() && _isEndGameReplay)
		{	// watching completed game, show all
			clearTileVisibility(true);
			return;
		}

		// The viewer is the current player by default. Online, the viewer is the local player
		// matched by GameCenterService.GetLocalPlayerGCID, whatever the turn. firstPlayerID and
		// secondPlayerID name whose bases stay visible.
		Player currentPlayer = getCurrentPlayer();
		TeamSide teamToCheck = currentPlayer.team;
		PlayerIdentifier firstPlayerID = currentPlayer.owner;
		PlayerIdentifier secondPlayerID = currentPlayer.owner;

		if (isOnline())
		{
			currentPlayer = getPlayer(GameCenterService.GetLocalPlayerGCID());
			teamToCheck = currentPlayer.team;
			firstPlayerID = currentPlayer.owner;
			secondPlayerID = currentPlayer.owner;
		}

		// In games with more than 2 players, secondPlayerID becomes the viewer's partner, found
		// through the viewer's slot index.
		if (getPlayerCount() > 2)
		{
			Int32 localPlayerIndex = 0;
			for (Int32 playerIndex = 0; playerIndex < GameConstants.kMaxPlayers; ++playerIndex)	// get the index of the localPlayer
			{
				Player p = getPlayer(playerIndex);
				if (p.owner == currentPlayer.owner)
				{
					localPlayerIndex = playerIndex;
					break;
				}
			}
			secondPlayerID = getPlayer(GameDataFunctions.GetPartnerIndex(localPlayerIndex)).owner;	// set the partner ID
		}

		// Offline replays override the viewer with the replay starter, and in team games they also
		// take the starter's partner.
		if (isInReplay() && !isOnline())	// over-ride for replay mode
		{	// set the teamToCheck
			if (getPlayerCount() == 2)
			{	// 1v1 is it
				currentPlayer = getPlayer(_replayStarter);
				teamToCheck = currentPlayer.team;
				firstPlayerID = currentPlayer.owner;
				secondPlayerID = currentPlayer.owner;
			}
			else
			{	// 2v2
				currentPlayer = getPlayer(_replayStarter);
				teamToCheck = currentPlayer.team;

				Int32 localPlayerIndex = 0;
				for (Int32 playerIndex = 0; playerIndex < GameConstants.kMaxPlayers; ++playerIndex)	// get the index of the localPlayer
				{
					Player p = getPlayer(playerIndex);
					if (p.owner == currentPlayer.owner)
					{
						localPlayerIndex = playerIndex;
						break;
					}
				}
				firstPlayerID = currentPlayer.owner;
				secondPlayerID = getPlayer(GameDataFunctions.GetPartnerIndex(localPlayerIndex)).owner;
			}
		}
		// Every pawn on the viewer's team reveals its own tile, unless that tile is a used spawn
		// point. It also reveals tiles within the larger of its speed and attack range, and a tile
		// counts only if an A* path avoiding walls, empty tiles and bases is short enough. For
		// example, with speed 2 and range 1 the search radius is 2, and a tile whose path has 3
		// entries is revealed.
		for (int k = 0; k < GameConstants.kMaxMapWidth; ++k)
		{
			for (int j = 0; j < GameConstants.kMaxMapHeight; ++j)
			{
				Pawn pawn = getPawnAtPosition(k, j);
				if (pawn != null)
				{
					if (pawn.team == teamToCheck)
					{
						if (isSpawnPointUsed(k, j) == false)
						{
							setTileVisibility(k, j, true);
						}
						Int32 speed = GameDataFunctions.GetUnitSpeed(pawn);
						Int32 range = GameDataFunctions.GetUnitAttackRange(pawn);
						if (range > speed)
						{
							speed = range;
						}
						// A new pathfinder is configured for each pawn, because its owner and home
						// team are set per pawn.
						AStar aStar = new AStar(this, pawn.owner);
						aStar.clearInvalidLogicalTypes();
						aStar.addInvalidLogicalType(TileLogicalType.LT_WALL);
						aStar.addInvalidLogicalType(TileLogicalType.LT_NONE);
						aStar.addInvalidLogicalType(TileLogicalType.LT_BASE0);
						aStar.addInvalidLogicalType(TileLogicalType.LT_BASE1);
						aStar.addInvalidLogicalType(TileLogicalType.LT_BASE2);
						aStar.addInvalidLogicalType(TileLogicalType.LT_BASE3);
						aStar.setHomeTeam(pawn.team);
						TileInstance start = getTileAtPosition(k, j);
						List<TileInstance> tiles = getTilesInRange(k, j, speed);
						List<TileInstance> path = new List<TileInstance>();
						for (Int32 n = 0; n < tiles.Count; ++n)
						{
							TileInstance tile = tiles[n];
							// Tiles already revealed by an earlier pawn are skipped, which saves
							// path searches.
							if (isTileVisible(tile.ix, tile.iy) == false)
							{
								path = aStar.findPath(start, tile);
								Int32 pathCount = path.Count;
								if (pathCount > 0)
								{
									if (pathCount <= GameDataFunctions.GetUnitSpeed(pawn) + 1 || pathCount <= GameDataFunctions.GetUnitAttackRange(pawn) + 1)
									{
										setTileVisibility(tile.ix, tile.iy, true);
										continue;
									}
								}
								// Barrier tiles within the radius are revealed even when no path
								// is short enough.
								if (GameDataFunctions.IsTileBarrierType(tile))
								{
									setTileVisibility(tile.ix, tile.iy, true);
								}
							}
						}
					}
				}
			}
		}

		// handle bases and spawns
		for (int k = 0; k < GameConstants.kMaxMapWidth; ++k)
		{
			for (int j = 0; j < GameConstants.kMaxMapHeight; ++j)
			{
				TileInstance tile = getTileAtPosition(k, j);
				if (tile != null && GameDataFunctions.IsTileBaseType(tile))
				{
					// Bases of both the viewer and the partner stay visible, but only the viewer's
					// own unused spawn tiles are shown.
					Boolean shoudlDraw = GameDataFunctions.IsBaseTileSameTeam(tile.logicalType, firstPlayerID) || GameDataFunctions.IsBaseTileSameTeam(tile.logicalType, secondPlayerID);
					if (shoudlDraw)
					{
						setTileVisibility(tile.ix, tile.iy, true);
					}
				}
				if (tile != null && GameDataFunctions.IsTileSpawnType(tile))
				{
					if (GameDataFunctions.IsSpawnTileSameTeam(tile.logicalType, firstPlayerID) == true)
					{
						if (isSpawnPointUsed(tile.ix, tile.iy) == false)
						{
							setTileVisibility(tile.ix, tile.iy, true);
						}
					}
				}
			}
		}

		if (OnFogOfWarUpdateEvent != null)
		{
			OnFogOfWarUpdateEvent();
		}
	}

	/// <summary>
	/// Builds a fresh stats object each time. Winners are decided by the 1v1 rule for 2 players and
	/// by the 2v2 rule for 4 players. For any other player count, every player is recorded as a
	/// loser.
	/// </summary>
	public void calculateEndGameStats()
	{
		if (_endStats != null)
		{
			_endStats = null;
		}
		_endStats = new EndGameStats();
		_endStats.setIsOnline(isOnline());
		for (int playerIndex = 0; playerIndex < getPlayerCount(); ++playerIndex)
		{
			Player player = getPlayer(playerIndex);
			PlayerStats stat = GameDataFunctions.CreatePlayerStat();
			stat.color = player.color;
			stat.team = player.team;
			stat.owner = player.owner;
			stat.race = player.race;
			stat.name = player.name;
			stat.gcID = player.gcID;
			stat.baseHealth = getBase(player.owner).hitPoints;
			Boolean didWin = false;
			if (getPlayerCount() == 2)
			{	// 1v1
				didWin = GameDataFunctions.PlayerWon1v1(getOutcome(), player.owner);
			}
			else if (getPlayerCount() == 4)
			{	// 2v2
				didWin = GameDataFunctions.PlayerWon2v2(getOutcome(), player.owner);
			}
			if (didWin)
			{
				_endStats.addWinner(stat);
			}
			else
			{
				_endStats.addLoser(stat);
			}
		}
	}
	public EndGameStats getEndGameStats()
	{
		return _endStats;
	}

	/// <summary>
	/// The server's end-of-game stats of an online game, with the players' league changes.
	/// </summary>
	public void setEndGameStats(EndGameStats stats)
	{
		_endStats = stats;
	}

	/// <summary>
	/// Setting a room key also marks the game as online.
	/// </summary>
	public void setOnlineRoomKey(String key)
	{
		_isOnline = true;
		_onlineRoomKey = key;
	}
	public String getOnlineRoomKey() { return _onlineRoomKey; }
	
	public Boolean isOnline() { return _isOnline; }
	public void setIsOnline(Boolean online) { _isOnline = online; }
	public void setStartingPlayerIndex(Int32 index) { _currentPlayerIndex = index; }
	/// <summary>
	/// Leaves the current index unchanged when no player has the gcID.
	/// </summary>
	public void setStartingPlayerIndexOfPlayerWithID(string gcID)
	{
		for (Int32 k = 0; k < _playerCount; ++k)
		{
			if (_players[k].gcID == gcID)
			{
				_currentPlayerIndex = k;
				return;
			}
		}
	}

	public void setLocalControl(Boolean isLocalTurn) { _isLocallyControlled = isLocalTurn; }
	public Boolean isLocallyControlled() { return _isLocallyControlled; }

	/// <summary>
	/// For each non-placeholder player, forces their pawns' race to match the player's race. Each
	/// player with at least one mismatched pawn is collected once. The timeline then updates its
	/// player data for those players. Pawns of placeholder players are left untouched.
	/// </summary>
	public void fixRaces()
	{
		List<Player> changedPlayers = new List<Player>();
		for (Int32 j = 0; j < _playerCount; ++j)
		{
			Player existingPlayer = _players[j];
			if (!existingPlayer.isPlaceHolder)
			{
				for (Int32 k = 0; k < GameConstants.kMaxMapWidth; ++k)
				{
					for (Int32 n = 0; n < GameConstants.kMaxMapHeight; ++n)
					{
						Pawn pawn = _pawns[k, n];
						if (pawn != null)
						{
							if (pawn.owner == existingPlayer.owner)
							{
								if (pawn.race != existingPlayer.race && !changedPlayers.Contains(existingPlayer))
								{
									changedPlayers.Add(existingPlayer);
								}
								pawn.race = existingPlayer.race;
							}
						}
					}
				}
			}
		}
		_timeline.updatePlayerData(changedPlayers);
	}

	public Boolean onlineReplayIsInvalid()
	{
		Player localPlayer = this.getPlayer(GameCenterService.GetLocalPlayerGCID());
		return _timeline.isMissingPlayer(localPlayer);
	}
	/// <summary>
	/// Resets the race of the local player's pawns and always passes that player to the timeline,
	/// even when no pawn changed.
	/// </summary>
	public void fixInvalidReplay()
	{	
		Player localPlayer = this.getPlayer(GameCenterService.GetLocalPlayerGCID());
		for (Int32 k = 0; k < GameConstants.kMaxMapWidth; ++k)
		{
			for (Int32 j = 0; j < GameConstants.kMaxMapHeight; ++j)
			{
				Pawn p = _pawns[k, j];
				if (p != null)
				{
					if (p.owner == localPlayer.owner)
					{
						p.race = localPlayer.race;
					}
				}
			}
		}
		List<Player> changedPlayers = new List<Player>();
		changedPlayers.Add(localPlayer);
		_timeline.updatePlayerData(changedPlayers);
	}

	public void setLocalKey(String key) { _localKey = key; }
	public String getLocalKey() { return _localKey; }

	/// <summary>
	/// One less than the player count, so 1 for 2 players and 3 for 4 players.
	/// </summary>
	public Int32 getMaxStateRetention()
	{
		return (_playerCount - 1);
	}
	public void pushOntoTimeline(GSTimelineData data)
	{
		// Nothing is recorded while a replay plays, so watching a replay never adds to the
		// timeline.
		if (_isInReplay == false)
		{
			if (data != null)
			{
				_timeline.pushOntoTimeline(data);
			}
		}
	}

	public Boolean isInReplay() { return _isInReplay; }
	/// <summary>
	/// A replay needs at least two stored states and a turn count past the first turn.
	/// </summary>
	public Boolean canPlayReplay() { return (_timeline.getStateCount() >= 2) && (_turnCount > 1); }
	public Boolean replayIsEmpty() { return _timeline.replayIsEmpty(); }
	public void setInReplay(Boolean replay) { _isInReplay = replay; }
	public GameStateTimeline getTimeline() { return _timeline; }
	public void popLastActionFromTimeline() { _timeline.popLastAction(); }
	public Boolean lastReplayActionIsUndoable() { return _timeline.lastActionIsUndoable(); }
	/// <summary>
	/// In 2-player games the state is the newest one counted from the end. In larger games it is
	/// the state 2 back from the end, falling back to the oldest state when that one is empty.
	/// </summary>
	public String getReplayState()
	{
		if (getPlayerCount() == 2)
		{
			return getReplayStateAtIndex(0);
		}
		else
		{	// over half time state is at -2 index
			String state = getReplayStateAtIndex(2);
			if (state == string.Empty)	// before the first other half time state, the replay state is the first state
			{
				return _timeline.getOldestState();
			}
			return state;
		}
	}
	public String getReplayStateAtIndex(Int32 index)
	{
		// While the game has no outcome, the newest entry is left out of the replay.
		Boolean excludeLast = getOutcome() == GameOutcome.GO_None;	// ongoing offlinegames do not replay last action
		return _timeline.getStateFromEnd(index, excludeLast);
	}
	public String getReplayFirstTurnState()
	{
		return _timeline.getOldestState();
	}
	public List<String> getReplayActionsFromBeginning()
	{
		return _timeline.getListOfActions();
	}
	/// <summary>
	/// In larger games the index starts at 2 and steps toward the end of the timeline until a
	/// non-empty state is found. The actions are then taken from that point.
	/// </summary>
	public List<String> getReplayActions()
	{
		Boolean excludeLast = getOutcome() == GameOutcome.GO_None;	// ongoing offlinegames do not replay last action
		if (getPlayerCount() == 2)
		{
			return _timeline.getListOfActionsFromEnd(0, excludeLast);
		}
		else
		{	// over half time list is at -2 index
			Int32 index = 2;
			excludeLast = getOutcome() == GameOutcome.GO_None;
			String state = _timeline.getStateFromEnd(index, excludeLast);
			while (state == string.Empty)
			{
				--index;
				state = _timeline.getStateFromEnd(index, excludeLast);
			}
			return _timeline.getListOfActionsFromEnd(index, excludeLast);
		}
	}
	public List<String> getReplayActionsAtIndex(Int32 index)
	{
		Boolean excludeLast = getOutcome() == GameOutcome.GO_None;	// ongoing offlinegames do not replay last action
		return _timeline.getListOfActionsFromEnd(index, excludeLast);
	}
	public String getLastActionName()
	{
		return _timeline.getLastActionName();
	}
	public PlayerIdentifier getReplayStarter() { return _replayStarter; }
	public TeamSide getReplayStarterTeam() { return _replayStarterTeam; }
	public void setReplayStarter(PlayerIdentifier player) { _replayStarter = player; }
	public void setReplayStarterTeam(TeamSide team) { _replayStarterTeam = team; }
	public void setIsEndGameReplay(Boolean endGameReplay) { _isEndGameReplay = endGameReplay; }
	public Boolean isEndGameReplay() { return _isEndGameReplay; }
	public Boolean isPublicReplay() { return _isPublicReplay; }
	public void setPublicReplay(Boolean isPublic) { _isPublicReplay = isPublic; }

	// --- Utility Functions --- //

	private Int32 _getNextPlayerIndex(Int32 index)
	{
		// Wraps over every slot rather than only the filled ones, so slot kMaxPlayers - 1 goes to
		// 0; rotateToNextPlayer skips the empty slots.
		Int32 nextIndex = index + 1;
		if (nextIndex >= GameConstants.kMaxPlayers)
		{
			nextIndex = 0;
		}
		return nextIndex;
	}
}
