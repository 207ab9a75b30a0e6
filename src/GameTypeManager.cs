/*
 * Holds the match's game type, reachable through Instance once Awake has run.
 */
using UnityEngine;

public enum GameType
{
    OMT,
    TwoVTwo,
    Tutorial
}

public class GameTypeManager : MonoBehaviour
{
    public static GameTypeManager Instance;

    public GameType GameType;

    void Awake()
    {
        Instance = this;
    }
}
