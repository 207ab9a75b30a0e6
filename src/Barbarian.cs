/*
 * Supplies a melee hero's spoken lines and tuning values. Each speech override picks a random
 * sound from a fixed set and plays it through the shared SoundManager at the hero's position,
 * passing its transform. UpdateGameData reads attack radius, health and move speed from the game
 * database by key. A missing key stops reading silently, while any other failure is logged instead
 * of thrown.
 */
using System;
using System.Collections.Generic;
using Resources.Resources;
using UnityEngine;

/// <summary>
/// Barbarian Class
/// </summary>
public class Barbarian : MeleeHero
{

    #region Constructors

    /// <summary>
    /// Barbarian Constructor
    /// </summary>
    public Barbarian()
    {
    }

    #endregion

    #region Unity's Methods

    #region Private Methods

    /// <summary>
    /// Play random die speech
    /// </summary>
    protected override void PlayDieSpeech()
    {
        SoundManager.Instance.PlaySpeechSound(GetRandomDieSpeech(), transform.position, transform);
    }

    /// <summary>
    /// Play random kill speech
    /// </summary>
    protected override void PlayKillSpeech()
    {
        SoundManager.Instance.PlaySpeechSound(GetRandomKillSpeech(), transform.position, transform);
    }

    /// <summary>
    /// Play random move speech
    /// </summary>
    public override void PlayMoveSpeech()
    {
        SoundManager.Instance.PlaySpeechSound(GetRandomMoveSpeech(), transform.position, transform);

    }

    private SoundManager.Sounds GetRandomDieSpeech()
    {
        // Range with int arguments excludes the upper bound, so this yields 0 or 1 and each death
        // line plays half the time.
        var randomSpeech = UnityEngine.Random.Range(0, 2);

        if (randomSpeech == 0)
        {
            return SoundManager.Sounds.WarriorDeath1;
        }
        else
        {
            return SoundManager.Sounds.WarriorDeath2;
        }
    }
    private SoundManager.Sounds GetRandomKillSpeech()
    {
        // Same two-way pick as the death speech: 0 gives the first kill line and 1 gives the
        // second.
        var randomSpeech = UnityEngine.Random.Range(0, 2);

        if (randomSpeech == 0)
        {
            return SoundManager.Sounds.WarriorKill1;
        }
        else
        {
            return SoundManager.Sounds.WarriorKill2;
        }
    }

    /// <summary>
    /// Two of the four possible results are taunts rather than movement lines, so a move order
    /// plays a taunt half the time.
    /// </summary>
    private SoundManager.Sounds GetRandomMoveSpeech()
    {
        // Yields 0 to 3, each line with a one-in-four chance.
        var randomSpeech = UnityEngine.Random.Range(0, 4);

        if (randomSpeech == 0)
        {
            return SoundManager.Sounds.WarriorMovement1;
        }
        else if (randomSpeech == 1)
        {
            return SoundManager.Sounds.WarriorMovement2;
        }
        else if (randomSpeech == 2)
        {
            return SoundManager.Sounds.WarriorTaunt1;
        }
        else
        {
            return SoundManager.Sounds.WarriorTaunt2;
        }
    }
    /// <summary>
    /// Update Game Data
    /// </summary>
    protected override void UpdateGameData()
    {
        // The keys are read in order and each value is assigned as soon as it parses, so a missing
        // BARBARIAN_HEALTH still leaves attackRadius updated while MaxHealth and moveSpeed keep
        // their current values.
        try
        {
            attackRadius = float.Parse(GameDatabase.GetGameData("BARBARIAN_ATTACK_RADIUS"));
            MaxHealth = int.Parse(GameDatabase.GetGameData("BARBARIAN_HEALTH"));
            moveSpeed = float.Parse(GameDatabase.GetGameData("BARBARIAN_SPEED_MULTIPLIER"));
        }
        catch (KeyNotFoundException) { }
        catch (Exception exc)
        {
            // Other failures, such as a FormatException from a non-numeric value, are only logged
            // here, and values assigned before the failure stay set.
            Debug.LogError("Unknown exception in parsing game database - " + exc);
        }
    }
    #endregion

    #endregion

}
