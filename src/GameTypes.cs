/// <summary>
/// Stored as a number in saves and server turn data: 0 means the game goes on.
/// </summary>
public enum GameOutcome
{
	/// <summary>
	/// Zero keeps this the default value; the wins count up from 1, so GO_Team2Wins is 4.
	/// </summary>
	GO_None = 0,
	GO_Player1Wins,
	GO_Player2Wins,
	GO_Team1Wins,
	GO_Team2Wins
}

public enum GameStatus
{
	/// <summary>
	/// Numbering starts at 1, so GS_PassNPlay is 8 and default(GameStatus), 0, matches no member.
	/// </summary>
	GS_Invited = 1,
	GS_MyTurn,
	GS_TheirTurn,
	GS_YouWin,
	GS_YouLose,
	GS_YouWinOld,
	GS_YouLoseOld,
	GS_PassNPlay
}

public enum GestureState
{
	Started,
	Moved,
	Ended
}

/// <summary>
/// The game setup screens that GameSetupController pushes over the games list.
/// </summary>
public enum GSSubScreen
{
	GameTypeSelect,
	PassNPlay,
	FriendlyCreate,
	FriendlyRandom,
	League,
	MapSelect,
	InviteSetup
}

public enum NavTab
{
	NT_Games,
	NT_Profile,
	NT_Unlocks,
	NT_Help,
	NT_News,
	NT_Options,
	NT_Credits,
	NT_Null
}

public enum PawnClass
{
	/// <summary>
	/// PC_NIL is 0, so an unset PawnClass field reads as nil.
	/// </summary>
	PC_NIL,
	PC_SOLDIER,
	PC_RUNNER,
	PC_HEAVY,
	PC_SNIPER,
	PC_MEDIC,
	PC_SCRAMBLER,
	PC_MOBI,
	PC_BOMBSHELL,
	PC_BRAMBLE,
	PC_THORNS
}

public enum PlayerIdentifier
{
	PI_NULL,
	PI_0,
	PI_1,
	PI_2,
	PI_3
}

public enum RankDirection
{
	up,
	down,
	flat
}

public enum ScreenPosition
{
	UpperLeft,
	UpperMiddle,
	UpperRight,
	Left,
	Middle,
	Right,
	LowerLeft,
	LowerMiddle,
	LowerRight
}

public enum ScreenState
{
	Active,
	OffScreen,
	TransOn,
	TransOff,
	Dead,
	Covered
}

public enum TeamColor
{
	TC_NULL,
	TC_BLUE,
	TC_RED,
	TC_GREEN,
	TC_YELLOW
}

public enum TeamRace
{
	TR_NULL,
	TR_FEEDBACK,
	TR_ADORABLES,
	TR_SCALLYWAGS,
	TR_VEGGIENAUTS
}

public enum TeamSide
{
	TS_NULL,
	TS_TEAM0,
	TS_TEAM1,
	TS_TEAM2,
	TS_TEAM3
}

public enum TileDisplayType
{
	/// <summary>
	/// Grouped in runs: ground 1–4, base 5–8, walls 9–11, pit 12, capture 13–17, spawn 18–21, hq
	/// 22–25.
	/// </summary>
	TT_none,
	TT_ground0,
	TT_ground1,
	TT_ground2,
	TT_ground3,
	TT_base0,
	TT_base1,
	TT_base2,
	TT_base3,
	TT_wall0,
	TT_wall1,
	TT_wall2,
	TT_pit,
	TT_capture0,
	TT_capture1,
	TT_capture2,
	TT_capture3,
	TT_capture4,
	TT_spawn0,
	TT_spawn1,
	TT_spawn2,
	TT_spawn3,
	TT_hq0,
	TT_hq1,
	TT_hq2,
	TT_hq3
}

public enum TileLocation
{
	TL_North,
	TL_South,
	TL_NorthWest,
	TL_SouthWest,
	TL_NorthEast,
	TL_SouthEast,
	/// <summary>
	/// TL_INVALID is 6; default(TileLocation) is TL_North, not invalid.
	/// </summary>
	TL_INVALID
}

public enum TileLogicalType
{
	/// <summary>
	/// Unlike the display enum, the none member here is last (16), so default(TileLogicalType) is
	/// LT_GROUND.
	/// </summary>
	LT_GROUND,
	LT_WALL,
	LT_PIT,
	LT_CAPTURE0,
	LT_CAPTURE1,
	LT_CAPTURE2,
	LT_CAPTURE3,
	LT_CAPTURE4,
	LT_BASE0,
	LT_BASE1,
	LT_BASE2,
	LT_BASE3,
	LT_SPAWN0,
	LT_SPAWN1,
	LT_SPAWN2,
	LT_SPAWN3,
	LT_NONE
}

public struct TilePosition
{
	/// <summary>
	/// Fields start at 0, so a new TilePosition is (0, 0).
	/// </summary>
	public int ix;
	public int iy;
}

public enum TimelineDataType
{
	/// <summary>
	/// Starts at 1, so 0 is not a valid type.
	/// </summary>
	TLDT_Action = 1,
	TLDT_State = 2
}

public enum UISkinColor
{
	Red,
	Blue,
	Green,
	Yellow
}
