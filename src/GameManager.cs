using System;
using System.Linq;
using PunTeams;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public static Action OnMatchStart = () => { };
    public static Action OnMatchEnd = () => { };

    public bool isMatchRunning;
    public int killstreakCount;
    public RoundEndScreen roundEndScreen;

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

    /// <summary>
    /// The local hero's kill streaks come from its three equipped skills, its ultimates from its class
    /// skills.
    /// </summary>
    public void StartMatch()
    {
        TeamExtensions.ResetScores();
        int heroId = HeroData.Instance.classId;
        KillstreakManager.SetupKillstreaks(HeroInventory.Instance().GetEquipCards(heroId).SkillCards.Select(c => c.attachmentId).ToArray());
        UltimateSkillManager.SetupUltimateSkills(HeroInventory.Instance().GetAllHeroCards(heroId).ClassCards.Select(c => c.attachmentId).ToArray());
        isMatchRunning = true;
        OnMatchStart();
    }

    /// <summary>
    /// Streaks and ultimates start over for the next match. The round end shows the team with the
    /// higher score, none on a draw, with its two heroes with the most kills on the podium.
    /// </summary>
    public void EndMatch()
    {
        isMatchRunning = false;
        OnMatchEnd();
        KillstreakManager.ResetKillstreak();
        UltimateSkillManager.ResetUltimates();
        int red = Team.red.GetTeamScore(), blue = Team.blue.GetTeamScore();
        Team winner = red > blue ? Team.red : blue > red ? Team.blue : Team.none;
        Transform[] podium = AIPlayerManager.Instance.GetAllCharacters().Values.OfType<Hero>()
            .Where(h => h.PlayerTeam() == winner).OrderByDescending(h => h.kills).Select(h => h.transform).ToArray();
        roundEndScreen.PlayWinScreen(winner != Team.none && winner == PhotonNetwork.player.GetTeam(), winner,
            podium.ElementAtOrDefault(0), podium.ElementAtOrDefault(1));
    }

    public void ClearKillstreak()
    {
        killstreakCount = 0;
    }
}
