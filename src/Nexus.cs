/*
 * A team's base structure that, on the master client, attacks nearby enemies, and that awards
 * score to the other team when destroyed. Update rescans the area into enemiesInRange every 3
 * seconds. The Attack coroutine starts at match start, or when this client becomes master during a
 * match. It waits attackWaitTime, plays the attack animation on all clients, waits 0.6 s, then
 * rescans and damages each enemy still in range. Death runs once on the owner, giving
 * nexusKillScore to the other team and setting the Dead animator flag everywhere.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon;

public class Nexus : Character
{
    public PunTeams.Team ownerTeam;
    [SerializeField] int nexusDamage;
    [SerializeField] GameObject nexusRootModel;
    [SerializeField] GameObject nexusDieModel;
    public bool isMaster;

    #region Game Mechanics
    float checkEnemiesRadius = 5f;
    [SerializeField] float attackWaitTime = 2f;
    [SerializeField] int nexusKillScore = 100;
    #endregion

    // For caching to optimize efficiency of nexus
    public List<Collider> enemiesInRange = new List<Collider>();
    /// <summary>
    /// Starts below zero, so the first master Update scans at once instead of waiting 3 seconds.
    /// </summary>
    float checkEnemiesInRangeTimer = -1;



    // Use this for initialization
    void Start ()
    {
        GameManager.OnMatchStart += EnableOnMatchStart;
    }

    private void OnDestroy()
    {
        GameManager.OnMatchStart -= EnableOnMatchStart;
    }

    // Update is called once per frame
    void Update ()
    {
        isMaster = PhotonNetwork.isMasterClient;
        if (PhotonNetwork.isMasterClient)
        {
            checkEnemiesInRangeTimer -= Time.deltaTime;
            if (checkEnemiesInRangeTimer < 0)
            {
                CheckEnemiesInRange();
                checkEnemiesInRangeTimer = 3f;
            }
        }
    }

    void EnableOnMatchStart()
    {
        if (PhotonNetwork.isMasterClient)
        {
            Debug.LogError("Here, Nexus Starting!");
            StartCoroutine(Attack());

        }
    }

    IEnumerator Attack()
    {
        while (true)
        {
            // The check uses the cached list, which may be up to 3 seconds old. When the list is
            // empty, the loop yields a frame and checks again.
            if (TryAttackEnemies())
            {
                yield return new WaitForSeconds(attackWaitTime);

                photonView.RPC("PlayAttackAnimation", PhotonTargets.All);

                yield return new WaitForSeconds(0.6f);

                // DamageEnemies rescans first, so enemies that left, died or turned friendly
                // during the waits are not hit.
                DamageEnemies();
            }
            yield return null;
        }
    }

    [PunRPC]
    public void PlayAttackAnimation()
    {
        characterAnimator.SetTrigger("Attack");
    }

    public void DamageEnemies()
    {
        CheckEnemiesInRange();
        for (int i = 0; i < enemiesInRange.Count; i++)
        {
            // Each hit passes nexusDamage, with 0 for both impactTime and attackerID.
            enemiesInRange[i].GetComponent<Character>().RequestHit(nexusDamage, 0, 0);
        }
    }

    public override PunTeams.Team PlayerTeam()
    {
        return ownerTeam;
    }

    public override void Death()
    {
        // Once NexusDie has set the Dead flag on this client, later calls give no further score.
        if (!characterAnimator.GetBool("Dead") && photonView.isMine)
        {
            TeamExtensions.OtherTeam(PlayerTeam()).AddTeamScore(nexusKillScore);
            photonView.RPC("NexusDie", PhotonTargets.All);
        }
    }

    [PunRPC]
    public void NexusDie()
    {
        characterAnimator.SetBool("Dead", true);
    }

    public void PlayDieAnimation()
    {
        nexusRootModel.SetActive(false);
        nexusDieModel.SetActive(true);
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext((byte)ownerTeam);
        }
        else
        {
            ownerTeam = (PunTeams.Team)stream.ReceiveNext();
        }
    }

    void CheckEnemiesInRange()
    {
        // Searches the Player and Minion layers. Every collider found is expected to have a
        // Character component.
        enemiesInRange = new List<Collider>(Physics.OverlapSphere(transform.position, checkEnemiesRadius, LayerMask.GetMask("Player") | LayerMask.GetMask("Minion")));
        // Iterating backwards keeps the indices valid as RemoveAt shifts later items. Friendly and
        // dead characters are dropped.
        for (int i = enemiesInRange.Count - 1; i >= 0; i--)
        {
            if (enemiesInRange[i].GetComponent<Character>().PlayerTeam().IsFriendly(PlayerTeam()) ||
                enemiesInRange[i].GetComponent<Character>().CurrentHealth <=0)
            {
                enemiesInRange.RemoveAt(i);
            }
        }
    }

    bool TryAttackEnemies()
    {
        if (enemiesInRange.Count > 0)
        {
            return true;
        }
        return false;
    }

    #region Game Data Setup
    /// <summary>
    /// Unlike CapturePoint, a missing key is logged as an error. Values read before it stay
    /// applied, and CurrentHealth is reset only when all five keys parse.
    /// </summary>
    protected override void UpdateGameData()
    {
        try
        {
            nexusDamage = int.Parse(GameDatabase.GetGameData("NEXUS_ATTACK_DAMAGE"));
            attackWaitTime = float.Parse(GameDatabase.GetGameData("NEXUS_ATTACK_WAIT_TIME"));
            checkEnemiesRadius = float.Parse(GameDatabase.GetGameData("NEXUS_CHECK_ENEMIES_RADIUS"));
            nexusKillScore = int.Parse(GameDatabase.GetGameData("NEXUS_KILL_SCORE"));
            MaxHealth = int.Parse(GameDatabase.GetGameData("NEXUS_HEALTH"));
            CurrentHealth = MaxHealth;
        }
        catch (System.Collections.Generic.KeyNotFoundException e)
        {
            Debug.LogError("Key not found in game database - " + e);
        }
        catch (System.Exception e)
        {
            Debug.LogError("Unknown exception in parsing game database - " + e);
        }
    }
    #endregion


    void OnMasterClientSwitched()
    {
        if(PhotonNetwork.isMasterClient)
        {
            // Ownership moves to the new master because Death acts only when photonView.isMine.
            // Before the match, the attack loop is left to EnableOnMatchStart.
            photonView.RequestOwnership();
            if (GameManager.Instance.isMatchRunning)
                StartCoroutine(Attack());
        }
    }
}
