/*
 * Keeps the Firebase Realtime Database links for the lobby: the current user's inbox, chat
 * channels, party, matchmaking (MMC) node and match, plus a clock offset from the server. Start
 * checks the Firebase dependencies and then calls InitializeFirebase, which sets the top-level
 * references and reads the server time once. After that, Update polls PartyManager and ClanManager
 * every frame and attaches a listener wherever local state exists but the matching reference is
 * still null. Database callbacks do not touch game objects directly; they queue coroutines on
 * UnityMainThreadDispatcher. The Reset and Stop methods unsubscribe handlers and null the
 * references, which lets Update attach again later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Newtonsoft.Json;
using UnityEngine;

public class FirebaseGW : MonoBehaviour
{
	/// <summary>
	/// Static references shared by every static method. The unprefixed ones are set in
	/// InitializeFirebase. The my* ones point at the current user's own nodes and stay null while
	/// none is active.
	/// </summary>
	public static DatabaseReference parties = null;
	public static DatabaseReference messages = null;
	public static DatabaseReference myParty = null;
	public static DatabaseReference myTime = null;
	public static DatabaseReference myMessages = null;
	public static DatabaseReference myGlobalChannel = null;
	public static DatabaseReference myPartyChannel = null;
	public static DatabaseReference myClanChannel = null;
	public static DatabaseReference myMMC = null;
	public static DatabaseReference myMatch = null;
	public static DatabaseReference watchdog = null;
	private FirebaseDatabase database;
	public static DatabaseReference mmcs;
	public static DatabaseReference channels;
	public static DatabaseReference matches;
	public static DatabaseReference time;
	/// <summary>
	/// Set to false when a new party listener starts (ListenToParty); mmcSyncComplete is set to
	/// false in the same way by SetMMC.
	/// </summary>
	public static bool syncComplete = false;
	public static bool mmcSyncComplete = false;
	private bool _isInit;
	private static float creationTime;
	/// <summary>
	/// Starts as an empty lambda, so RouteMessage can invoke it with no null check even when
	/// nothing has subscribed.
	/// </summary>
	public static Action OnMessageAdded = () => { };
	private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;
	/// <summary>
	/// Milliseconds added to the local UTC clock by GetFirebaseTime. It stays 0 until a time read
	/// finds a drift larger than 5 seconds.
	/// </summary>
	public static long firebaseAdjustment = 0;

	/// <summary>
	/// Set to true after the first successful read of the time node.
	/// </summary>
	public static bool firebaseOnline = false;
	private DatabaseReference reference;
	private static FirebaseGW instance;
	public static long firebaseTimeRequestSent;

	// short form for accessing the singleton from other classes.
	public static FirebaseGW Instance
	{
		// Lazy lookup for callers that arrive before Awake has assigned the field. The found
		// object is also registered with the lobby's keep-alive list and marked DontDestroyOnLoad.
		get
		{
			if (instance == null)
			{
				Debug.LogError("Created Firebase Object from instance");
				instance = FindObjectOfType<FirebaseGW>();
				UILobbyController.Instance.dontDestroyObjects.Add(instance.gameObject);
				DontDestroyOnLoad(instance);
			}

			return instance;
		}
	}

	/// <summary>
	/// Only the first object to wake up takes the singleton slot. It is kept across scene loads,
	/// and it is added to the lobby's list only if that controller already exists.
	/// </summary>
	private void Awake()
	{
		if (instance == null)
		{
			instance = FindObjectOfType<FirebaseGW>();
			DontDestroyOnLoad(this);
			if (UILobbyController.Instance)
			{
				UILobbyController.Instance.dontDestroyObjects.Add(this.gameObject);
			}
		}
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
			Destroy(this);
		}
	}

	/// <summary>
	/// When the app resumes, the clock offset is read again, because the local clock may have moved
	/// while the app was paused.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		if (!paused)
		{
			SetFirebaseTime();
		}
	}

	public void Reconnect()
	{
	}

	void Start()
	{
		// If dependencies are missing, FixDependenciesAsync runs first, and InitializeFirebase is
		// called only if the check passes afterwards. Otherwise only an error is logged and every
		// reference stays null.
		dependencyStatus = FirebaseApp.CheckDependencies();
		if (dependencyStatus != DependencyStatus.Available)
		{
			FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
			{
				dependencyStatus = FirebaseApp.CheckDependencies();
				if (dependencyStatus == DependencyStatus.Available)
				{
					InitializeFirebase();
				}
				else
				{
					Debug.LogError(
						"Could not resolve all Firebase dependencies: " + dependencyStatus);
				}
			});
		}
		else
		{
			InitializeFirebase();
		}
	}

	private void InitializeFirebase()
	{
		Debug.Log("Firebase awake called");
		reference = FirebaseDatabase.DefaultInstance.RootReference;

		// The database, JNI and analytics setup each have their own try block, so a failure in one
		// does not skip the others.
		try
		{
			FirebaseDatabase.DefaultInstance.GetReference("Messages").ChildAdded += (object sender, ChildChangedEventArgs e) =>
			{
				Debug.Log("onChildAdded: " + e.Snapshot);
			};
			parties = FirebaseDatabase.DefaultInstance.GetReference("parties");
			messages = FirebaseDatabase.DefaultInstance.GetReference("messages");
			mmcs = FirebaseDatabase.DefaultInstance.GetReference("mmcs");
			channels = FirebaseDatabase.DefaultInstance.GetReference("channels");
			time = FirebaseDatabase.DefaultInstance.GetReference("time");
			matches = FirebaseDatabase.DefaultInstance.GetReference("matches");
			watchdog = FirebaseDatabase.DefaultInstance.GetReference("watchdog");

			// Runs after time has been assigned, because SetFirebaseTime does nothing while time
			// is null.
			SetFirebaseTime();
		}
		catch (Exception e)
		{
			Debug.Log("Firebase - " + e);
		}

		try
		{
			AndroidJNIHelper.debug = false;
		}
		catch (Exception e)
		{
			Debug.Log("AndroidJNIHelper - " + e);
		}

		try
		{
			Firebase.Analytics.FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
		}
		catch (Exception e)
		{
			Debug.LogError(e);
		}
	}

	public static void AuthFirebase()
	{
		FirebaseAuth auth = FirebaseAuth.DefaultInstance;
		Debug.Log("Signing in to Firebase with custom token");
		try
		{
			// The continuation runs whether sign-in succeeds or fails, so the inbox listener is
			// attached in both cases.
			auth.SignInWithCustomTokenAsync(EraDB.GameDatabase.CurrentToken).ContinueWith(task =>
			{
				ListenToMessages();
			});
		}
		catch (Exception e)
		{
			Debug.LogError(e);
		}
	}

	public static void SetGlobalChannel()
	{
		myGlobalChannel = channels.Child("global");
	}

	public static void ListenToGlobalMessages()
	{
		myGlobalChannel.ChildAdded += MessageChildAdded;
	}

	/// <summary>
	/// Clears the reference as well as the handler, so the global channel must be set again before
	/// anyone listens to it.
	/// </summary>
	public static void StopGlobalChannel()
	{
		if (myGlobalChannel != null)
		{
			myGlobalChannel.ChildAdded -= MessageChildAdded;
			myGlobalChannel = null;
		}
	}

	public static void SetPartyChannel(string partyId)
	{
		if (partyId == null)
		{
			return;
		}

		myPartyChannel = channels.Child(partyId);
	}

	public static void ListenToPartyMessages()
	{
		if (myPartyChannel != null)
		{
			myPartyChannel.ChildAdded += MessageChildAdded;
		}
		else
		{
			Debug.Log("myPartyChannel was null");
		}
	}

	/// <summary>
	/// Only the handler is removed and the reference is kept. SetPartyChannel replaces the
	/// reference when the party changes.
	/// </summary>
	public static void StopPartyMessages()
	{
		if (myPartyChannel != null)
		{
			myPartyChannel.ChildAdded -= MessageChildAdded;
		}
	}

	public static void SetClanChannel(int clanId)
	{
		// Unsubscribes from the old clan channel before switching, so messages from the previous
		// clan stop arriving. The numeric id becomes the child key, so clan 42 maps to
		// channels/42.
		if (myClanChannel != null)
		{
			StopClanChannel();
			myClanChannel = null;
		}

		myClanChannel = channels.Child(clanId + "");
	}

	public static void ListenToClanMessages()
	{
		// Sets the clan channel on demand when the player belongs to a clan (id above 0) and no
		// channel has been chosen yet.
		if (myClanChannel == null && ClanManager.Instance != null && ClanManager.Instance.playerClanId > 0)
		{
			SetClanChannel(ClanManager.Instance.playerClanId);
		}

		if (myClanChannel != null)
		{
			myClanChannel.ChildAdded += MessageChildAdded;
		}
	}

	public static void StopClanChannel()
	{
		if (myClanChannel != null)
		{
			myClanChannel.ChildAdded -= MessageChildAdded;
		}

		myClanChannel = null;
	}

	public static void StopPartyEvents()
	{
		if (myParty != null)
		{
			myParty.ValueChanged -= PartyValueChange;
			Debug.Log("stopped listening to my party");
		}

		StopPartyMessages();
	}

	public static void StopMMCEvents()
	{
		if (myMMC != null)
		{
			myMMC.ValueChanged -= MMCValueChange;
		}
	}

	public static void SetMMC(string mmcId)
	{
		if (mmcId == null)
		{
			return;
		}

		// Unsubscribes from any previous MMC first, so only one MMC listener is active at a time.
		StopMMCEvents();
		// Marks this user as online under watchdog/w:<userId>. The OnDisconnect rule makes the
		// server remove the online child when this client's connection drops.
		watchdog.Child("w:" + EraDB.GameDatabase.CurrentUserID).SetRawJsonValueAsync("{\"online\":1}");
		watchdog.Child("w:" + EraDB.GameDatabase.CurrentUserID).Child("online").OnDisconnect().RemoveValue();
		SetFirebaseTime();
		mmcSyncComplete = false;
		UnityEngine.Debug.Log("Now listening to MMC id: " + mmcId);
		myMMC = mmcs.Child(mmcId);

		UnityEngine.Analytics.Analytics.CustomEvent("MMCJoined");

		ListenToMMC();
	}

	public static void SetMatch(string matchId)
	{
		if (matchId == null)
		{
			return;
		}

		// The myMatch check comes first, so currentMatchId, which is null before the first match,
		// is never compared while no match is set. Setting the same id again does nothing.
		if (myMatch == null || !currentMatchId.Equals(matchId))
		{
			// Queued through the dispatcher so the coroutine starts on the main thread. It clears
			// EraDB.lockBattleStart about 10 seconds later.
			UnityMainThreadDispatcher.Instance().Enqueue(Instance.UnlockMatch());
			currentMatchId = matchId;
			Debug.Log("Match set: " + matchId);
			myMatch = matches.Child(matchId);
		}
	}

	public static void SetParty(string partyId)
	{
		// Detaches the old party and its channel before switching, so updates from the previous
		// party stop arriving.
		StopPartyEvents();

		Debug.Log("now listening to party: " + partyId);

		if (partyId != null)
		{
			SetFirebaseTime();
			myParty = parties.Child(partyId);
		}

		SetPartyChannel(partyId);
		ListenToPartyMessages();
	}


	public static void ListenToMMC()
	{
		if (myMMC != null)
		{
			myMMC.ValueChanged += MMCValueChange;
		}
		else
		{
			Debug.Log("myMMC was null");
		}
	}

	public static void ResetParty()
	{
		Debug.Log("reset party was called");
		// myParty and PartyManager.currentParty are both nulled, so Update does not attach the
		// party again. The MMC listener is removed, but myMMC is kept.
		StopPartyEvents();
		myParty = null;

		PartyManager.currentParty = null;
		if (myMMC != null)
		{
			StopMMCEvents();
		}
	}

	public static void ResetMMC()
	{
		StopMMCEvents();
		myMMC = null;
		// Clearing PartyManager.currentMmc as well stops Update from calling SetMMC again on the
		// next frame.
		PartyManager.currentMmc = null;
	}

	public static void SetPartyStatus(int status)
	{
		// Writes only the status field, and only when a party exists both locally and remotely.
		if (PartyManager.currentParty != null && myParty != null)
		{
			myParty.Child("status").SetValueAsync(status);
		}
	}

	public static void ListenToParty()
	{
		Debug.Log("now listening to party");
		if (myParty != null)
		{
			// Set to false before subscribing, because the new listener's first delivery has not
			// been processed yet.
			syncComplete = false;
			myParty.ValueChanged += PartyValueChange;
		}
		else
		{
			Debug.Log("myParty was null");
		}
	}

	public static void SetFirebaseTime()
	{
		if (time != null)
		{
			// A one-shot read: TimeChildAdded removes itself as soon as the time value arrives.
			time.ValueChanged += TimeChildAdded;
		}
	}

	private static void TimeChildAdded(object sender, ValueChangedEventArgs e)
	{
		// Unsubscribes first, so later changes to the time node do not change the offset again.
		time.ValueChanged -= TimeChildAdded;
		try
		{
			Debug.Log(e.Snapshot.Value);
			long myTime = (long)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds;
			// The snapshot value is serialized back to JSON and then deserialized, which turns the
			// raw dictionary into an FbTime.
			FbTime fbTime = JsonConvert.DeserializeObject<FbTime>(JsonConvert.SerializeObject(e.Snapshot.Value));
			long firebaseTime = fbTime.matchMakerTime;
			firebaseOnline = true;
			// Small drifts are ignored. For example, server time 1,000,010,000 against local time
			// 1,000,000,000 gives diff 10,000, which is above 5,000, so firebaseAdjustment becomes
			// 10,000. A diff of 3,000 leaves the earlier value in place.
			if (firebaseTime - myTime is var diff && (diff > 5000 || diff < -5000))
			{
				firebaseAdjustment = diff;
				Debug.Log("Set FBtime between firebase and I:" + diff);
			}
		}
		catch (Exception error)
		{
			Debug.LogError(error);
		}
	}

	public static void SetMatchEnd()
	{
		if (myMatch != null)
		{
			PartyManager.SetBattleStatus(PartyManager.END_MATCH_STATUS);
			// Pushes the entry under a new push key below this user's currentPlayers node, so
			// repeated calls add entries instead of overwriting one.
			myMatch.Child("currentPlayers").Child(EraDB.GameDatabase.CurrentUserID + "").Push().SetRawJsonValueAsync("{\"opcode\": \"1\", \"value\": \"1\"}");
		}
	}

	private static long lastVerification = 0;

	/// <summary>
	/// Throttled to one call per 10,000 ms of adjusted time. For example, if the last call was at
	/// 50,000 and the time is now 55,000, the difference is 5,000 and the call returns at once. The
	/// timestamp is updated even when no match is set.
	/// </summary>
	public static void SendMovementForVerification(bool hasWalked)
	{
		if (GetFirebaseTime() - lastVerification < 10000)
		{
			return;
		}

		lastVerification = GetFirebaseTime();
		if (myMatch != null)
		{
			// true is sent as value 1 and false as value 2.
			int walked = hasWalked ? 1 : 2;
			myMatch.Child("currentPlayers").Child(EraDB.GameDatabase.CurrentUserID + "").Push().SetRawJsonValueAsync("{\"opcode\": \"3\", \"value\": \"" + walked + "\"}");
		}
	}

	/// <summary>
	/// Local Unix time in milliseconds plus the server offset measured in TimeChildAdded.
	/// </summary>
	public static long GetFirebaseTime()
	{
		long relativeToLocal = (long)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds;
		return relativeToLocal + firebaseAdjustment;

	}

	//REMOVE PLAYER FROM PARTY, AND IF THEY ARE REMOVING THEMSELVES, RESET PARTIES
	public static void RemovePlayer(int uid)
	{
		if (myParty == null)
		{
			return;
		}

		// The whole party node is overwritten with the local copy minus that player. The local
		// reset waits until the write completes, then runs on the main thread.
		PartyManager.currentParty.players.RemoveAll((PartyPlayer plr) => { return plr.id == uid; });
		string request = JsonConvert.SerializeObject(PartyManager.currentParty);
		Debug.Log("REMOVE PLR REQUEST: " + request);
		myParty.SetRawJsonValueAsync(request).ContinueWith(action =>
		{
			if (uid == EraDB.GameDatabase.CurrentUserID)
			{
				UnityMainThreadDispatcher.Instance().Enqueue(ExtensionMethods.DoAfterSeconds(0f, () =>
				{
					ResetParty();
					if (myMMC != null)
					{
						ResetMMC();
					}
				}));
			}
		});
	}

	/// <summary>
	/// Precondition: PartyManager.currentMmc and myMMC must be set. lastPing is stamped before
	/// serializing, so the written JSON includes it.
	/// </summary>
	public static void SyncWithMMC(Party party)
	{
		if (party == null)
		{
			return;
		}

		party.lastPing = GetFirebaseTime();
		string requestBody = JsonConvert.SerializeObject(party);
		List<Party> blueTeam = new List<Party>();
		if (PartyManager.currentMmc.blueTeam != null)
		{
			blueTeam.AddRange(PartyManager.currentMmc.blueTeam);
		}

		List<Party> redTeam = new List<Party>();
		if (PartyManager.currentMmc.redTeam != null)
		{
			redTeam.AddRange(PartyManager.currentMmc.redTeam);
		}

		if (party != null)
		{
			// The party's list position is used as the child key. Blue is searched before red, and
			// at most one slot is written.
			foreach (Party p in blueTeam)
			{
				if (p.id == party.id)
				{
					myMMC.Child("blueTeam").Child(blueTeam.IndexOf(p) + "").SetRawJsonValueAsync(requestBody);
					return;
				}
			}

			foreach (Party p in redTeam)
			{
				if (p.id == party.id)
				{
					myMMC.Child("redTeam").Child(redTeam.IndexOf(p) + "").SetRawJsonValueAsync(requestBody);
					return;
				}
			}

			Debug.Log("Our party was not found inside the current MMC object.");
		}
	}

	public static void FullSync(Party party)
	{
		if (party == null)
		{
			return;
		}

		// Null entries are dropped, then the whole party node is overwritten. myParty must already
		// be set.
		party.players.RemoveAll((PartyPlayer plr) => { return plr == null; });
		if (party != null)
		{
			string requestBody = JsonConvert.SerializeObject(party);
			myParty.SetRawJsonValueAsync(requestBody);
		}
	}

	public static void PlayerSync(Party party)
	{
		if (string.IsNullOrEmpty(EraDB.GameDatabase.CurrentUserName))
		{
			return;
		}

		try
		{
			if (party == null)
			{
				return;
			}

			if (party.players == null)
			{
				Debug.Log("Leaving because party players is null");
				ResetParty();
				return;
			}

			// Indexes are taken after null players have been removed, so they count only the
			// non-null entries of the local list.
			party.players.RemoveAll((PartyPlayer plr) => { return plr == null; });
			if (party != null)
			{
				foreach (PartyPlayer p in party.players)
				{
					if (p == null)
					{
						Debug.Log("null player in list");
						continue;
					}

					// Only the current user's own entry is written, at players/<index>. This way a
					// client updates just its own ping and leaves the other members untouched.
					if (p.id == EraDB.GameDatabase.CurrentUserID)
					{
						p.lastPing = GetFirebaseTime();
						string requestBody = JsonConvert.SerializeObject(p);
						Debug.Log("Request: " + requestBody);
						Debug.Log("Index of current player in party: " + party.players.IndexOf(p));
						if (party.players.IndexOf(p) != -1 && myParty != null)
						{
							myParty.Child("players")
								.Child(party.players.IndexOf(p) + "")
								.SetRawJsonValueAsync(requestBody);
						}
						else
						{
							Debug.Log("I wasn't found in this party and couldnt sync myself for some reason ########");
						}

						return;
					}
				}

				Debug.Log("Our user ID was not found in the party, can't send update. Leaving party to be sure.");
			}
		}
		catch (Exception e)
		{
			Debug.LogError(e);
			Debug.Log("Leaving because of an exception in the sync");
		}
	}

	public static void RemoveParty()
	{
		if (myParty != null)
		{
			// The status change is written first, and the local party state is reset only after
			// the write completes.
			myParty.Child("status").SetValueAsync(10).ContinueWith(action => { ResetParty(); });
		}
	}

	public static void SetOwner(int owner)
	{
		if (myParty != null)
		{
			myParty.Child("ownerId").SetValueAsync(owner);
		}
	}

	/// <summary>
	/// The shape of the time node as read by TimeChildAdded. Only matchMakerTime is used.
	/// </summary>
	[Beebyte.Obfuscator.Skip]
	private class FbTime
	{
		public long matchMakerTime;
	}

	public static void ListenToMessages()
	{
		UnityEngine.Debug.Log("Now listening to messages");
		if (messages != null)
		{
			// Listens to messages/<userId>. Each added child, including children that already
			// exist, triggers MessageChildAdded.
			myMessages = messages.Child(EraDB.GameDatabase.CurrentUserID + "");
			myMessages.ChildAdded += MessageChildAdded;
		}
	}

	// Child has been added, and data is read
	private static void MessageChildAdded(object sender, ChildChangedEventArgs e)
	{
		try
		{
			// This callback does not touch the UI. It converts the snapshot into a Message through
			// a JSON round trip and queues RouteMessage on the main thread with the child key,
			// which is needed later to mark the message as handled.
			Message m = JsonConvert.DeserializeObject<Message>(JsonConvert.SerializeObject(e.Snapshot.Value));
			UnityMainThreadDispatcher.Instance().Enqueue(Instance.RouteMessage(m, e.Snapshot.Key));
		}
		catch (Exception error)
		{
			Debug.Log("Error!!");
			Debug.LogError(error);
		}
	}

	private static string currentMatchId;

	IEnumerator UnlockMatch()
	{
		StartCoroutine(ExtensionMethods.DoAfterSeconds(10, () => { EraDB.lockBattleStart = false; }));
		yield return null;
	}

	public IEnumerator ClearMessages()
	{
		SocialInboxSection._inboxItems.Clear();
		yield return null;
	}

	public IEnumerator RouteMessage(Message m, string key)
	{
		UnityEngine.Debug.Log("Received a message: " + m.toString());
		// Direct messages count as new only while handled is 0. They are marked handled remotely
		// and then put at the front of the inbox. Already handled direct messages fall through to
		// the checks below.
		if (m.handled == 0 &&
			(m.destination.Contains("userId") ||
			m.destination.Contains("username")))
		{
			SocialInboxNotice.AddMessage();

			myMessages.Child(key).Child("handled").SetValueAsync(1);
			SocialInboxSection._inboxItems.Insert(0, m);
			OnMessageAdded();
			long myTime = GetFirebaseTime();
			// A popup appears only for messages younger than 30 seconds. For example, at adjusted
			// time 100,000, a message created at 75,000 is newer than 70,000 and so opens the
			// notifier.
			if (m.createdAt > myTime - 30000)
			{
				UnityEngine.Debug.Log("Recent unhandled msg, open real time notifier");
				NotifyOfMessage(m);
			}
			else
			{
				UnityEngine.Debug.Log("Message was sent more than 30 seconds ago: " + m.createdAt + " my ts: " + myTime);
			}

		}
		else if (m.destination.Contains("partyMmc"))
		{
			//Route msg to the main chat window
			if (UILobbyChat.Instance == null)
			{
				UnityEngine.Debug.Log("Lobby chat manager was null");
				yield return null;
			}
			else
			{
				UILobbyChat.Instance.OnMessage(new ChatMessage(Convert.ToInt32(m.type), Convert.ToInt32(m.fromId), m.fromName, m.content, Convert.ToInt32(m.fromId) == EraDB.GameDatabase.CurrentUserID, Convert.ToInt32(m.imageId), Convert.ToInt32(m.fromId)), false);
			}
		}
		else if (m.destination.Contains("party"))
		{
			//Route msg to the main chat window
			if (ChatManager.Instance == null)
			{
				UnityEngine.Debug.Log("Social chat manager was null");
				yield return null;
			}
			else
			{
				// The tab index passed to ChatManager is 2 for party, 0 for global and 1 for clan.
				ChatManager.Instance.AddMessage(2, new ChatMessage(Convert.ToInt32(m.type), Convert.ToInt32(m.fromId), m.fromName, m.content, Convert.ToInt32(m.fromId) == EraDB.GameDatabase.CurrentUserID, Convert.ToInt32(m.imageId), 0), true);
			}
		}
		else if (m.destination.Contains("global"))
		{
			//Route msg to the main chat window
			if (ChatManager.Instance == null)
			{
				UnityEngine.Debug.Log("Social chat manager was null");
				yield return null;
			}
			else
			{
				ChatManager.Instance.AddMessage(0, new ChatMessage(Convert.ToInt32(m.type), Convert.ToInt32(m.fromId), m.fromName, m.content, Convert.ToInt32(m.fromId) == EraDB.GameDatabase.CurrentUserID, Convert.ToInt32(m.imageId), 0), true);
			}
		}
		else if (m.destination.Contains("clan"))
		{
			//Route msg to the main chat window
			if (ChatManager.Instance == null)
			{
				UnityEngine.Debug.Log("Social chat manager was null");
				yield return null;
			}
			else
			{
				ChatManager.Instance.AddMessage(1, new ChatMessage(Convert.ToInt32(m.type), Convert.ToInt32(m.fromId), m.fromName, m.content, Convert.ToInt32(m.fromId) == EraDB.GameDatabase.CurrentUserID, Convert.ToInt32(m.imageId), 0), true);
			}
		}
		else
		{
			SocialInboxSection._inboxItems.Insert(0, m);
			OnMessageAdded();
		}
		yield return null;
	}

	private void NotifyOfMessage(Message m)
	{
		// No popups appear during a battle. Type 1 messages also open the party invite.
		if (EraDB.inBattle)
		{
			return;
		}

		if (m.type == 1)
		{
			//Party message
			Debug.Log("Party Message:" + m.fromName + " content:" + m.content);
			PartyManager.Instance.OpenInvite(m.fromName, m.content);
		}

		SocialPopupNotification.Add(m);

	}

	private static void PartyValueChange(object sender, ValueChangedEventArgs e)
	{
		try
		{
			if (e.Snapshot == null || e.Snapshot.Value == null)
			{
				return;
			}

			// A snapshot that is not a dictionary reaches PartyManager as null.
			PartyManager.Instance.AddOrUpdateParty(e.Snapshot.Value as Dictionary<string, object>);
		}
		catch (Exception error)
		{
			Debug.LogError(error);
			Debug.LogError(error);
			Debug.Log("Leaving because ez errror");
			// Any failure while applying an update is handled by leaving the party, through the
			// main-thread dispatcher.
			UnityMainThreadDispatcher.Instance().Enqueue(PartyManager.Instance.LeavePartyEvent());
		}
	}

	private static void MMCValueChange(object sender, ValueChangedEventArgs e)
	{
		try
		{
			if (e.Snapshot == null || e.Snapshot.Value == null)
			{
				Debug.Log("Left MMC because value was null");
				return;
			}

			Dictionary<string, object> raw = e.Snapshot.Value as Dictionary<string, object>;
			// Adds empty team lists when a team key is missing, so PartyManager always receives
			// both keys. A value that is not a dictionary throws here, and the error is caught and
			// logged.
			if (!raw.ContainsKey("blueTeam"))
			{
				raw.Add("blueTeam", new List<Party>());
			}

			if (!raw.ContainsKey("redTeam"))
			{
				raw.Add("redTeam", new List<Party>());
			}

			PartyManager.Instance.AddOrUpdateMMC(raw);
		}
		catch (Exception error)
		{
			Debug.LogError(error);
		}
	}

	void Update()
	{
		// Retries every frame until InitializeFirebase has set messages.
		if (myMessages == null)
		{
			ListenToMessages();
		}

		if (ClanManager.Instance && ClanManager.Instance.playerClanId > 0 && myClanChannel == null)
		{
			SetClanChannel(ClanManager.Instance.playerClanId);
			ListenToClanMessages();
		}

		// Each block runs only while local state exists and the matching reference is null, so it
		// fires once per change. The reset methods reopen it by nulling the reference.
		if (PartyManager.currentParty != null && myParty == null)
		{
			Debug.Log("######CALLED UCRRENT PARTY ####" + PartyManager.currentParty.id);
			SetParty(PartyManager.currentParty.id);
			ListenToParty();
		}

		if (PartyManager.currentMmc != null && myMMC == null)
		{
			SetMMC(PartyManager.currentMmc.id);
		}

		if (PartyManager.currentMmc != null && PartyManager.currentMmc.currentMatch != null && myMatch == null)
		{
			SetMatch(PartyManager.currentMmc.currentMatch);
		}
	}

	/// <summary>
	/// Replaces only the first match. For example, ("a-b-b", "b", "c") finds position 2 and returns
	/// "a-" + "c" + "-b", which is "a-c-b". Text with no match comes back unchanged.
	/// </summary>
	public static string ReplaceFirst(string text, string search, string replace)
	{
		int pos = text.IndexOf(search);
		if (pos < 0)
		{
			return text;
		}

		return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
	}
}
