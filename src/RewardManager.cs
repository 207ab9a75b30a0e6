using System;

/// <summary>
/// Rewards that come without the rewards window, such as achievements.
/// </summary>
public static class RewardManager
{
    public static Action<int, int, int, int[], string[], Obtainables[]> OnUnlockChest = (exp, coins, rubies, cards, cardIds, obtainables) => { };

    public static void UnlockReward(int expGiven, int coinsGiven, int rubiesGiven, int[] cardGiven, string[] cardIdGiven, Obtainables[] obtainables)
    {
        OnUnlockChest(expGiven, coinsGiven, rubiesGiven, cardGiven, cardIdGiven, obtainables);
    }
}
