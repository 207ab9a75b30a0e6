/*
 * Keeps one shared ultimate charge, raised by elapsed time through UpdateUltimate and by events
 * through FillUltimate, plus a list of two skills built by SetupUltimateSkills. Callers check the
 * charge through IsUltimateReady or GetCurrentUltimateSkill, and ResetUltimates empties it and
 * clears each skill's used flag.
 */
using System.Collections.Generic;
using UnityEngine;

public static class UltimateSkillManager {

    private static List<UltimateSkill> ultimateSkills = new List<UltimateSkill>();

    private static float fillPercent = 0f;
    /// <summary>
    /// Charge gained per second: at 0.015, UpdateUltimate takes the charge from 0 to 0.9 in 60
    /// seconds and to 1 in about 66.7 seconds.
    /// </summary>
    private static float timeFillAmount = 0.015f;

    public static float FillAmount { get { return fillPercent; } }

    /// <summary>
    /// Replaces any earlier skills with ones for the first two ids; an array shorter than two
    /// throws IndexOutOfRangeException after the list has already been cleared.
    /// </summary>
    public static void SetupUltimateSkills(int[] skills)
    {
        ultimateSkills.Clear();

        UltimateSkill us1, us2;
        us1 = new UltimateSkill(skills[0]);
        us2 = new UltimateSkill(skills[1]);

        ultimateSkills.Add(us1);
        ultimateSkills.Add(us2);
    }

    public static void UpdateUltimate()
    {
        fillPercent+=Time.deltaTime * timeFillAmount;
    }

    /// <summary>
    /// Returns null below 0.9 and the first skill from 0.9 up; the second skill is never returned
    /// here.
    /// </summary>
    public static UltimateSkill GetCurrentUltimateSkill()
    {
        if(fillPercent < 0.9f)
        {
            return null;
        }
        else
        {
            return ultimateSkills[0];
        }
    }

    public static List<UltimateSkill> GetUltimateSkills()
    {
        return ultimateSkills;
    }

    public static void ResetUltimates()
    {
        fillPercent = 0f;
        // This step also clears the game's killstreak and returns the ultimate button to its
        // waiting state, so the GameManager and UIManager instances must exist.
        GameManager.Instance.ClearKillstreak();
        UIManager.Instance.ultimateButton.ChangeStateToWaitingForGameToStart();
        foreach(UltimateSkill us in ultimateSkills)
        {
            us.Reset();
        }
    }

    public static void FillUltimate(float amount)
    {
        fillPercent += amount;
        // Clamping keeps the charge between 0 and 1: 0.95 plus 0.2 gives 1, and a large negative
        // amount gives 0.
        fillPercent = Mathf.Clamp(fillPercent, 0f, 1f);
    }

    public static bool IsUltimateReady()
    {
        if(fillPercent < 1f)
        {
            return false;
        }
        return true;
    }
}

/// <summary>
/// Holds a skill id and whether the skill has been used since it was created or last reset.
/// </summary>
public class UltimateSkill
{
    private int skillId;
    private bool used;

    public int SkillID { get { return skillId; } }

    public UltimateSkill(int skillId)
    {
        this.skillId = skillId;
        used = false;
    }

    public void Use()
    {
        used = true;
    }

    public void Reset()
    {
        used = false;
    }

    public bool IsUsed()
    {
        return used;
    }
}
