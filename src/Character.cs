/*
 * Holds team, player id and health for anything that can be hit, and keeps its health bar in step
 * with each change. Awake gives scene-placed characters a negative id, creates a panel when none
 * is set and registers with AIPlayerManager. It also subscribes to GameDatabase loading so
 * subclasses can refresh through UpdateGameData. RequestHit lowers health, shows the damage text
 * and calls Death once, on the hit that reaches zero. HitCharacters gathers living enemies in a
 * sphere for skills, and RequestHitsRPC then hits each one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Anything with health that can be hit: heroes, minions, the nexus towers and the middle crystal.
/// </summary>
public class Character : Photon.MonoBehaviour
{
    /// <summary>
    /// Shared by all characters; it only ever counts down.
    /// </summary>
    private static int lastSceneID;

    public PunTeams.Team team;
    public int playerID;
    public bool isBot;
    [SerializeField] protected string characterName;
    [SerializeField] private int maxHealth = 100;
    private int currentHealth;
    protected int currentAttackerID;

    public CharacterPanel hbarPanel;
    public CharacterPanel ssPanel;
    public UIText uiText;
    public Animator characterAnimator;

    public int MaxHealth
    {
        get { return maxHealth; }
        set
        {
            maxHealth = value;
            // Re-applies the clamp, so lowering the maximum cuts current health, e.g. 80 of 100
            // becomes 50 when the maximum is set to 50.
            CurrentHealth = currentHealth;
        }
    }

    public int CurrentHealth
    {
        get { return currentHealth; }
        set
        {
            // Health stays within 0 to maxHealth, e.g. 30 minus 50 damage stores 0.
            currentHealth = Mathf.Clamp(value, 0, maxHealth);
            if (hbarPanel)
            {
                hbarPanel.HealthBar.maxValue = maxHealth;
                hbarPanel.HealthBar.SetValueNoBurn(currentHealth);
            }
        }
    }

    protected virtual void Awake()
    {
        // Characters placed in the scene without a player get their own negative id.
        if (playerID == 0)
        {
            // The first such character gets -1 and the next -2, so these ids never collide with
            // the positive ids of players.
            playerID = --lastSceneID;
        }
        if (!characterAnimator)
        {
            characterAnimator = GetComponent<Animator>();
        }
        SetupUIPanel(characterName);
        if (AIPlayerManager.Instance)
        {
            AIPlayerManager.Instance.AddCharacter(this);
        }
        // If the data has already loaded, the update runs now as well as on later loads.
        GameDatabase.OnDatabaseLoaded += OnGameDataLoaded;
        if (GameDatabase.HasLoaded)
        {
            UpdateGameData();
        }
        // Set last, after the panel exists and after UpdateGameData may have changed maxHealth, so
        // the character starts full and the bar shows it.
        CurrentHealth = maxHealth;
    }

    private void OnGameDataLoaded(Dictionary<string, string> data)
    {
        if (this)
        {
            UpdateGameData();
        }
        else
        {
            // Unity's check for a destroyed object is false here, so the handler unsubscribes
            // instead of touching the dead object.
            GameDatabase.OnDatabaseLoaded -= OnGameDataLoaded;
        }
    }

    protected virtual void UpdateGameData()
    {
    }

    public void SetupUIPanel(string panelName)
    {
        if (!hbarPanel)
        {
            // The new panel is active at once, and CharacterPanel.Awake adds the UIText fetched
            // just below.
            hbarPanel = new GameObject(name + " Panel").AddComponent<CharacterPanel>();
        }
        if (!ssPanel)
        {
            ssPanel = hbarPanel;
        }
        if (!uiText)
        {
            uiText = hbarPanel.GetComponent<UIText>();
        }
        hbarPanel.playerName.text = panelName;
    }

    public virtual PunTeams.Team PlayerTeam()
    {
        return team;
    }

    public int GetPlayerID()
    {
        return playerID;
    }

    public bool IsCharacterBot()
    {
        return isBot;
    }

    public string GetCharacterName()
    {
        return characterName;
    }

    public void Heal(int amount)
    {
        CurrentHealth += amount;
    }

    public virtual void RequestHit(int damage, double impactTime, int attackerID)
    {
        // Hits on a dead character are ignored, so Death runs only once.
        if (currentHealth <= 0)
        {
            return;
        }
        currentAttackerID = attackerID;
        uiText.ShowText("-" + damage);
        CurrentHealth -= damage;
        if (currentHealth <= 0)
        {
            Death();
        }
    }

    public virtual void Death()
    {
        if (characterAnimator)
        {
            characterAnimator.SetTrigger("Die");
        }
    }

    public virtual void ApplyStatusEffect(string effectName, int casterId, params object[] effectData)
    {
        Debug.Log(name + " gets " + effectName + " from " + casterId);
    }

    public virtual void DestroyedMiddleCrystal()
    {
    }

    /// <summary>
    /// Living characters of the other teams within radius of position, on the Player and Minion layers.
    /// </summary>
    public bool HitCharacters(Vector3 position, float radius, PunTeams.Team attackerTeam, out List<Character> hitCharacters)
    {
        hitCharacters = new List<Character>();
        foreach (Collider near in Physics.OverlapSphere(position, radius, LayerMask.GetMask("Player", "Minion")))
        {
            Character character = near.GetComponent<Character>();
            // A character with several colliders in range is added only once, and allies and the
            // dead are skipped.
            if (character && !hitCharacters.Contains(character) && !character.PlayerTeam().IsFriendly(attackerTeam) && character.CurrentHealth > 0)
            {
                hitCharacters.Add(character);
            }
        }
        return hitCharacters.Count > 0;
    }
}

public static class CharacterExtensions
{
    /// <summary>
    /// Every character in the list takes the same damage, impact time and attacker.
    /// </summary>
    public static void RequestHitsRPC(this List<Character> characters, int damage, double impactTime, int attackerID)
    {
        foreach (Character character in characters)
        {
            character.RequestHit(damage, impactTime, attackerID);
        }
    }
}
