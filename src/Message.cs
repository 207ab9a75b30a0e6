using System;

/// <summary>
/// A message in the realtime database. destination tells where it goes: a user, a party, the party's
/// match, a clan or the global channel. Type 1 is a party invite.
/// </summary>
[Serializable]
public class Message
{
    public int handled;
    public string destination;
    public long createdAt;
    public int type;
    public long fromId;
    public string fromName;
    public string content;
    public int imageId;

    public string toString()
    {
        return "[" + destination + "] " + fromName + " (" + fromId + "): " + content;
    }
}
