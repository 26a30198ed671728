/*
 * Builds the board for one game: a fixed kMaxMapWidth by kMaxMapHeight grid of tiles and pawns,
 * plus bases, settings, turn data and replay frames. Both constructors first fill the grid with
 * blank cells through initialize, then load a binary map resource whose header and tile records
 * overwrite cells in place. The settings constructor also reads pawn records from that file. The
 * JSON constructor instead restores players, bases, pawns, capture tiles, spawns, outcome and
 * replay from a saved gameState object. Getters expose the loaded data, and the list getters
 * return copies.
 */
using System; 
using System.IO; 
using System.Xml.Serialization;
using System.Timers;
using System.Collections.Generic;
using TinyJSON;
using UnityEngine;

public class BoardData
{
	// Comprised of x * y Tile objects
	private TileInstance[,] _tiles		= new TileInstance[GameConstants.kMaxMapWidth, GameConstants.kMaxMapHeight];
	// Comprised of x * y Pawn objects
	private Pawn[,] _pawns				= new Pawn[GameConstants.kMaxMapWidth, GameConstants.kMaxMapHeight];
	// max of four entries in total now
	private List<Base> _bases = new List<Base>();
	
	// map constants 
	private GameSettings _settings;
	/// <summary>
	/// Saved timeline frames, filled only by the JSON constructor when a replay array is present.
	/// </summary>
	private List<GSTimelineData> _replay;
	/// <summary>
	/// Spawn positions already used, restored from JSON and empty after the map-file constructor.
	/// </summary>
	private List<TilePosition> _usedSpawns;
	/// <summary>
	/// Set to -1 by the map-file constructor; the JSON constructor sets it from currentPlayer.
	/// </summary>
	private int _startingPlayerIndex;
	private int _turnCount;
	private string _mapName;
	private string _bgfileName;
	private string _friendlyName;
	/// <summary>
	/// Read from the map header and returned together by getScreenSpaceOffset.
	/// </summary>
	private int _screenSpaceOffsetX;
	private int _screenSpaceOffsetY;
	private string _tileSetName;
	private GameOutcome _outcome;
	private EndGameStats _endGameStats;
	
	// default constructor for new game states 
	public BoardData( string filename, GameSettings settings )
	{
		_usedSpawns = new List<TilePosition>();
		_startingPlayerIndex = -1;
		_tileSetName = string.Empty;
		_settings = settings;
		_turnCount = 1;
		_outcome = GameOutcome.GO_None;
		_replay = new List<GSTimelineData>();
		_endGameStats = null;
		
		// initialize tiles
		initialize();
		
		// load map file data
		string fname = filename;
		// Resources.Load takes a path without extension, so for example level1.bytes becomes
		// level1.
		if (System.IO.Path.HasExtension(fname)) {
			fname = filename.Replace( System.IO.Path.GetExtension( filename ), string.Empty );
		}
		
		// Resources.Load returns null when no such asset exists, and reading bytes from it would
		// then throw.
		TextAsset bd = Resources.Load<TextAsset>( fname );		
		MemoryStream memStream = new MemoryStream( bd.bytes );			
		BinaryReader bReader = new BinaryReader( memStream );
				
		// Keeps the name as given, with extension. The reads below must follow the file layout
		// order: header, then tiles, then pawns.
		_mapName = filename;
		
		// read and save header info
		readMapHeaderFileData( bReader );
		
		// read and save tile info
		readMapTileData( bReader );
		
		// read and save pawn info
		readMapPawnData( bReader );
		
		// close input
		bReader.Close();
	}
	
	// read a gamestate reference json
	public BoardData( string mapName, string jsonData )
	{
		// Settings start empty and are rebuilt from the saved player list; the starting index is
		// overwritten below from currentPlayer.
		_usedSpawns = new List<TilePosition>();
		_startingPlayerIndex = 0;
		_tileSetName = string.Empty;
		_settings = new GameSettings();
		_turnCount = 1;
		_replay = new List<GSTimelineData>();
		_endGameStats = null;
		_mapName = mapName;
		// load the variant data 
		Variant d = JSON.Load( jsonData );
		
		// initialize data
		initialize();
		
		Variant gameState = d[ "gameState" ];
		// This friendly name is replaced when readMapHeaderFileData runs later in this
		// constructor.
		_friendlyName = (string)gameState[ "mapName" ];
		
		// get game settings data 
		_settings.clear();
		ProxyArray playerData = gameState[ "settings" ] as ProxyArray;
		List<Player> players = new List<Player>();
		for ( int z = 0; z < playerData.Count; ++z ) {
			Variant player = playerData[ z ];
			PlayerIdentifier piID = (PlayerIdentifier)(int)player[ "id" ];
			TeamColor pTeamColor = (TeamColor)(int)player[ "color" ];
			TeamSide pTeamSide = (TeamSide)(int)player[ "team" ];
			string pName = (string)player[ "name" ];
			TeamRace pRace = (TeamRace)(int)player[ "race" ];
			int pAP = (int)player[ "actionPoints" ];
			// Flags are stored as integers, and only the value 1 counts as true.
			bool pHolder = ((int)player[ "isPlaceHolder" ] == 1) ? true : false;
			string pID = (string)player[ "gcID" ];
			bool pInvited = ((int)player[ "isInvited" ] == 1) ? true : false;
			// basePref defaults to 1 when the key is absent.
			int bPref = 1;
			if(player.ContainsKey("basePref"))
			{
				bPref = (int)player["basePref"];
			}
			
			Player p = new Player();
			p.owner = piID;
			p.color = pTeamColor;
			p.team = pTeamSide;
			p.name = pName;
			p.race = pRace;
			p.actionPoints = pAP;
			p.isPlaceHolder = pHolder;
			p.gcID = pID;
			p.isInvited = pInvited;
			p.basePref = bPref;
			players.Add( p );
		}
		// Base, capture and tile coloring below read color and side from these settings, so they
		// must be set first.
		_settings.setOrderedList( players );
		
		// load the tile data
		string resourceName = mapName;
		if ( Path.HasExtension( resourceName ) ) {
			resourceName = mapName.Replace( Path.GetExtension( mapName ), string.Empty );
		}
		// Only header and tiles are read from the map file here, because pawns come from the saved
		// units.
		MemoryStream memStream = new MemoryStream( Resources.Load<TextAsset>( resourceName ).bytes );
		BinaryReader bReader = new BinaryReader( memStream );
		// read and save header info
		readMapHeaderFileData( bReader );
		
		// read and save tile info
		readMapTileData( bReader );
		
		// close input
		bReader.Close();
		
		// setup bases 
		int hp_base0 = (int)gameState[ "hp_base0" ];
		// Bases for players 0 and 1 are always created, and 2 and 3 only when their hit points are
		// saved. This keeps _bases ordered by player index, with two to four entries.
		Base b0 = new Base();
		b0.hitPoints = hp_base0;
		b0.owner = PlayerIdentifier.PI_0;
		b0.team = _settings.getSideOfPlayer( PlayerIdentifier.PI_0 );
		b0.color = _settings.getColorOfPlayer( PlayerIdentifier.PI_0 );
		_bases.Add( b0 );

		int hp_base1 = (int)gameState[ "hp_base1" ];	
		Base b1 = new Base();
		b1.hitPoints = hp_base1;
		b1.owner = PlayerIdentifier.PI_1;
		b1.team = _settings.getSideOfPlayer( PlayerIdentifier.PI_1 );
		b1.color = _settings.getColorOfPlayer( PlayerIdentifier.PI_1 );
		_bases.Add( b1 );

		//may not be there
		if(gameState.ContainsKey("hp_base2"))
		{
			int hp_base2 = (int)gameState[ "hp_base2" ];
			Base b2 = new Base();
			b2.hitPoints = hp_base2;
			b2.owner = PlayerIdentifier.PI_2;
			b2.team = _settings.getSideOfPlayer( PlayerIdentifier.PI_2 );
			b2.color = _settings.getColorOfPlayer( PlayerIdentifier.PI_2 );
			_bases.Add( b2 );
		}
		
		if(gameState.ContainsKey("hp_base3"))
		{	
			int hp_base3 = (int)gameState[ "hp_base3" ];
			Base b3 = new Base();
			b3.hitPoints = hp_base3;
			b3.owner = PlayerIdentifier.PI_3;
			b3.team = _settings.getSideOfPlayer( PlayerIdentifier.PI_3 );
			b3.color = _settings.getColorOfPlayer( PlayerIdentifier.PI_3 );
			_bases.Add( b3 );
		}
		
		// setup current player
		int currentPlayer = (int)gameState[ "currentPlayer" ];
		_startingPlayerIndex = currentPlayer;
		int turnCount = (int)gameState[ "turnCount" ];
		_turnCount = turnCount;
		
		// setup pawns
		ProxyArray units = gameState[ "units" ] as ProxyArray;
		// Each unit overwrites the blank pawn at its saved position; readUnitStats skips units off
		// the grid, and cells without a unit stay blank.
		foreach ( Variant u in units ) {
			readUnitStats( u, false );
		}
		
		// setup capture tiles
		ProxyArray captureData = gameState[ "captureTileStates" ] as ProxyArray;
		foreach ( Variant ctile in captureData ) {
			TileLogicalType ttype = (TileLogicalType)(int)ctile[ "tileType" ];
			int tileI = (int)ctile[ "tileI" ];
			int tileJ = (int)ctile[ "tileJ" ];
			// Capture states outside the grid are ignored.
			if ( !isOnBoard( tileI, tileJ ) ) {
				continue;
			}
			_tiles[ tileI,tileJ ].logicalType = ttype; 
			// LT_CAPTURE0 tiles show the neutral graphic; others take the capture color of the
			// player their type maps to.
			if ( ttype == TileLogicalType.LT_CAPTURE0 ) {
				_tiles[ tileI, tileJ ].displayType = TileDisplayType.TT_capture0;
			} else {
				_tiles[ tileI, tileJ ].displayType = GameDataFunctions.MapPlayerColorToCaptureColor( _settings.getColorOfPlayer( GameDataFunctions.MapCaptureTileToPlayerID( ttype ) ) );
			}
			
		}

		
		// g_pawnID is static, so loading a save changes it for every board.
		GameDataFunctions.g_pawnID = (int)gameState[ "currentPawnID" ];
		_outcome = ( GameOutcome )( int )gameState[ "outcome" ];
		// read in used spawns
		ProxyArray spawns = gameState[ "usedSpawns" ] as ProxyArray;
		foreach ( Variant ss in spawns ) {
			int i = (int)ss[ "ix" ];
			int j = (int)ss[ "iy" ];
			TilePosition tp = new TilePosition();
			tp.ix = i;
			tp.iy = j;
			_usedSpawns.Add( tp );
		}
		
		// read in game over data 
		if ( gameState.ContainsKey( "gameOverData" ) ) {
			Variant gameOverData = gameState[ "gameOverData" ];
			if ( gameOverData != null) {
				_endGameStats = GameStateUtil.ReadEndGameStats( gameOverData );
			}
		}
		
		// Replay frames keep their type, data string and name in saved order.
		if(gameState.ContainsKey("replay"))
		{
			ProxyArray fullReplay = gameState[ "replay" ] as ProxyArray;
			if(fullReplay != null)
			{
				for ( int i = 0; i < fullReplay.Count; ++i ) {
					Variant replayViable = fullReplay[ i ];
					TimelineDataType tlt = (TimelineDataType)(int)replayViable[ "frameType" ];
					string tlf = (string)replayViable[ "frameData" ];
					string name = (string)replayViable[ "frameName" ];
				
					GSTimelineData atimeline = new GSTimelineData( tlt, tlf, name );
					_replay.Add( atimeline );
				}
			}
		}
	}
	
	#region Json Conversion
	//constants used for mapping
	private TileDisplayType convertDisplayToRuntime( int displayType )
	{
		// Maps the file's display codes to runtime values. Code 20 maps to TT_ground3 even though
		// it falls outside the 0 to 19 run, and any unknown code becomes TT_none.
		switch ( displayType ) {
		case 0:
			return TileDisplayType.TT_ground0;
		case 1:
			return TileDisplayType.TT_ground1;
		case 2:
			return TileDisplayType.TT_ground2;
		case 20:
			return TileDisplayType.TT_ground3;
		case 3:
			return TileDisplayType.TT_base0;
		case 4:
			return TileDisplayType.TT_base1;
		case 5:
			return TileDisplayType.TT_base2;
		case 6:
			return TileDisplayType.TT_base3;
		case 7:
			return TileDisplayType.TT_capture0;
		case 8:
			return TileDisplayType.TT_wall0;
		case 9:
			return TileDisplayType.TT_wall1;
		case 10:
			return TileDisplayType.TT_wall2;
		case 11:
			return TileDisplayType.TT_spawn0;
		case 12:
			return TileDisplayType.TT_spawn1;
		case 13:
			return TileDisplayType.TT_spawn2;
		case 14:
			return TileDisplayType.TT_spawn3;
		case 15:
			return TileDisplayType.TT_hq0;
		case 16:
			return TileDisplayType.TT_hq1;
		case 17:
			return TileDisplayType.TT_hq2;
		case 18:
			return TileDisplayType.TT_hq3;
		case 19:
			return TileDisplayType.TT_pit;
		default:
			return TileDisplayType.TT_none;
		}
	}
	
	private TileLogicalType convertLogicalToRuntime( int logicalType )
	{
		// Any code outside 0 to 11 becomes LT_NONE.
		switch ( logicalType ) {
		case 0:
			return TileLogicalType.LT_GROUND;
		case 1:
			return TileLogicalType.LT_WALL;
		case 2:
			return TileLogicalType.LT_PIT;
		case 3:
			return TileLogicalType.LT_CAPTURE0;
		case 4:
			return TileLogicalType.LT_BASE0;
		case 5:
			return TileLogicalType.LT_BASE1;
		case 6:
			return TileLogicalType.LT_BASE2;
		case 7:
			return TileLogicalType.LT_BASE3;
		case 8:
			return TileLogicalType.LT_SPAWN0;
		case 9:
			return TileLogicalType.LT_SPAWN1;
		case 10:
			return TileLogicalType.LT_SPAWN2;
		case 11:
			return TileLogicalType.LT_SPAWN3;
		default:
			return TileLogicalType.LT_NONE;
		}
	}
	
	private PawnClass convertClassToRuntime( int classType )
	{
		switch ( classType ) {
		case 0: //soldier
			return PawnClass.PC_SOLDIER;
		case 1: //runner
			return PawnClass.PC_RUNNER;
		case 2: //heavy
			return PawnClass.PC_HEAVY;
		case 3: //sniper
			return PawnClass.PC_SNIPER;
		case 4: //medic 
			return PawnClass.PC_MEDIC;
		default:
			return PawnClass.PC_NIL;
		}
	}
	
	private TeamSide convertTeamToRuntime( int teamID )
	{
		// File team codes are zero-based: 0 gives TS_TEAM0, and anything outside 0 to 3 gives
		// TS_NULL.
		switch ( teamID ) {
		case 0:
			return TeamSide.TS_TEAM0;
		case 1:
			return TeamSide.TS_TEAM1;
		case 2:
			return TeamSide.TS_TEAM2;
		case 3:
			return TeamSide.TS_TEAM3;
		default:
			return TeamSide.TS_NULL;
		}
	}
	
	private PlayerIdentifier convertPlayerOwnerToRunTime( int teamID )
	{
		// Same zero-based mapping for player identifiers, with PI_NULL for unknown codes.
		switch ( teamID ) {
		case 0:
			return PlayerIdentifier.PI_0;
		case 1:
			return PlayerIdentifier.PI_1;
		case 2:
			return PlayerIdentifier.PI_2;
		case 3:
			return PlayerIdentifier.PI_3;
		default:
			return PlayerIdentifier.PI_NULL;
		}
	}
	
	private void updateTileColor( TileInstance t )
	{
		// Base and spawn tiles are recolored with their owning player's color from _settings, so
		// settings must be filled before tiles are read. Other tiles keep the display type from
		// the file.
		if ( GameDataFunctions.IsTileBaseType( t ) ) {
			// an anchor represents the farthest down left or right cell
			if ( GameDataFunctions.IsTileBaseAnchorType( t ) ) {
				t.displayType = GameDataFunctions.MapPlayerColorToBaseColor( _settings.getColorOfPlayer( GameDataFunctions.MapBaseTileToPlayerID( t.logicalType ) ), true );
			} else {
				t.displayType = GameDataFunctions.MapPlayerColorToBaseColor( _settings.getColorOfPlayer( GameDataFunctions.MapBaseTileToPlayerID( t.logicalType ) ), false );
			}
		} else if ( GameDataFunctions.IsTileSpawnType( t ) ) {
			t.displayType = GameDataFunctions.MapPlayerColorToSpawnColor( _settings.getColorOfPlayer( GameDataFunctions.MapSpawnTileToPlayerID( t.logicalType ) ) );
		}
	}
	
	private Pawn readUnitStats( Variant stats, bool allocNew )
	{
		int h = (int)stats["health"];
		int identifier = (int)stats[ "identifier" ];
		int team = (int)stats[ "team" ];
		int color = (int)stats[ "color" ];
		int race = (int)stats[ "race" ];
		int owner = (int)stats[ "owner" ];
		int c = (int)stats[ "class" ];
		int i = (int)stats[ "positionI" ];
		int j = (int)stats[ "positionJ" ];
		int altH = (int)stats["altHealth"];
		bool alt = (bool)stats[ "isAlt" ];
		bool hm = (bool)stats["hasMoved"];
		bool ha = (bool)stats["hasAttacked"];
		int par = (int)stats[ "parent" ];
		bool trans = (bool)stats[ "hasTransformed" ];
		int spaw = (int)stats[ "spawnedFrom" ];
		Pawn newPawn = null;
		// With allocNew true a detached Pawn is built. With false the board slot at positionI,
		// positionJ is overwritten, and null is returned when that position is off the grid.
		if ( allocNew) {
			newPawn = new Pawn();
		} else {
			if ( !isOnBoard( i, j ) ) {
				return null;
			}
			newPawn = _pawns[ i,j ];
		}

		// Enum fields are cast directly from saved integers, unlike map-file codes, which go
		// through the convert functions.
		newPawn.team = (TeamSide)team;
		newPawn.role = (PawnClass)c;
		newPawn.color = (TeamColor)color;
		newPawn.race = (TeamRace)race;
		newPawn.owner = (PlayerIdentifier)owner;
		// Defaults are initialized after identity fields are set, and saved health, flags and
		// links are applied afterwards, so the saved values are the ones that remain.
		GameDataFunctions.InitializePawnStats( newPawn );
		newPawn.health = h;
		newPawn.identifier = identifier;
		newPawn.isAlt = alt;
		newPawn.altHealth = altH;
		newPawn.originPawn = par;
		newPawn.spawnedFromID = spaw;
		newPawn.hasTransformed = trans;
		newPawn.hasAttacked = ha;
		newPawn.hasMoved = hm;
		return newPawn;
	}
	
	private bool isOnBoard( int i, int j )
	{
		// Checks storage indices against the grid size; for example, i = -1 or j = kMaxMapHeight
		// returns false.
		return i >= 0 && i < GameConstants.kMaxMapWidth && j >= 0 && j < GameConstants.kMaxMapHeight;
	}
	#endregion
	
	private void readMapHeaderFileData( BinaryReader stream )
	{
		// read in friendly name
		int strLen = stream.ReadInt32();
		// Each string is an Int32 character count followed by that many characters. The header
		// order is friendly name, background file, X and Y offsets, then tile set name.
		_friendlyName = new string( stream.ReadChars( strLen ) );
		// read in background filename
		strLen = stream.ReadInt32();
		_bgfileName = new string( stream.ReadChars( strLen ) );
		// read in screen space offsets
		_screenSpaceOffsetX = stream.ReadInt32();
		_screenSpaceOffsetY = stream.ReadInt32();
		// read in tile set names
		strLen = stream.ReadInt32();
		_tileSetName = new string( stream.ReadChars( strLen ) );
	}

	/// <summary>
	/// Each tile record is five Int32 values: display code, logical code, ix, iy and flipped. Only
	/// listed cells change, and the others keep initialize's blanks. ix and iy index the grid
	/// unchecked, so out-of-range values throw IndexOutOfRangeException.
	/// </summary>
	private void readMapTileData( BinaryReader stream )
	{
		// extract count 
		int tileCount = stream.ReadInt32(); // 4 bytes
		for ( int i = 0; i < tileCount; ++i ) {
			int tileDisplayType = stream.ReadInt32(); // 4 bytes
			int tileLogicalType = stream.ReadInt32();
			int ix = stream.ReadInt32();
			int iy = stream.ReadInt32();
			int flipped = stream.ReadInt32();
			
			TileInstance tile = _tiles[ix,iy];
		
			tile.ix = ix;
			tile.iy = iy;
			tile.displayType = convertDisplayToRuntime( tileDisplayType );
			tile.logicalType = convertLogicalToRuntime( tileLogicalType );
			tile.flipped = flipped;
			// Runs after logicalType is set, because the recoloring depends on it.
			updateTileColor( tile );
		}
	}
	
	/// <summary>
	/// Each pawn record is four Int32 values: class, team code, ix and iy. The team code doubles as
	/// the player index, and the final team, race and color come from _settings for that player,
	/// replacing the converted team.
	/// </summary>
	private void readMapPawnData( BinaryReader stream )
	{
		// extract count 
		int pawnCount = stream.ReadInt32(); // 4 bytes
		for ( int i = 0; i < pawnCount; ++i ) {
			int pawnClass = stream.ReadInt32(); // 4 bytes
			int pawnTeam = stream.ReadInt32(); // 4 bytes
			int ix = stream.ReadInt32();
			int iy = stream.ReadInt32();

			Pawn newPawn = _pawns[ ix,iy ];
			newPawn.role = convertClassToRuntime( pawnClass );
			newPawn.team = convertTeamToRuntime( pawnTeam );
			newPawn.owner = convertPlayerOwnerToRunTime( pawnTeam );
			newPawn.race = _settings.getRaceOfPlayer( newPawn.owner );
			newPawn.color = _settings.getColorOfPlayer( newPawn.owner );
			newPawn.team = _settings.getSideOfPlayer( newPawn.owner );
			GameDataFunctions.InitializePawnStats( newPawn );
		}
	}
	
	/// <summary>
	/// Allocates a fresh TileInstance and blank Pawn for every cell and sets hex axial indices.
	/// iAxisIndex is the column, and jAxisIndex is the row minus floor(column / 2). For example, at
	/// column 5, row 7, shiftY is 2, so jAxisIndex is 5.
	/// </summary>
	private void initialize() 
	{
		int shiftY = 0;
		int tick = 0;
		for ( int i = 0; i < GameConstants.kMaxMapWidth; ++i ) {
			
			// shiftY grows once every two columns, before that column's cells are built: columns 0
			// and 1 use 0, and columns 2 and 3 use 1.
			if ( tick == 2 ) {
				shiftY += 1;
				tick = 0;
			}
			
			// preincrement shift
			for ( int j = 0; j < GameConstants.kMaxMapHeight; ++j ) {
				// assign a new tile instance to that specific slot 
				_tiles[ i,j ] = new TileInstance();
				TileInstance currentTile = _tiles[ i,j ];
				
				currentTile.ix = i;
				currentTile.iy = j;
				currentTile.imageIndex = 0;
				currentTile.displayType = TileDisplayType.TT_none;
				currentTile.logicalType = TileLogicalType.LT_NONE;
				currentTile.iAxisIndex = i;
				currentTile.jAxisIndex = j - shiftY;
				
				// assign a new pawn instance to that specific slot 
				_pawns[ i,j ] = new Pawn();
				Pawn currentPawn = _pawns[ i,j ];
				
				currentPawn.health = 0;
				currentPawn.maxHealth = 0;
				currentPawn.speed = 0;
				currentPawn.attackRange = 0;
				currentPawn.attackStrength = 0;
				currentPawn.team = TeamSide.TS_NULL;
				currentPawn.race = TeamRace.TR_NULL;
				currentPawn.owner = PlayerIdentifier.PI_NULL;
				currentPawn.role = PawnClass.PC_NIL;
			}
			tick++;
		}
	}
	
	private TeamSide convertJsonTeamToRuntimeTeam( int team ) 
	{
		// These team values are one-based: 1 gives TS_TEAM0 through 4 giving TS_TEAM3, and
		// anything else gives TS_NULL.
		switch( team ) {
		case 1:
			return TeamSide.TS_TEAM0;
		case 2:
			return TeamSide.TS_TEAM1;
		case 3: 
			return TeamSide.TS_TEAM2;
		case 4:
			return TeamSide.TS_TEAM3;	
		default:
			return TeamSide.TS_NULL;
		}
	}
	
	#region Getters/Setters
	/// <summary>
	/// Indexed by storage coordinates rather than axial ones; out-of-range indices throw.
	/// </summary>
	public TileInstance getTile( int i, int j )
	{
		return _tiles[ i,j ];
	}

	public Pawn getPawn( int i, int j )
	{
		return _pawns[ i,j ];
	}
		

	public int getStartingPlayerIndex()
	{
		return _startingPlayerIndex;
	}

	/// <summary>
	/// Returns 0 after the map-file constructor, since only the JSON constructor adds bases.
	/// </summary>
	public int basesCount()
	{
		return _bases.Count;
	}

	public int getTurnCount()
	{
		return _turnCount;
	}
	
	/// <summary>
	/// baseIndex follows _bases order, which the JSON constructor fills by player index.
	/// </summary>
	public int getBaseHealth( int baseIndex )
	{
		return _bases[ baseIndex ].hitPoints;
	}
	
	public string getMapName()
	{
		return _mapName;
	}
	
	public Vector2 getScreenSpaceOffset()
	{
		return new Vector2( (float)_screenSpaceOffsetX, (float)_screenSpaceOffsetY );
	}
	
	public string getBackgroundFilename()
	{
		return _bgfileName;
	}
	
	public string getTilesetName()
	{
		return _tileSetName;
	}
	
	public string getFriendlyMapName()
	{
		return _friendlyName;
	}
	
	public GameSettings getGameSettings()
	{
		return _settings;
	}
	
	public GameOutcome getOutcome()
	{
		return _outcome;
	}
	
	public EndGameStats getEndGameStats()
	{
		return _endGameStats;
	}
	
	public List<GSTimelineData> getReplay()
	{
		// A new list, so callers adding or removing entries do not change the board's list.
		return new List<GSTimelineData>( _replay );
	}
	
	public List<TilePosition> getUsedSpawns()
	{
		return new List<TilePosition>( _usedSpawns );
	}
	#endregion
}
