/// <summary>
/// Session state of the signed-in player.
/// </summary>
public static class EraDB
{
    public static bool lockBattleStart;
    public static bool inBattle;

    public static class GameDatabase
    {
        public static int CurrentUserID;
        public static string CurrentUserName;
        public static string CurrentToken;
    }
}
