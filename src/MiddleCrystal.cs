/*
 * A neutral crystal that charges for maxTime seconds, can be damaged only once charged, and
 * recharges after it dies. On the master client, Update advances the timer and LoadingCoroutine
 * broadcasts the charge fraction once a second. When the timer passes maxTime, LoadingFinished is
 * sent to all clients; it switches the material, health bar and collider and sets state to Ready.
 * On death the owner credits the attacker, then StartCrystal sends Reset and restarts charging.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MiddleCrystal : Character
{
    [SerializeField] CrystalLoading loading;
    [SerializeField] GameObject cameraFacingObject;
    [SerializeField] MeshRenderer middleObject;
    public Material offMaterial;
    public Material onMaterial;
    /// <summary>
    /// Loading, Ready or Standby. Only Loading advances the timer, and only Ready accepts hits.
    /// </summary>
    CrystalState state = CrystalState.Loading;
    float timer = 0f;
    float maxTime = 20f;

    // Use this for initialization
    void Start ()
    {
        SetupUIPanel(TranslationEngine.Instance.Trans["Crystal"]);
        StartCoroutine(LoadingCoroutine());
    }

    public void StartCrystal()
    {
        if (cameraFacingObject)
        {
            cameraFacingObject.SetActive(false);
        }
        if(photonView)
        {
            photonView.RPC("Reset", PhotonTargets.All);
        }
        state = CrystalState.Loading;
        timer = 0f;
    }

    public void StopCrystal()
    {
        state = CrystalState.Standby;
        timer = 0f;
    }

    public override PunTeams.Team PlayerTeam()
    {
        return PunTeams.Team.none;
    }

    public override void ApplyStatusEffect(string effectName, int casterId, params object[] effectData)
    {
        // Cannot target middle crystal with effects
    }

    // Update is called once per frame
    void Update ()
    {
        if (PhotonNetwork.isMasterClient)
        {
            if (state == CrystalState.Loading)
            {
                timer += Time.deltaTime;

                // The RPC goes out on every master frame past maxTime until state becomes Ready on
                // this client.
                if (timer > maxTime && state != CrystalState.Ready)
                {
                    photonView.RPC("LoadingFinished", PhotonTargets.All);
                }
            }
        }
	}

    IEnumerator LoadingCoroutine()
    {
        while (true)
        {
            if (PhotonNetwork.isMasterClient)
            {
                if (state == CrystalState.Loading)
                {
                    // Example: after 5 of 20 seconds the fraction is 0.25, which SetLoadingAmount
                    // shows as a quarter of MaxHealth on the bar.
                    photonView.RPC("SetLoadingAmount", PhotonTargets.All, timer / maxTime);
                }
            }
            yield return new WaitForSeconds(1f);
        }
    }

    public override void RequestHit(int damage, double impactTime, int attackerID)
    {
        // While the crystal is charging, hits are dropped before they reach Character.
        if (state == CrystalState.Ready)
        {
            base.RequestHit(damage, impactTime, attackerID);
        }
    }

    public override void Death()
    {
        if(photonView.isMine)
        {
            // currentAttackerID is looked up through AIPlayerManager. If no character is found,
            // nobody is credited.
            Character enemy = AIPlayerManager.Instance.GetCharacter(currentAttackerID);
            if (enemy)
            {
                enemy.DestroyedMiddleCrystal();
            }
        }
        StartCrystal();
        base.Death();
    }

    #region RPC Calls
    [PunRPC]
    public void LoadingFinished()
    {
        timer = maxTime;
        SetLoadingAmount(1f);
        cameraFacingObject.SetActive(true);
        middleObject.material = onMaterial;
        state = CrystalState.Ready;
        hbarPanel.HealthBar.SetColor(Color.magenta);
        hbarPanel.playerName.text = TranslationEngine.Instance.Trans["Crystal"];
        GetComponent<CapsuleCollider>().enabled = true;
    }

    [PunRPC]
    public void Reset()
    {
        middleObject.material = offMaterial;
        uiText.Reset();
        hbarPanel.HealthBar.SetColor(Color.yellow);
        // Restores full health so the next fight starts from MaxHealth. The collider stays off
        // until LoadingFinished turns it back on.
        CurrentHealth = MaxHealth;
        hbarPanel.playerName.text = TranslationEngine.Instance.Trans["Crystal - Charging"];
        GetComponent<CapsuleCollider>().enabled = false;
    }

    [PunRPC]
    public void SetLoadingAmount(float amount)
    {
        hbarPanel.HealthBar.SetValueNoBurn(MaxHealth * amount);
        loading.SetLoadingPerc(amount);

    }
    #endregion
}
