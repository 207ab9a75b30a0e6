/*
 * Characters add themselves here, and the list is turned into a player-id map on each lookup after
 * destroyed entries are pruned.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every character in the match by player id, heroes and bots alike.
/// </summary>
public class AIPlayerManager : MonoBehaviour
{
    public static AIPlayerManager Instance;

    private readonly List<Character> _characters = new List<Character>();

    void Awake()
    {
        Instance = this;
    }

    public void AddCharacter(Character character)
    {
        _characters.Add(character);
    }

    public Dictionary<int, Character> GetAllCharacters()
    {
        _characters.RemoveAll(c => !c);
        Dictionary<int, Character> all = new Dictionary<int, Character>();
        foreach (Character character in _characters)
        {
            // If two characters share an id, the one added later wins.
            all[character.GetPlayerID()] = character;
        }
        return all;
    }

    public Character GetCharacter(int playerID)
    {
        Character character;
        GetAllCharacters().TryGetValue(playerID, out character);
        return character;
    }
}
