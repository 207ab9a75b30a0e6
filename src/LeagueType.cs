/// <summary>
/// Nine league names, numbered by position from BRONZE as 0 to ONYX as 8.
/// </summary>
public enum LeagueType
{
    BRONZE,
    SILVER,
    GOLD,
    SAPPHIRE,
    EMERALD,
    RUBY,
    DIAMOND,
    MYSTIC,
    ONYX
}
