/// <summary>
/// Holds one string constant per achievement, letting callers name achievement identifiers at
/// compile time instead of repeating literal strings.
/// </summary>
public static class GPGSIds {
    /// <summary>
    /// Being const, each value is copied into calling code when it compiles, so changing a value
    /// requires rebuilding every assembly that uses it.
    /// </summary>
    public const string achievement_mobilize = "ACHIEVEMENT_MOBILIZE_ID";
    public const string achievement_master_league = "ACHIEVEMENT_MASTER_LEAGUE_ID";
    public const string achievement_a_thorn_in_my_side = "ACHIEVEMENT_A_THORN_IN_MY_SIDE_ID";
    public const string achievement_super_titan_league = "ACHIEVEMENT_SUPER_TITAN_LEAGUE_ID";
    public const string achievement_glorious_victory = "ACHIEVEMENT_GLORIOUS_VICTORY_ID";
    public const string achievement_gifted_league = "ACHIEVEMENT_GIFTED_LEAGUE_ID";
    public const string achievement_bombs_away = "ACHIEVEMENT_BOMBS_AWAY_ID";
    public const string achievement_clever_league = "ACHIEVEMENT_CLEVER_LEAGUE_ID";
    public const string achievement_fluffy_league = "ACHIEVEMENT_FLUFFY_LEAGUE_ID";
    public const string achievement_scrambled = "ACHIEVEMENT_SCRAMBLED_ID"; 
}
