using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chat of the players match-made together, shown in the lobby.
/// </summary>
public class UILobbyChat : MonoBehaviour
{
    public static UILobbyChat Instance;

    public readonly List<ChatMessage> messages = new List<ChatMessage>();

    void Awake()
    {
        Instance = this;
    }

    public void OnMessage(ChatMessage message, bool isSystemMessage)
    {
        messages.Add(message);
    }
}
