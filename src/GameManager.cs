using System;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public static Action OnMatchStart = () => { };
    public static Action OnMatchEnd = () => { };

    public bool isMatchRunning;
    public int killstreakCount;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (isMatchRunning)
        {
            UltimateSkillManager.UpdateUltimate();
        }
    }

    public void StartMatch()
    {
        TeamExtensions.ResetScores();
        isMatchRunning = true;
        OnMatchStart();
    }

    /// <summary>
    /// Streaks and ultimates start over for the next match.
    /// </summary>
    public void EndMatch()
    {
        isMatchRunning = false;
        OnMatchEnd();
        KillstreakManager.ResetKillstreak();
        UltimateSkillManager.ResetUltimates();
    }

    public void ClearKillstreak()
    {
        killstreakCount = 0;
    }
}
