using System.Collections.Generic;

public static class SocialInboxSection
{
    /// <summary>
    /// Inbox messages, newest first.
    /// </summary>
    public static List<Message> _inboxItems = new List<Message>();
}

public static class SocialInboxNotice
{
    public static int newMessages;

    public static void AddMessage()
    {
        newMessages++;
    }
}

public static class SocialPopupNotification
{
    /// <summary>
    /// Messages waiting to pop up, oldest first.
    /// </summary>
    public static Queue<Message> pending = new Queue<Message>();

    public static void Add(Message message)
    {
        pending.Enqueue(message);
    }
}
