/// <summary>
/// Plain data for one chat message: sender, content, whether the local player wrote it, and an
/// image and lobby player id.
/// </summary>
public class ChatMessage
{
    public int type;
    public int fromId;
    public string name;
    public string content;
    public bool isMine;
    public int imageId;
    public int lobbyPlayerId;

    public ChatMessage(int type, int fromId, string name, string content, bool isMine, int imageId, int lobbyPlayerId)
    {
        this.type = type;
        this.fromId = fromId;
        this.name = name;
        this.content = content;
        this.isMine = isMine;
        this.imageId = imageId;
        this.lobbyPlayerId = lobbyPlayerId;
    }
}
