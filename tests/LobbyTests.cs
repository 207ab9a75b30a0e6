/*
 * Drives the lobby's database gateway in a simulated scene. Each test rebuilds the lobby with
 * Lobby, which clears static state that the tests share, seeds the "time" node and steps the host
 * once so the components start. Tests then write JSON into the database, step the host so
 * listeners fire, and check static fields on the gateway, party, chat and inbox classes. Read
 * captures a node by attaching a value listener and detaching it at once, so it sees only the
 * snapshot delivered on attach.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Firebase.Database;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class LobbyTests
{
    /// <summary>
    /// Every helper reads and writes through this one default instance, so data persists between
    /// tests until Lobby overwrites the root with an empty object.
    /// </summary>
    static readonly FirebaseDatabase database = FirebaseDatabase.DefaultInstance;

    /// <summary>
    /// Unix milliseconds, the same unit written into matchMakerTime, so offsets such as 60000 mean
    /// sixty seconds.
    /// </summary>
    static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

    /// <summary>
    /// The task from SetRawJsonValueAsync is discarded, and the tests check results without
    /// awaiting it.
    /// </summary>
    static void Write(string path, string json) => database.GetReference(path).SetRawJsonValueAsync(json);

    /// <summary>The node's JSON as a listener reads it on attach.</summary>
    static string Read(string path)
    {
        // Stays null if no snapshot is delivered before the handler is removed.
        string json = null;
        EventHandler<ValueChangedEventArgs> read = (s, e) => json = e.Snapshot.GetRawJsonValue();
        database.GetReference(path).ValueChanged += read;
        database.GetReference(path).ValueChanged -= read;
        return json;
    }

    static GameObject Lobby(long serverTime)
    {
        // The resets come first, and "time" is written before the object is activated and stepped,
        // so start-up reads serverTime rather than a value left by an earlier test.
        Host.Reset();
        database.RootReference.SetRawJsonValueAsync("{}");
        FirebaseGW.ResetParty();
        FirebaseGW.ResetMMC();
        FirebaseGW.myMatch = null;
        FirebaseGW.firebaseAdjustment = 0;
        SocialInboxSection._inboxItems.Clear();
        SocialPopupNotification.pending.Clear();
        // Id 42 and name Ana are the targets of the "messages/42", "userId:42" and "username:Ana"
        // destinations in the inbox test.
        EraDB.GameDatabase.CurrentUserID = 42;
        EraDB.GameDatabase.CurrentUserName = "Ana";
        Write("time", "{\"matchMakerTime\":" + serverTime + "}");
        var lobby = Make("Lobby");
        lobby.AddComponent<UILobbyController>();
        lobby.AddComponent<UnityMainThreadDispatcher>();
        lobby.AddComponent<PartyManager>().Wire();
        lobby.AddComponent<ChatManager>();
        lobby.AddComponent<UILobbyChat>();
        lobby.AddComponent<ClanManager>();
        lobby.AddComponent<FirebaseGW>();
        lobby.SetActive(true);
        Host.Step();
        return lobby;
    }

    [Fact]
    public void StartUpReadsServerTimeAndKeepsOnlyADriftPastFiveSeconds()
    {
        // A server clock 60000 ms ahead; the range 59000 to 60000 allows for time passing before
        // the read, and the 60001 bound below allows for a millisecond tick between the two Now
        // calls.
        var lobby = Lobby(Now + 60000);
        Assert.InRange(FirebaseGW.firebaseAdjustment, 59000, 60000);
        Assert.True(FirebaseGW.firebaseOnline);
        Assert.Contains(lobby, UILobbyController.Instance.dontDestroyObjects);
        Assert.Equal("parties", FirebaseGW.parties.Key);
        Assert.InRange(FirebaseGW.GetFirebaseTime() - Now, 59000, 60001);

        // 3000 ms ahead of the local clock is inside five seconds, so the earlier adjustment of
        // about 60000 is expected to stay; 20000 ms behind is past it and replaces the adjustment
        // with about -20000.
        Write("time", "{\"matchMakerTime\":" + (Now + 3000) + "}");
        FirebaseGW.SetFirebaseTime();
        Assert.InRange(FirebaseGW.firebaseAdjustment, 59000, 60000);
        Write("time", "{\"matchMakerTime\":" + (Now - 20000) + "}");
        FirebaseGW.SetFirebaseTime();
        Assert.InRange(FirebaseGW.firebaseAdjustment, -20001, -19000);
    }

    [Fact]
    public void InboxMessagesAreRoutedByTheirDestination()
    {
        var lobby = Lobby(Now);
        int notices = SocialInboxNotice.newMessages;
        // Builds the JSON by concatenation, so a destination must not contain quotes. Push gives
        // each message its own child key, and content repeats the destination so each assertion
        // can tell which message went where.
        void Send(string destination, int handled = 0, long age = 0, int type = 0) =>
            database.GetReference("messages/42").Push().SetRawJsonValueAsync(
                "{\"handled\":" + handled + ",\"destination\":\"" + destination + "\",\"createdAt\":" + (Now - age) + ",\"type\":" + type
                + ",\"fromId\":7,\"fromName\":\"Bo\",\"content\":\"" + destination + "\",\"imageId\":3}");

        Send("userId:42", type: 1);
        // Aged 45000 ms.
        Send("username:Ana", age: 45000);
        Send("userId:42", handled: 1);
        Send("partyMmc:m1");
        Send("party:p1");
        Send("global");
        Send("clan:9");
        Host.Step();

        // Out of seven messages, the test expects three inbox entries, two new-message notices and
        // a popup only for the fresh direct message.
        Assert.Equal(3, SocialInboxSection._inboxItems.Count);
        Assert.Equal(notices + 2, SocialInboxNotice.newMessages);
        Assert.Equal("userId:42", SocialPopupNotification.pending.Dequeue().content);
        Assert.Empty(SocialPopupNotification.pending);
        Assert.Equal("Bo invited you to a party", Field<Text>(PartyManager.Instance, "_inviteText").text);
        Assert.Equal("userId:42", PartyManager.Instance.invitedPartyId);
        // Splitting on the substring and subtracting one counts its occurrences: the message sent
        // already handled plus two more that the routing marks.
        Assert.Equal(3, Read("messages/42").Split("\"handled\":1").Length - 1);
        Assert.Equal("partyMmc:m1", UILobbyChat.Instance.messages[0].content);
        var chat = lobby.GetComponent<ChatManager>();
        // The expected order is global, clan, party, which is not the order the messages were sent
        // in.
        Assert.Equal(new[] { "global", "clan:9", "party:p1" }, Array.ConvertAll(chat.channels, c => c[0].content));
        Assert.Equal(3, chat.channels[0][0].imageId);
    }

    [Fact]
    public void PartyAndMatchMakingAreSyncedThroughTheDatabase()
    {
        Lobby(Now);
        // The party owner is the current user, 42, and the party has a second player, 7.
        PartyManager.currentParty = new Party { id = "p1", ownerId = 42, players = new List<PartyPlayer> { new PartyPlayer { id = 42, name = "Ana" }, new PartyPlayer { id = 7, name = "Bo" } } };
        Host.Step();
        FirebaseGW.FullSync(PartyManager.currentParty);
        Assert.Equal("Bo", PartyManager.currentParty.players[1].name);
        FirebaseGW.PlayerSync(PartyManager.currentParty);
        Assert.NotEqual(0, PartyManager.currentParty.players[0].lastPing);
        FirebaseGW.SetOwner(7);
        Assert.Equal(7, PartyManager.currentParty.ownerId);

        // The JSON has no redTeam, and the test below expects it to come back as an empty list
        // rather than null.
        Write("mmcs/m1", "{\"id\":\"m1\",\"blueTeam\":[{\"id\":\"p1\"}],\"currentMatch\":\"x1\"}");
        PartyManager.currentMmc = new MMC { id = "m1" };
        EraDB.lockBattleStart = true;
        Host.Step();
        Assert.Equal("{\"online\":1}", Read("watchdog/w:42"));
        Assert.Equal("x1", PartyManager.currentMmc.currentMatch);
        Assert.Empty(PartyManager.currentMmc.redTeam);
        FirebaseGW.SyncWithMMC(PartyManager.currentParty);
        // After SyncWithMMC, the party's two players are expected inside the first blue-team
        // entry.
        Assert.Equal(2, PartyManager.currentMmc.blueTeam[0].players.Count);

        Host.Step();
        FirebaseGW.SetMatchEnd();
        Assert.Equal(PartyManager.END_MATCH_STATUS, PartyManager.currentParty.status);
        // The two calls are expected to leave exactly two reports under the player's match node,
        // with opcode 1 and with opcode 3 and value 2.
        FirebaseGW.SendMovementForVerification(false);
        FirebaseGW.SendMovementForVerification(true);
        var reports = Read("matches/x1/currentPlayers/42");
        Assert.Contains("\"opcode\":\"1\"", reports);
        Assert.Contains("\"opcode\":\"3\",\"value\":\"2\"", reports);
        Assert.Equal(2, reports.Split("opcode").Length - 1);
        // 10.5 s of simulated time is expected to release the battle-start lock set earlier.
        Host.Run(10.5f);
        Assert.False(EraDB.lockBattleStart);

        FirebaseGW.RemovePlayer(7);
        Assert.Single(PartyManager.currentParty.players);
        // MoveNext runs the coroutine only to its first yield; the loop below then steps the host
        // for up to 2000 ms until both the party and the match-making state are cleared.
        PartyManager.Instance.LeavePartyEvent().MoveNext();
        Assert.True(SpinWait.SpinUntil(() => { Host.Step(); return PartyManager.currentParty == null && PartyManager.currentMmc == null; }, 2000));
        Assert.Null(FirebaseGW.myParty);
    }
}
