/*
 * Spawns bots from prefabs chosen by a type index and keeps a list of those it spawned.
 * HasReachedNPCLimit drops destroyed or dead bots from that list before comparing the count with
 * npcLimit. SpawnNPC does not check the limit itself, so callers check HasReachedNPCLimit first
 * and take an id from GetOpenID.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the bots (NPCs) of the match, up to npcLimit alive at once.
/// </summary>
public class AIManager : MonoBehaviour
{
    public enum NPCType : byte
    {
        Minion
    }

    public static AIManager Instance;

    [SerializeField] private GameObject[] npcPrefabs;
    [SerializeField] private int npcLimit = 10;
    private int _lastID = 1000;
    private readonly List<Character> _npcs = new List<Character>();

    void Awake()
    {
        Instance = this;
    }

    public void SpawnNPC(byte npcType, byte team, int id, Vector3 position)
    {
        Character npc = Instantiate(npcPrefabs[npcType], position, Quaternion.identity).GetComponent<Character>();
        npc.team = (PunTeams.Team)team;
        npc.playerID = id;
        npc.isBot = true;
        npc.gameObject.SetActive(true);
        _npcs.Add(npc);
    }

    public int GetOpenID()
    {
        // Pre-increment from 1000, so the first id handed out is 1001, then 1002.
        return ++_lastID;
    }

    public bool HasReachedNPCLimit()
    {
        _npcs.RemoveAll(npc => !npc || npc.CurrentHealth <= 0);
        return _npcs.Count >= npcLimit;
    }
}
