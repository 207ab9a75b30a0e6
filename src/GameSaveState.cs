/*
 * Defines two serializable snapshot classes. GameSaveState holds the local player's transform,
 * health and scores, both team scores, a list of EnemySaveState entries and a
 * TwoVTwoGameStateSave. EnemySaveState holds one enemy's transform, class, name, team, bot ID, and
 * kill and death counts. Every field is set only in the constructor and exposed through a get-only
 * property, so a snapshot does not change after it is built, apart from the objects it refers to.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon;

[System.Serializable]
public class GameSaveState
{
    Vector3 playerPosition;
    Quaternion playerRotation;

    int playerHealth;

    int playerScore;
    int playerCPScore;
    int playerDeath;

    int redTeamScore;
    int blueTeamScore;

    /// <summary>
    /// Stored by reference, so changes the caller makes to this list after construction show
    /// through Enemies.
    /// </summary>
    List<EnemySaveState> enemies;

    /// <summary>
    /// Kept exactly as passed; the constructor checks neither this nor enemies for null.
    /// </summary>
    TwoVTwoGameStateSave twovTwoSaveState;

    /// <summary>
    /// The seven leading arguments follow the field order, with playerScore, playerCPScore and
    /// playerDeath between health and the two team scores. The int parameters can be swapped
    /// without a compile error.
    /// </summary>
    public GameSaveState(Vector3 playerPosition, Quaternion playerRotation, int playerHealth, int playerScore, int playerCPScore,int playerDeath, int redTeamScore, int blueTeamScore, List<EnemySaveState> enemies, TwoVTwoGameStateSave twovTwoSaveState)
    {
        this.playerPosition = playerPosition;
        this.playerRotation = playerRotation;
        this.playerHealth = playerHealth;
        this.playerScore = playerScore;
        this.playerCPScore = playerCPScore;
        this.playerDeath = playerDeath;
        this.redTeamScore = redTeamScore;
        this.blueTeamScore = blueTeamScore;
        this.enemies = enemies;
        this.twovTwoSaveState = twovTwoSaveState;
    }

    public Vector3 PlayerPosition
    {
        get
        {
            return playerPosition;
        }
    }

    public Quaternion PlayerRotation
    {
        get
        {
            return playerRotation;
        }
    }

    public int PlayerHealth
    {
        get
        {
            return playerHealth;
        }
    }

    public int PlayerScore
    { 
        get 
        {
            return playerScore;
        }
    }

    public int PlayerCPScore
    {
        get
        {
            return playerCPScore;
        }
    }

    public int PlayerDeath
    {
        get
        {
            return playerDeath;
        }
    }

    public int RedTeamScore
    {
        get
        {
            return redTeamScore;
        }
    }

    public int BlueTeamScore
    {
        get
        {
            return blueTeamScore;
        }
    }

    public List<EnemySaveState> Enemies
    {
        get
        {
            return enemies;
        }
    }

    public TwoVTwoGameStateSave TwoVTwoSaveState
    {
        get
        {
            return twovTwoSaveState;
        }
    }
}

[System.Serializable]
public class EnemySaveState
{
    Vector3 enemyPosition;
    Quaternion enemyRotation;
    string heroClass;
    string heroName;
    /// <summary>
    /// Stores the PunTeams.Team enum value itself, not a name or index.
    /// </summary>
    PunTeams.Team team;
    int botID;
    int enemyKills;
    int enemyDeaths;

    /// <summary>
    /// kills and deaths are stored in enemyKills and enemyDeaths and read back through Kills and
    /// Deaths.
    /// </summary>
    public EnemySaveState(Vector3 enemyPosition, Quaternion enemyRotation, string heroClass, string heroName, PunTeams.Team team, int botID, int kills, int deaths)
    {
        this.enemyPosition = enemyPosition;
        this.enemyRotation = enemyRotation;
        this.heroClass = heroClass;
        this.heroName = heroName;
        this.team = team;
        this.botID = botID;
        this.enemyKills = kills;
        this.enemyDeaths = deaths;
    }

    public Vector3 EnemyPosition
    {
        get
        {
            return enemyPosition;
        }
    }

    public Quaternion EnemyRotation
    {
        get
        {
            return enemyRotation;
        }
    }

    public string HeroClass
    {
        get
        {
            return heroClass;
        }
    }

    public string HeroName
    {
        get
        {
            return heroName;
        }
    }

    public PunTeams.Team Team
    {
        get
        {
            return team;
        }
    }

    public int BotID
    {
        get
        {
            return botID;
        }
    }

    public int Kills
    {
        get
        {
            return enemyKills;
        }
    }

    public int Deaths
    {
        get
        {
            return enemyDeaths;
        }
    }
}
