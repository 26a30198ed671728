/*
 * Static helpers for a hex-grid tactics game that has two-player and four-player matches. Pawn
 * creation builds a new pawn, stamps it with the shared g_pawnID counter, and hands it to
 * InitializePawnStats, which copies base and alternate-form stats from a per-class template picked
 * by the pawn's role. The other methods are lookups with fallbacks: enum to and from string
 * conversions, mappings between player slots, colours and tile types, tile classification, hex
 * distance and adjacency, match-outcome and league checks, unit costs and chat channels. g_pawnID
 * is the only state shared between calls, and CreatePawn must set role before it calls
 * InitializePawnStats, because that method reads role to choose the template.
 */
using UnityEngine;

public class GameDataFunctions 
{

    /// <summary>
    /// Next identifier to hand out. It is shared by every caller and is only incremented, in
    /// CreatePawn, when incrementIDCounter is true. Nothing shown here resets it.
    /// </summary>
    public static int g_pawnID = 0;

    /// <summary>
    /// Overwrites p's stats with the values for p.role. It also resets the alternate-form state and
    /// the fields that track which pawn this one came from. Callers must set p.role first, because
    /// that is the only field read from p.
    /// </summary>
    public static void InitializePawnStats(Pawn p)
    {

        // Each call builds new template pawns, so when the alt fields of one template are zeroed
        // further down, only this call's copy changes. Pawn is a reference type here, since
        // template can be assigned null.
        Pawn soldier = new Pawn();
        soldier.health = 3;
        soldier.maxHealth = 3;
        soldier.speed = 3;
        soldier.attackStrength = 2;
        soldier.attackRange = 1;
        soldier.actionOnOwnTeam = false;

        Pawn runner = new Pawn();
        runner.health = 1;
        runner.maxHealth = 1;
        runner.speed = 5;
        runner.attackRange = 1;
        runner.attackStrength = 1;
        runner.actionOnOwnTeam = false;

        Pawn heavy = new Pawn();
        heavy.health = 4;
        heavy.maxHealth = 4;
        heavy.speed = 2;
        heavy.attackStrength = 3;
        heavy.attackRange = 1;
        heavy.actionOnOwnTeam = false;

        Pawn sniper = new Pawn();
        sniper.health = 1;
        sniper.maxHealth = 1;
        sniper.speed = 1;
        sniper.attackRange = 3;
        sniper.attackStrength = 3;
        sniper.actionOnOwnTeam = false;

        Pawn medic = new Pawn();
        medic.health = 1;
        medic.maxHealth = 1;
        medic.speed = 3;
        medic.attackRange = 1;
        medic.attackStrength = 0;
        medic.actionOnOwnTeam = true;

        Pawn scrambler = new Pawn();
        scrambler.health = 1;
        scrambler.maxHealth = 1;
        scrambler.speed = 3;
        scrambler.attackRange = 1;
        scrambler.attackStrength = 0;
        scrambler.actionOnOwnTeam = false;

        // Mobi declares alt fields but sets them all to 0. Copying its template gives the same
        // result as the reset path would.
        Pawn mobi = new Pawn();
        mobi.health = 2;
        mobi.maxHealth = 2;
        mobi.speed = 3;
        mobi.attackRange = 1;
        mobi.attackStrength = 0;
        mobi.actionOnOwnTeam = true;
        mobi.altAttackRange = 1;
        mobi.altAttackStrength = 0;
        mobi.altHealth = 0;
        mobi.altMaxHealth = 0;
        mobi.altSpeed = 0;

        // Bombshell is the only template with nonzero alternate stats. In alt form, GetUnitHealth
        // gives 1 + 2 = 3, GetUnitAttackRange gives 3 and GetUnitAttackStrength gives 3, while
        // GetUnitSpeed drops to 0.
        Pawn bombshell = new Pawn();
        bombshell.health = 1;
        bombshell.maxHealth = 1;
        bombshell.speed = 3;
        bombshell.attackRange = 0;
        bombshell.actionOnOwnTeam = false;
        bombshell.attackStrength = 0;
        bombshell.altHealth = 2;
        bombshell.altMaxHealth = 2;
        bombshell.altAttackRange = 3;
        bombshell.altAttackStrength = 3;
        bombshell.altSpeed = 0;

        // Bramble's only nonzero alternate value is an attack range of 2. Its base attack range is
        // 0.
        Pawn bramble = new Pawn();
        bramble.health = 2;
        bramble.maxHealth = 2;
        bramble.speed = 4;
        bramble.attackRange = 0;
        bramble.actionOnOwnTeam = false;
        bramble.attackStrength = 0;
        bramble.altHealth = 0;
        bramble.altMaxHealth = 0;
        bramble.altSpeed = 0;
        bramble.altAttackRange = 2;
        bramble.altAttackStrength = 0;

        // Thorn has speed 0 and no alt values set here. Because resetAlt stays true for it, the
        // reset step zeroes its alt fields before they are copied.
        Pawn thorn = new Pawn();
        thorn.health = 2;
        thorn.maxHealth = 2;
        thorn.speed = 0;
        thorn.attackRange = 2;
        thorn.actionOnOwnTeam = false;
        thorn.attackStrength = 1;
       
        Pawn template = null;

        bool resetAlt = true; // By default all units set their alt options to a 0 state.

        // A role that no case lists, such as PC_NIL, leaves template null. The whole copy block is
        // then skipped.
        switch(p.role)
        {
            case PawnClass.PC_SOLDIER:
                template = soldier;
                break;

            case PawnClass.PC_RUNNER:
                template = runner;
                break;
            
            case PawnClass.PC_HEAVY:
                template = heavy;
                break;
            
            case PawnClass.PC_SNIPER:
                template = sniper;
                break;

            case PawnClass.PC_MEDIC:
                template = medic;
                break;

            case PawnClass.PC_SCRAMBLER:
                template = scrambler;
                break;

            case PawnClass.PC_MOBI:
                template = mobi;
                // With resetAlt false, the template's alt values are copied as written above
                // instead of being zeroed.
                resetAlt = false;
                break;

            case PawnClass.PC_BOMBSHELL:
                template = bombshell;
                resetAlt = false;
                break;

            case PawnClass.PC_BRAMBLE:
                template = bramble;
                resetAlt = false;
                break;

            case PawnClass.PC_THORNS:
                template = thorn;
                break;
        }

        // When no template matched, p is left exactly as it was passed in. That includes
        // originPawn, spawnedFromID and hasTransformed, which are only reset inside this block.
        if (template != null)
        {
            // For every class other than mobi, bombshell and bramble, this zeroes the template's
            // five alt stats, whatever values were assigned above.
            if (resetAlt)
            {
                template.altHealth = 0;
                template.altMaxHealth = 0;
                template.altAttackRange = 0;
                template.altAttackStrength = 0;
                template.altSpeed = 0;
            }

            // Every initialised pawn starts in its base form. It is marked as not spawned from
            // another pawn, with -1 in both lineage fields, and as not yet transformed.
            template.isAlt = false;
            p.originPawn = -1;
            p.spawnedFromID = -1;
            p.hasTransformed = false;

            // Copy in the template to the actual pawn we have.
            p.health = template.health;
            // Only stat fields are copied. Role, team, colour, race, owner, identifier, hasMoved
            // and hasAttacked on p stay as the caller set them.
            p.maxHealth = template.maxHealth;
            p.speed = template.speed;
            p.attackRange = template.attackRange;
            p.attackStrength = template.attackStrength;
            p.actionOnOwnTeam = template.actionOnOwnTeam;
            p.altHealth = template.altHealth;
            p.altMaxHealth = template.altMaxHealth;
            p.altSpeed = template.altSpeed;
            p.isAlt = template.isAlt;
            p.altAttackRange = template.altAttackRange;
            p.altAttackStrength = template.altAttackStrength;
        }
    }

    /// <summary>
    /// Builds a fresh pawn and fills in identity, ownership and turn state, then hands it to
    /// InitializePawnStats for the class stats.
    /// </summary>
    public static Pawn CreatePawn(TeamColor color, PawnClass role, TeamRace race, PlayerIdentifier owner, TeamSide team, bool incrementIDCounter)
    {
        Pawn newPawn = new Pawn();

        newPawn.role = role;
        newPawn.hasMoved = false;
        newPawn.hasAttacked = false;
        newPawn.hasTransformed = false;
        // The pawn takes the counter's current value before any increment. With g_pawnID at 5 and
        // incrementIDCounter true, the pawn gets 5 and the counter becomes 6. With false, the pawn
        // gets 5 and the next pawn created will also get 5.
        newPawn.identifier = g_pawnID;

        if (incrementIDCounter == true)
        {
            g_pawnID++;
        }

        // These alt and team-action defaults are overwritten by InitializePawnStats for every role
        // it recognises. They only stay in place when the role matches no template.
        newPawn.actionOnOwnTeam = false;
        newPawn.altHealth = 0;
        newPawn.altMaxHealth = 0;
        newPawn.altSpeed = 0;
        newPawn.altAttackRange = 0;
        newPawn.altAttackStrength = 0;
        newPawn.isAlt = false;
        newPawn.race = race;
        newPawn.team = team;
        newPawn.color = color;
        newPawn.owner = owner;

        // This runs after role is assigned, because InitializePawnStats picks its template from
        // newPawn.role.
        InitializePawnStats(newPawn);

        return newPawn;
    }

    /// <summary>
    /// Copies every listed field from sourcePawn onto destPawn, field by field, while destPawn
    /// stays a separate object. The destination comes first in the parameter list.
    /// </summary>
    public static void CopyPawnTo(Pawn destPawn, Pawn sourcePawn)
    {
        destPawn.health = sourcePawn.health;
        destPawn.maxHealth = sourcePawn.maxHealth;
        destPawn.speed = sourcePawn.speed;
        destPawn.attackRange = sourcePawn.attackRange;
        destPawn.attackStrength = sourcePawn.attackStrength;
        destPawn.actionOnOwnTeam = sourcePawn.actionOnOwnTeam;
        destPawn.team = sourcePawn.team;
        destPawn.role = sourcePawn.role;
        destPawn.hasMoved = sourcePawn.hasMoved;
        destPawn.hasAttacked = sourcePawn.hasAttacked;
        // The identifier is copied too, so afterwards both pawns carry the same ID.
        destPawn.identifier = sourcePawn.identifier;
        destPawn.color = sourcePawn.color;
        destPawn.owner = sourcePawn.owner;
        destPawn.race = sourcePawn.race;
        destPawn.altHealth = sourcePawn.altHealth;
        destPawn.altMaxHealth = sourcePawn.altMaxHealth;
        destPawn.altAttackRange = sourcePawn.altAttackRange;
        destPawn.altAttackStrength = sourcePawn.altAttackStrength;
        destPawn.altSpeed = sourcePawn.altSpeed;
        destPawn.isAlt = sourcePawn.isAlt;
        destPawn.originPawn = sourcePawn.originPawn;
        destPawn.spawnedFromID = sourcePawn.spawnedFromID;
        destPawn.hasTransformed = sourcePawn.hasTransformed;
    }

    /// <summary>
    /// Returns a PlayerStats whose enums are set to their NULL members and whose numbers are zero.
    /// It serves as an empty record that the caller fills in.
    /// </summary>
    public static PlayerStats CreatePlayerStat()
    {
        PlayerStats ps = new PlayerStats();
        ps.color = TeamColor.TC_NULL;
        ps.team = TeamSide.TS_NULL;
        ps.owner = PlayerIdentifier.PI_NULL;
        ps.race = TeamRace.TR_NULL;
        // Name and gcID hold the four-letter text "null", not a null reference.
        ps.name = "null";
        ps.gcID = "null";

        ps.wasDemoted = false;
        ps.wasPromoted = false;
        ps.oldLeague = string.Empty;
        ps.newLeague = string.Empty;
        ps.oldLeagueRank = 0;
        ps.newLeagueRank = 0;
        ps.baseHealth = 0;
        ps.rankDirection = 0;
        ps.leaguePointsDelta = 0;

        return ps;
    }


    // Given the offsets between two tiles on the ISO axes, calculate the hex distance between the two.
    public static int HexDistance(int iAxis, int jAxis)
    {
        // The i and j offsets are treated as two axes of cube coordinates, with the third axis
        // implied as -(i + j). Hex distance is half the sum of the absolute values on all three
        // axes.
        int absI = Mathf.Abs(iAxis);
        int absJ = Mathf.Abs(jAxis);
        int absIJ = Mathf.Abs(iAxis + jAxis);

        // For example, i = 2 and j = -1 gives (2 + 1 + 1) / 2 = 2, and i = 1 and j = 1 gives (1 +
        // 1 + 2) / 2 = 2. The sum is always even, so the integer division loses nothing.
        return (absI + absJ + absIJ) / 2;
    }

    // Determine if this player is the winner in a 1v1 match.
    public static bool PlayerWon1v1(GameOutcome outcome, PlayerIdentifier plrID)
    {
        // Player 1 is slot PI_0 and player 2 is slot PI_1. Any outcome other than the two 1v1 wins
        // returns false for both slots.
        if (outcome == GameOutcome.GO_Player1Wins && plrID == PlayerIdentifier.PI_0)
        {
            return true;
        }

        if (outcome == GameOutcome.GO_Player2Wins && plrID == PlayerIdentifier.PI_1)
        {
            return true;
        }

        return false;
    }

    // Determine if this team is the winner in a 2v2 match.
    public static bool PlayerWon2v2(GameOutcome outcome, PlayerIdentifier plrID)
    {
        // Teams are formed by alternating slots: PI_0 and PI_2 make team 1, and PI_1 and PI_3 make
        // team 2. This matches the partner pairs in GetPartnerIndex and the even/odd split in
        // GetTeamChatChannelFromIndex.
        if (outcome == GameOutcome.GO_Team1Wins)
        {
            if (plrID == PlayerIdentifier.PI_0 || plrID == PlayerIdentifier.PI_2) // Team 1
            {
                return true;
            }
        }

        if (outcome == GameOutcome.GO_Team2Wins)
        {
            if (plrID == PlayerIdentifier.PI_1 || plrID == PlayerIdentifier.PI_3) // Team 2
            {
                return true;
            }
        }

        return false;    
    }

    // Determines if the player was promoted, demoted, or remained in the same league.
    // Returns: 1 for promoted, 0 for same, -1 for demoted
    public static int IsLeaguePromotionOrDemotion(string oldLeague, string newLeague)
    {
        // Coming out of placement always counts as a promotion, whatever newLeague is.
        if (oldLeague == "Placement")
        {
            return 1;
        }

        // The array order sets the rank, so a higher index is a higher league. The loop bound of 5
        // must stay equal to the array length if leagues are added or removed.
        string[] leagues = { "Fluffy", "Clever", "Gifted", "Master", "Super Titan" };
        int oldRank = 0;
        int newRank = 0;

        // The comparisons are exact and case-sensitive. A name that matches no entry keeps rank 0,
        // the same rank as "Fluffy".
        for (int i = 0; i < 5; ++i)
        {
            if (oldLeague == leagues[i])
            {
                oldRank = i;
            }

            if (newLeague == leagues[i])
            {
                newRank = i;
            }
        }

        // For example, "Clever" to "Master" gives old rank 1 and new rank 3. The difference is 2,
        // so the method returns 1. The same league on both sides returns 0.
        if ((newRank - oldRank) > 0)
        {
            return 1;
        }
        else if ((newRank - oldRank) < 0)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }

    // Given a index of a player in a 2v2 game, returns the index of their partner.
    public static int GetPartnerIndex(int playerIndex) 
    {
        // Partners are two slots apart, so the pairs are 0 and 2, and 1 and 3.
        switch(playerIndex)
        {
            case 0:
                return 2;
            case 1:
                return 3;
            case 2:
                return 0;
            case 3:
                return 1;
        }

        // Any index outside 0 to 3 returns 0.
        return 0;
    }

    // Given a pawn, returns the pawns attack range
    public static int GetUnitAttackRange(Pawn p)
    {
        // isAlt decides whether the alternate or the base value is used. For range, speed and
        // strength, the alt value replaces the base value.
        if (p.isAlt)
        {
            return p.altAttackRange;
        }

        return p.attackRange;
    }

    // Given a pawn, returns the pawns speed
    public static int GetUnitSpeed(Pawn p)
    {
        if (p.isAlt)
        {
            return p.altSpeed;
        }

        return p.speed;
    }

    // Given a pawn, returns the pawns attack strength
    public static int GetUnitAttackStrength(Pawn p)
    {
        if (p.isAlt)
        {
            return p.altAttackStrength;
        }

        return p.attackStrength;

    }

    // Given a pawn, returns the pawns health
    public static int GetUnitHealth(Pawn p)
    {
        // Health works differently from the other stats: in alt form altHealth is added to the
        // base health. For a bombshell this gives 1 + 2 = 3.
        if (p.isAlt)
        {
            return p.health + p.altHealth;
        }

        return p.health;

    }

    // Given a pawn class, returns a string representation of it.
    public static string GetClassName(PawnClass unit)
    {
        // These names are the same strings GetClassFromString accepts, so the two methods convert
        // back and forth.
        switch(unit)
        {
            case PawnClass.PC_HEAVY:
                return "heavy";

            case PawnClass.PC_MEDIC:
                return "medic";

            case PawnClass.PC_RUNNER:
                return "runner";

            case PawnClass.PC_SCRAMBLER:
                return "scrambler";

            case PawnClass.PC_SNIPER:
                return "sniper";

            case PawnClass.PC_SOLDIER:
                return "soldier";

            case PawnClass.PC_MOBI:
                return "mobi";

            case PawnClass.PC_BOMBSHELL:
                return "bombshell";

            case PawnClass.PC_BRAMBLE:
                return "bramble";

            // PC_THORNS uses the name "bramblepatch", and GetClassFromString maps that name back
            // to PC_THORNS.
            case PawnClass.PC_THORNS:
                return "bramblepatch";

            case PawnClass.PC_NIL:
                return "Nil";

        }

        // Unlisted classes get "Nil". GetClassFromString does not recognise that name and falls
        // back to PC_NIL.
        return "Nil";
    }

    // Given a team color, returns a string representation of it.
    public static string GetTeamColorToString(TeamColor color)
    {
        // These are the same lowercase names that GetTeamColorFromFullString parses. Any colour
        // not listed becomes "null".
        switch(color)
        {
            case TeamColor.TC_RED:
                return "red";

            case TeamColor.TC_BLUE:
                return "blue";

            case TeamColor.TC_GREEN:
                return "green";

            case TeamColor.TC_YELLOW:
                return "yellow";

            case TeamColor.TC_NULL:
                return "null";
        }

        return "null";
    }

    public static string GetRaceToString(TeamRace race)
    {
        // TR_NULL and any unlisted race fall through to "null". GetRaceFromString does not accept
        // that name: it logs an error and returns TR_NULL.
        switch(race)
        {
            case TeamRace.TR_FEEDBACK:
                return "feedback";

            case TeamRace.TR_ADORABLES:
                return "adorables";
    
            case TeamRace.TR_VEGGIENAUTS:
                return "veggienauts";

            case TeamRace.TR_SCALLYWAGS:
                return "scallywags";
        }

        return "null";
    }

    public static TeamRace GetRaceFromString(string race)
    {
        // Matching is exact and case-sensitive. Any other text, including "null", ends at the
        // Unity error log and TR_NULL.
        if (race == "feedback")
        {
            return TeamRace.TR_FEEDBACK;
        }
        else if (race == "adorables")
        {
            return TeamRace.TR_ADORABLES;
        }
        else if (race == "veggienauts")
        {
            return TeamRace.TR_VEGGIENAUTS;
        }
        else if (race == "scallywags")
        {
            return TeamRace.TR_SCALLYWAGS;
        }

        Debug.LogError("Error with race from string, returning TR_NULL: " + race);
        return TeamRace.TR_NULL;
    }

    // Given a team color, returns a single letter.
    public static string GetColorShortString(TeamColor color)
    {
        // TC_NULL and any unlisted colour map to "e". GetTeamColorFromShortString turns "e" back
        // into TC_NULL through its else branch.
        switch(color)
        {
            case TeamColor.TC_RED:
                return "r";

            case TeamColor.TC_BLUE:
                return "b";

            case TeamColor.TC_GREEN:
                return "g";

            case TeamColor.TC_YELLOW:
                return "y";

            case TeamColor.TC_NULL:
                return "e";
        }

        return "e";
    }

    // Given a string version of a team color, returns just the first letter of it.
    public static string GetColorShortString(string fullColor)
    {
        // Any full name that is not recognised becomes TC_NULL first, so it comes back as "e".
        TeamColor color = GameDataFunctions.GetTeamColorFromFullString(fullColor);
        return GetColorShortString(color);
    }

    // Given a string version of a team color, converts it to a TeamColor enum value.
    public static TeamColor GetTeamColorFromFullString(string color)
    {
        if (color == "red")
        {
            return TeamColor.TC_RED; 
        }
        else if (color == "blue")
        {
            return TeamColor.TC_BLUE; 
        }
        else if (color == "green")
        {
            return TeamColor.TC_GREEN; 
        }
        else if (color == "yellow")
        {
            return TeamColor.TC_YELLOW; 
        }

        return TeamColor.TC_NULL; 
    }

    // Given the first letter of the team color as a string, converts it to a team color.
    public static TeamColor GetTeamColorFromShortString(string color)
    {
        // Lowercasing first means "R" and "r" both give red. The color string must not be null,
        // because calling ToLower on it would throw.
        string colorCleaned = color.ToLower();

        if (colorCleaned == "r")
        {
            return TeamColor.TC_RED;
        }
        else if (colorCleaned == "b")
        {
            return TeamColor.TC_BLUE;
        }
        else if (colorCleaned == "g")
        {
            return TeamColor.TC_GREEN;
        }
        else if (colorCleaned == "y")
        {
            return TeamColor.TC_YELLOW;
        }
        else
        {
            return TeamColor.TC_NULL;
        }
    }

    // Given a role name, returns its pawn class; "special" resolves to the special role of the given race.
    public static PawnClass GetClassFromString(string role, TeamRace race)
    {
        // The role names are matched exactly and are case-sensitive. They are the same strings
        // GetClassName produces.
        if (role == "heavy")
        {
            return PawnClass.PC_HEAVY;
        }

        else if (role == "soldier")
        {
            return PawnClass.PC_SOLDIER;
        }

        else if (role == "runner")
        {
            return PawnClass.PC_RUNNER;
        }

        else if (role == "medic")
        {
            return PawnClass.PC_MEDIC;
        }

        else if (role == "sniper")
        {
            return PawnClass.PC_SNIPER;
        }

        else if (role == "bombshell")
        {
            return PawnClass.PC_BOMBSHELL;
        }

        else if (role == "mobi")
        {
            return PawnClass.PC_MOBI;
        }

        else if (role == "scrambler")
        {
            return PawnClass.PC_SCRAMBLER;
        }

        else if (role == "bramble")
        {
            return PawnClass.PC_BRAMBLE;
        }

        else if (role == "bramblepatch")
        {
            return PawnClass.PC_THORNS;
        }
        else if (role == "special")
        {
            // Each race has one special class. If the race matches none of these cases, execution
            // leaves the switch and the method returns PC_NIL.
            switch(race)
            {
                case TeamRace.TR_FEEDBACK:
                    return PawnClass.PC_SCRAMBLER;
                
                case TeamRace.TR_ADORABLES:
                    return PawnClass.PC_MOBI;
                
                case TeamRace.TR_SCALLYWAGS:
                    return PawnClass.PC_BOMBSHELL;
                
                case TeamRace.TR_VEGGIENAUTS:
                    return PawnClass.PC_BRAMBLE;
            }
            
        }

        return PawnClass.PC_NIL;

    }

    // Given a team, returns the other team
    public static TeamSide GetOpposingTeam(TeamSide team)
    {
        // Everything that is not TS_TEAM0, including TS_NULL, maps to TS_TEAM0.
        if (team == TeamSide.TS_TEAM0)
        {
            return TeamSide.TS_TEAM1;
        }
        else
        {
            return TeamSide.TS_TEAM0;
        }
    }

    // Is this pawn active?
    public static bool IsPawnActive(Pawn p)
    {
        // A pawn stays active while it still has either action left. It becomes inactive only once
        // it has both moved and attacked.
        if (p.hasMoved == false || p.hasAttacked == false)
        {
            return true;
        }

        return false;
    }

    // Given a pawns class, determines if they are a special unit.
    public static bool IsPawnSpecialUnit(PawnClass role)
    {
        if (role == PawnClass.PC_BOMBSHELL || role == PawnClass.PC_SCRAMBLER || role == PawnClass.PC_MOBI)
        {
            return true;
        }

        return false;
    }

    // Given a tile, determines if it is a wall that can sorted on the y axis. 
    public static bool IsTileSortableOnY(TileInstance tile)
    {
        // The test uses the tile's display type, so these are the three wall visuals. It is
        // separate from the logical LT_WALL test in IsTileBarrierType.
        if (tile.displayType == TileDisplayType.TT_wall0 || tile.displayType == TileDisplayType.TT_wall1 || tile.displayType == TileDisplayType.TT_wall2 )
        {
            return true;
        }

        return false;
    }

    // Given a tile, determines if it is a spawn tile
    public static bool IsTileSpawnType(TileInstance tile)
    {
        // Uses the tile's logical type and delegates to the overload below.
        return IsTileSpawnType(tile.logicalType);
    }

    // Given a logical tile, determines if it is a spawn tile
    public static bool IsTileSpawnType(TileLogicalType tileType)
    {
        if (tileType == TileLogicalType.LT_SPAWN0 || tileType == TileLogicalType.LT_SPAWN1 || tileType == TileLogicalType.LT_SPAWN2 || tileType == TileLogicalType.LT_SPAWN3)
        {
            return true;
        }

        return false;
    }

    // Given a tile, determines if it is a capture
    public static bool IsTileCaptureType(TileInstance tile)
    {
        // LT_CAPTURE0 counts as a capture tile even though MapCaptureTileToPlayerID maps it to no
        // player.
        if (tile.logicalType == TileLogicalType.LT_CAPTURE0 || tile.logicalType == TileLogicalType.LT_CAPTURE1 || tile.logicalType == TileLogicalType.LT_CAPTURE2 || tile.logicalType == TileLogicalType.LT_CAPTURE3 || tile.logicalType == TileLogicalType.LT_CAPTURE4 )
        {
            return true;
        }

        return false;
    }

    // Given a tile, determine if it's one of the base types.
    public static bool IsTileBaseType(TileInstance tile)
    {
        // Base tiles are logical types indexed by player slot. IsTileWalkableType does not include
        // them.
        switch(tile.logicalType)
        {
            case TileLogicalType.LT_BASE0:
                return true;  

            case TileLogicalType.LT_BASE1:
                return true;

            case TileLogicalType.LT_BASE2:
                return true;

            case TileLogicalType.LT_BASE3:
                return true;

        }

        return false;
    }


    // Given a tile, determines if it is an HQ
    public static bool IsTileBaseAnchorType(TileInstance tile)
    {
        // HQ tiles are recognised by display type only. MapPlayerColorToBaseColor picks these
        // values when isHQ is true.
        if (tile.displayType == TileDisplayType.TT_hq0 || tile.displayType == TileDisplayType.TT_hq1 || tile.displayType == TileDisplayType.TT_hq2 || tile.displayType == TileDisplayType.TT_hq3 )
        {
            return true;
        }

        return false;
    }

    // Given a tile, determines if it is walkable
    public static bool IsTileWalkableType(TileInstance tile)
    {

        // Ground, capture and spawn tiles are walkable. Off-map tiles, base tiles and walls are not.
        if (tile.logicalType == TileLogicalType.LT_GROUND || IsTileCaptureType(tile) || IsTileSpawnType(tile))
        {
            return true;
        }
            
        return false;
    }

    // Given a tile, deterimines if it is a barrier
    public static bool IsTileBarrierType(TileInstance tile)
    {
        // This is a logical test, unlike the display-based wall check in IsTileSortableOnY.
        if (tile.logicalType == TileLogicalType.LT_WALL )
        {
            return true;
        }

        return false;
    }

    // Given two tiles, returns what the location of the leaf tile is relative to the original tile.
    public static TileLocation GetRelativeLocationOfAdjacentTiles(TileInstance origin, TileInstance leaf)
    {
        // There are six neighbour offsets (i, j): (0, -1) is north, (0, +1) is south, (-1, 0) is
        // north-west, (-1, +1) is south-west, (+1, -1) is north-east and (+1, 0) is south-east.
        // Each of these has a HexDistance of 1.
        int aI = origin.iAxisIndex;
        int aJ = origin.jAxisIndex;

        int bI = leaf.iAxisIndex;
        int bJ = leaf.jAxisIndex;

        if (aI == bI && bJ == aJ - 1 )
        {
            return TileLocation.TL_North;
        }

        if (aI == bI && bJ == aJ + 1)
        {
            return TileLocation.TL_South;
        }

        if (bI == aI - 1 && aJ == bJ)
        {
            return TileLocation.TL_NorthWest;
        }

        if (bI == aI - 1 && bJ == aJ + 1)
        {
            return TileLocation.TL_SouthWest;
        }

        if (bI == aI + 1 && bJ == aJ - 1)
        {
            return TileLocation.TL_NorthEast;
        }

        if (bI == aI + 1 && bJ == aJ)
        {
            return TileLocation.TL_SouthEast;
        }

        // The same tile, or any pair that is not adjacent, such as offset (+1, +1) at hex distance
        // 2, ends up here.
        return TileLocation.TL_INVALID; // This means an error.
    }

    // Given a base tile and a PlayerIdentifier, determines if it is a base tile for the player. 
    public static bool IsBaseTileSameTeam(TileLogicalType tileType, PlayerIdentifier owner)
    {
        // Base and spawn tiles use the same index as the player slot, so PI_0 owns BASE0.
        if (owner == PlayerIdentifier.PI_0 && tileType == TileLogicalType.LT_BASE0)
        {
            return true;
        }

        if (owner == PlayerIdentifier.PI_1 && tileType == TileLogicalType.LT_BASE1)
        {
            return true;
        }

        if (owner == PlayerIdentifier.PI_2 && tileType == TileLogicalType.LT_BASE2)
        {
            return true;
        }

        if (owner == PlayerIdentifier.PI_3 && tileType == TileLogicalType.LT_BASE3)
        {
            return true;
        }

        return false;
    }

    // Given a logical tile and a PlayerIdentifier, determines if it's a capture owned by the player.
    public static bool IsCaptureTileSameTeam(TileLogicalType tileType, PlayerIdentifier owner)
    {
        // Capture tiles are numbered one higher than the player slot, so PI_0 owns CAPTURE1.
        // CAPTURE0 belongs to no player.
        if (owner == PlayerIdentifier.PI_0 && tileType == TileLogicalType.LT_CAPTURE1)
        {
            return true;
        }

        if (owner == PlayerIdentifier.PI_1 && tileType == TileLogicalType.LT_CAPTURE2)
        {
            return true;
        }

        if (owner == PlayerIdentifier.PI_2 && tileType == TileLogicalType.LT_CAPTURE3)
        {
            return true;
        }

        if (owner == PlayerIdentifier.PI_3 && tileType == TileLogicalType.LT_CAPTURE4)
        {
            return true;
        }

        return false;
    }

    // Given a logical tile and a PlayerIdentifier, determines if it's a spawn belonging to the player.
    public static bool IsSpawnTileSameTeam(TileLogicalType tileType, PlayerIdentifier owner)
    {

        if (owner == PlayerIdentifier.PI_0 && tileType == TileLogicalType.LT_SPAWN0)
        {
            return true;
        }

        if (owner == PlayerIdentifier.PI_1 && tileType == TileLogicalType.LT_SPAWN1)
        {
            return true;
        }

        if (owner == PlayerIdentifier.PI_2 && tileType == TileLogicalType.LT_SPAWN2)
        {
            return true;
        }

        if (owner == PlayerIdentifier.PI_3 && tileType == TileLogicalType.LT_SPAWN3)
        {
            return true;
        }

        return false;
    }

    // Given a player, returns a capture tile type.
    public static TileLogicalType GetCaptureTileType(PlayerIdentifier owner)
    {
        // Uses the same one-higher numbering as IsCaptureTileSameTeam. A slot with no case, such
        // as PI_NULL, gets the unowned CAPTURE0.
        switch (owner)
        {
            case PlayerIdentifier.PI_0:
                return TileLogicalType.LT_CAPTURE1;

            case PlayerIdentifier.PI_1:
                return TileLogicalType.LT_CAPTURE2;

            case PlayerIdentifier.PI_2:
                return TileLogicalType.LT_CAPTURE3;

            case PlayerIdentifier.PI_3:
                return TileLogicalType.LT_CAPTURE4;
        }
        return TileLogicalType.LT_CAPTURE0;
    }

    // Given a base tile, map it back to a player ID.
    public static PlayerIdentifier MapBaseTileToPlayerID(TileLogicalType tileType)
    {
        switch(tileType)
        {
            case TileLogicalType.LT_BASE0:
                return PlayerIdentifier.PI_0;

            case TileLogicalType.LT_BASE1:
                return PlayerIdentifier.PI_1;

            case TileLogicalType.LT_BASE2:
                return PlayerIdentifier.PI_2;

            case TileLogicalType.LT_BASE3:
                return PlayerIdentifier.PI_3;

        }

        return PlayerIdentifier.PI_NULL;
    }

    // Given a spawn tile, maps it back to a player ID
    public static PlayerIdentifier MapSpawnTileToPlayerID(TileLogicalType tileType)
    {
        switch(tileType)
        {
            case TileLogicalType.LT_SPAWN0:
                return PlayerIdentifier.PI_0;

            case TileLogicalType.LT_SPAWN1:
                return PlayerIdentifier.PI_1;

            case TileLogicalType.LT_SPAWN2:
                return PlayerIdentifier.PI_2;

            case TileLogicalType.LT_SPAWN3:
                return PlayerIdentifier.PI_3;

        }

        return PlayerIdentifier.PI_NULL;
    }

    // Given a capture tile, maps it back to the player ID.
    public static PlayerIdentifier MapCaptureTileToPlayerID(TileLogicalType tileType)
    {
        // This is the inverse of GetCaptureTileType. CAPTURE0 and any non-capture type give
        // PI_NULL.
        switch (tileType)
        {
            case TileLogicalType.LT_CAPTURE1:
                return PlayerIdentifier.PI_0;

            case TileLogicalType.LT_CAPTURE2:
                return PlayerIdentifier.PI_1;

            case TileLogicalType.LT_CAPTURE3:
                return PlayerIdentifier.PI_2;

            case TileLogicalType.LT_CAPTURE4:
                return PlayerIdentifier.PI_3;

            case TileLogicalType.LT_CAPTURE0:
                return PlayerIdentifier.PI_NULL;
        }

        return PlayerIdentifier.PI_NULL;
    }

    // Given a team color, map it to a base color (non HQ) 
    public static TileDisplayType MapPlayerColorToBaseColor(TeamColor color)
    {
        // Shorthand that always asks for the plain base tile, never the HQ.
        return MapPlayerColorToBaseColor(color, false);
    }

    // Given a team color and whether it is an HQ, map it to a base color. (can be HQ)
    public static TileDisplayType MapPlayerColorToBaseColor(TeamColor color, bool isHQ)
    {
        // The colour is not numbered the same way as the tile index: blue uses index 0 and red
        // uses index 1 for both HQ and base tiles.
        if (isHQ == true)
        {
            switch (color)
            {
                case TeamColor.TC_RED:
                    return TileDisplayType.TT_hq1;

                case TeamColor.TC_BLUE:
                    return TileDisplayType.TT_hq0;

                case TeamColor.TC_GREEN:
                    return TileDisplayType.TT_hq2;

                case TeamColor.TC_YELLOW:
                    return TileDisplayType.TT_hq3;
            }
        }
        else
        {
            switch (color)
            {
                case TeamColor.TC_RED:
                    return TileDisplayType.TT_base1;

                case TeamColor.TC_BLUE:
                    return TileDisplayType.TT_base0;

                case TeamColor.TC_GREEN:
                    return TileDisplayType.TT_base2;

                case TeamColor.TC_YELLOW:
                    return TileDisplayType.TT_base3;
            }
        }

        // TC_NULL and any unlisted colour, for either kind of tile, give TT_none.
        return TileDisplayType.TT_none;
    }

    // Given a player, map it to a spawn color.
    public static TileDisplayType MapPlayerColorToSpawnColor(TeamColor color)
    {
        // Uses the same colour numbering as the base tiles, with blue at 0 and red at 1.
        switch (color)
        {
            case TeamColor.TC_RED:
                return TileDisplayType.TT_spawn1;

            case TeamColor.TC_BLUE:
                return TileDisplayType.TT_spawn0;

            case TeamColor.TC_GREEN:
                return TileDisplayType.TT_spawn2;

            case TeamColor.TC_YELLOW:
                return TileDisplayType.TT_spawn3;

        }

        return TileDisplayType.TT_none;
    }

    // Given a player, map it to a capture tile color.
    public static TileDisplayType MapPlayerColorToCaptureColor(TeamColor color)
    {

        // Each colour's capture index is one higher than its base index: blue goes from 0 to 1 and
        // red from 1 to 2. This matches the one-higher numbering of the logical capture tiles.
        switch (color)
        {
            case TeamColor.TC_BLUE:
                return TileDisplayType.TT_capture1;

            case TeamColor.TC_RED:
                return TileDisplayType.TT_capture2;

            case TeamColor.TC_GREEN:
                return TileDisplayType.TT_capture3;

            case TeamColor.TC_YELLOW:
                return TileDisplayType.TT_capture4;

            case TeamColor.TC_NULL:
                return TileDisplayType.TT_capture0;
        }

        return TileDisplayType.TT_capture0;
    }

    // Given a player, map it to a base tile.
    public static TileLogicalType MapPlayerIDToBaseTile(PlayerIdentifier playerID)
    {
        // This is the inverse of MapBaseTileToPlayerID. A slot with no case gets LT_NONE.
        switch(playerID)
        {
            case PlayerIdentifier.PI_0:
                return TileLogicalType.LT_BASE0;

            case PlayerIdentifier.PI_1:
                return TileLogicalType.LT_BASE1;

            case PlayerIdentifier.PI_2:
                return TileLogicalType.LT_BASE2;

            case PlayerIdentifier.PI_3:
                return TileLogicalType.LT_BASE3;

        }

        return TileLogicalType.LT_NONE;
    }

    // Returns the cost of spawning a unit
    public static int GetCostOfUnit(PawnClass role)
    {
        // All four race special classes share one spawn cost. Thorns have a cost of their own.
        switch(role)
        {
            case PawnClass.PC_RUNNER:
                return GameConstants.kCostOfRunner;

            case PawnClass.PC_SOLDIER:
                return GameConstants.kCostOfSoldier;

            case PawnClass.PC_MEDIC:
                return GameConstants.kCostOfMedic;

            case PawnClass.PC_SNIPER:
                return GameConstants.kCostOfSniper;

            case PawnClass.PC_HEAVY:
                return GameConstants.kCostOfHeavy;

            case PawnClass.PC_SCRAMBLER:
                return GameConstants.kCostOfSpawningSpecial;

            case PawnClass.PC_BOMBSHELL:
                return GameConstants.kCostOfSpawningSpecial;

            case PawnClass.PC_MOBI:
                return GameConstants.kCostOfSpawningSpecial;

            case PawnClass.PC_BRAMBLE:
                return GameConstants.kCostOfSpawningSpecial;

            case PawnClass.PC_THORNS:
                return GameConstants.kCostOfThorns;
        }

        // Any class not listed, including PC_NIL, is charged the special-unit cost.
        return GameConstants.kCostOfSpawningSpecial;
    }

    // Given an index of the player, lets us know what team chat channel they should be subscribed too
    public static int GetTeamChatChannelFromIndex(int playerIndex)
    {
        // Even indices get kChatTeam0 and odd indices get kChatTeam1. This matches the partner
        // pairs 0 and 2, and 1 and 3.
        if (playerIndex % 2 == 0)
        {
            return GameConstants.kChatTeam0;
        }

        return GameConstants.kChatTeam1;
    }
}
