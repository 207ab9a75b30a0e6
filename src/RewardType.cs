/// <summary>
/// Reward sources. RewardsWindow subtracts BattlePackCommon, so the four battle packs must stay
/// consecutive and in this order.
/// </summary>
public enum RewardType
{
    GoldenChest,
    DiamondChest,
    DragonboneChest,
    Achievement,
    DailyChest,
    FreeChest,
    BattlePackCommon,
    BattlePackRare,
    BattlePackEpic,
    BattlePackElite
}
