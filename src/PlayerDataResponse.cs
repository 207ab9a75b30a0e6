using System;

/// <summary>
/// The player's data as the backend sends it: gold and every card, each bound to its hero.
/// </summary>
[Serializable]
public class PlayerDataResponse
{
    public int gold;
    public CardsAllDataResponse[] cards;
}
