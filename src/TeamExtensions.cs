/*
 * Keeps per-team totals of score, captures and held points in static dictionaries that outlive a
 * match until ResetScores clears them; a team with no entry reads as 0. A player's team and
 * capture count are kept instead as Photon custom properties on that player. Team colours and
 * friend checks build on these.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using PunTeams;
using UnityEngine;

/// <summary>
/// Team scores of the match, and the team of each player.
/// </summary>
public static class TeamExtensions
{
    private static readonly Dictionary<Team, int> teamScores = new Dictionary<Team, int>();
    private static readonly Dictionary<Team, int> captures = new Dictionary<Team, int>();
    private static readonly Dictionary<Team, int> pointsHeld = new Dictionary<Team, int>();

    public static void ResetScores()
    {
        teamScores.Clear();
        captures.Clear();
        pointsHeld.Clear();
    }

    public static void AddTeamScore(this Team team, int score)
    {
        // Adds to the current total, which starts at 0 for a team not yet scored.
        teamScores[team] = team.GetTeamScore() + score;
    }

    public static int GetTeamScore(this Team team)
    {
        return Get(teamScores, team);
    }

    /// <summary>
    /// Counts a capture for the team.
    /// </summary>
    public static void AddTeamScoreCP(Team team)
    {
        captures[team] = Get(captures, team) + 1;
    }

    public static int GetTeamScoreCP(this Team team)
    {
        return Get(captures, team);
    }

    /// <summary>
    /// Changes the number of points the team holds.
    /// </summary>
    public static void AddTeamScoreCPHold(Team team, int amount)
    {
        pointsHeld[team] = Get(pointsHeld, team) + amount;
    }

    public static int GetTeamScoreCPHold(this Team team)
    {
        return Get(pointsHeld, team);
    }

    private static int Get(Dictionary<Team, int> scores, Team team)
    {
        int score;
        // TryGetValue leaves score at 0 when the team has no entry, so an unseen team reads as 0
        // rather than throwing.
        scores.TryGetValue(team, out score);
        return score;
    }

    public static Team OtherTeam(Team team)
    {
        // Only red and blue swap; any other team, such as none, maps to none.
        return team == Team.red ? Team.blue : team == Team.blue ? Team.red : Team.none;
    }

    public static bool IsFriendly(this Team team, Team other)
    {
        // Teams match by equality alone, so two players on none count as friendly.
        return team == other;
    }

    public static Color GetTeamColor(this Team team)
    {
        switch (team)
        {
            case Team.red: return new Color(0.902f, 0.341f, 0.318f);
            case Team.blue: return new Color(0.42f, 0.745f, 0.886f);
            default: return Color.white;
        }
    }

    public static Team GetTeam(this PhotonPlayer player)
    {
        object team;
        // The property holds the byte that SetTeam writes; a player without it counts as team
        // none.
        return player.CustomProperties.TryGetValue("team", out team) ? (Team)(byte)team : Team.none;
    }

    public static void SetTeam(this PhotonPlayer player, Team team)
    {
        player.SetCustomProperties(new Hashtable { { "team", (byte)team } });
    }

    /// <summary>
    /// Counts a capture for the player, in the player's "cpScore" property.
    /// </summary>
    public static void AddScoreCP(this PhotonPlayer player)
    {
        object score;
        // Starts from 0 when the property is missing, so a player with 2 captures is set to 3.
        int cpScore = player.CustomProperties.TryGetValue("cpScore", out score) ? (int)score : 0;
        player.SetCustomProperties(new Hashtable { { "cpScore", cpScore + 1 } });
    }

    public static bool IsFriendly(this PhotonPlayer player)
    {
        // Compares with the local player's team, so the local player is friendly to itself.
        return player.GetTeam() == PhotonNetwork.player.GetTeam();
    }
}
