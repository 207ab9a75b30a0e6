using System;

/// <summary>
/// The player's data as the backend sends it: the session (id, name and sign-in token), gold and every card, each bound to its hero.
/// </summary>
[Serializable]
public class PlayerDataResponse
{
    public int id;
    public string name;
    public string token;
    public int gold;
    public CardsAllDataResponse[] cards;
}
