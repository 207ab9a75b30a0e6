using System;
using System.Collections.Generic;

/// <summary>
/// A lobby party as stored in the realtime database.
/// </summary>
[Serializable]
public class Party
{
    public string id;
    public int ownerId;
    public int status;
    public long lastPing;
    public List<PartyPlayer> players = new List<PartyPlayer>();
}

[Serializable]
public class PartyPlayer
{
    public int id;
    public string name;
    public long lastPing;
}

/// <summary>
/// Match-making container: the parties put together for one match.
/// </summary>
[Serializable]
public class MMC
{
    public string id;
    public List<Party> blueTeam = new List<Party>();
    public List<Party> redTeam = new List<Party>();
    public string currentMatch;
}
