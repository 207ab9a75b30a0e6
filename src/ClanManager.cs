using System;
using UnityEngine;

public class ClanManager : MonoBehaviour
{
    public static ClanManager Instance;

    /// <summary>
    /// The player's clan; null when the player is in none.
    /// </summary>
    public Clan playerClan;
    public int playerClanId;

    void Awake()
    {
        Instance = this;
    }
}

[Serializable]
public class Clan
{
    public ClanDescription description;
}

[Serializable]
public class ClanDescription
{
    public string name;
    public int owner;
}
