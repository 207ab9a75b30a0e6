using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each client heals only its own hero on contact. The master alone respawns the potion.
/// </summary>
public class HealthSpawner : MonoBehaviour
{
    PhotonView photonView;

    [SerializeField]
    float respawnTime;
    [SerializeField]
    int healthRegenAmount;

    GameObject potionObject;

    // To ensure fairness between two players running over potion at same time
    int lastHeroAttemptingToPickupPotion;
    float lastAttemptPickupTime;

    bool hasPotion = true;

    // Use this for initialization
    void Start()
    {
        photonView = GetComponent<PhotonView>();
        // The potion visual must be the first child.
        potionObject = transform.GetChild(0).gameObject;
        WaypointMap.Instance.AddHealthSpawner(this);
        // If the database already loaded before Start, this handler never runs and the serialized
        // values stay.
        GameDatabase.OnDatabaseLoaded += OnDatabaseLoaded;
        StartCoroutine(UpdateSpawner());
    }

    /// <summary>
    /// Respawn is checked only once per respawnTime, so the delay varies. With respawnTime 10 and a
    /// pickup 3 s into a wait, the potion returns 7 s later.
    /// </summary>
    IEnumerator UpdateSpawner()
    {
        while (true)
        {
            if (PhotonNetwork.isMasterClient && !hasPotion)
            {
                photonView.RPC("SpawnPotion", PhotonTargets.All);
            }

            yield return new WaitForSeconds(respawnTime);
        }
    }

    [PunRPC]
    void SpawnPotion()
    {
        potionObject.SetActive(true);
        hasPotion = true;
    }

    [PunRPC]
    void GrabPotion()
    {
        potionObject.SetActive(false);
        hasPotion = false;
    }

    public void AttemptPotionPickup(Hero hero)
    {
        lastHeroAttemptingToPickupPotion = hero.GetPlayerID();
        lastAttemptPickupTime = Time.time;
    }

    public bool IsPotionPickupFreeToUse(Hero hero)
    {
        // Pickup is free to the hero who attempted last, or to anyone once more than 4 s have
        // passed.
        if (lastHeroAttemptingToPickupPotion == hero.GetPlayerID() || Time.time - lastAttemptPickupTime > 4f)
        {
            // This player hasn't trying to pick up in a while or is the only one trying to pick it up, so free to use
            return true;
        }
        else
        {
            // Player has already been using pick up in the last 4 seconds and player attempting to pick up is someone else
            // so it cannot be used
            return false;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (hasPotion && other.tag == "Player" && other.GetComponent<PhotonView>().isMine)
        {
            other.GetComponent<Character>().Heal(healthRegenAmount);
            photonView.RPC("GrabPotion", PhotonTargets.All);
        }
    }

    #region Game Database Setup

    void OnDatabaseLoaded(Dictionary<string, string> data)
    {
        // POTION_HEAL_AMOUNT must be an integer string. If a key is missing or a parse throws, the
        // unsubscribe below is skipped.
        respawnTime = float.Parse(data["POTION_SPAWN_TIME"]);
        healthRegenAmount = int.Parse(data["POTION_HEAL_AMOUNT"]);
        GameDatabase.OnDatabaseLoaded -= OnDatabaseLoaded;
    }

    #endregion
}
