/*
 * Keeps the latest party and match-making container as static copies, replaced whole on each
 * update from the realtime database, and shows party invites. An accepted invite's party id waits
 * in invitedPartyId. Leaving the party and setting battle status go through FirebaseGW.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's party and match-making state, as the realtime database reports it.
/// </summary>
public class PartyManager : MonoBehaviour
{
    public const int END_MATCH_STATUS = 5;

    public static PartyManager Instance;
    public static Party currentParty;
    public static MMC currentMmc;

    [SerializeField] private GameObject _invitePopup;
    [SerializeField] private Text _inviteText;
    public string invitedPartyId;

    void Awake()
    {
        Instance = this;
    }

    public void AddOrUpdateParty(Dictionary<string, object> party)
    {
        // Serializing the dictionary back to JSON lets its keys fill Party's fields by name. The
        // previous party object is replaced, not merged.
        currentParty = JsonConvert.DeserializeObject<Party>(JsonConvert.SerializeObject(party));
    }

    public void AddOrUpdateMMC(Dictionary<string, object> mmc)
    {
        currentMmc = JsonConvert.DeserializeObject<MMC>(JsonConvert.SerializeObject(mmc));
    }

    public IEnumerator LeavePartyEvent()
    {
        FirebaseGW.RemovePlayer(EraDB.GameDatabase.CurrentUserID);
        // Removes the current user first, then yields once so the method can run as a coroutine.
        yield return null;
    }

    /// <summary>
    /// Asks the player to join the party named in content.
    /// </summary>
    public void OpenInvite(string fromName, string content)
    {
        invitedPartyId = content;
        _inviteText.text = fromName + " " + TranslationEngine.Instance.Trans["invited you to a party"];
        _invitePopup.SetActive(true);
    }

    public static void SetBattleStatus(int status)
    {
        FirebaseGW.SetPartyStatus(status);
    }
}
