/*
 * Keeps each channel's messages and counts unread ones. An index outside 0 to 2 throws.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Social chat with its channels: 0 global, 1 clan, 2 party.
/// </summary>
public class ChatManager : MonoBehaviour
{
    public static ChatManager Instance;

    public readonly List<ChatMessage>[] channels = { new List<ChatMessage>(), new List<ChatMessage>(), new List<ChatMessage>() };
    public readonly int[] unread = new int[3];

    void Awake()
    {
        Instance = this;
    }

    public void AddMessage(int channel, ChatMessage message, bool notify)
    {
        channels[channel].Add(message);
        if (notify && !message.isMine)
        {
            // Only notified messages written by someone else count as unread.
            unread[channel]++;
        }
    }
}
