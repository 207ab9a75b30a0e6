using UnityEngine;

/// <summary>
/// Tutorial spawner: one minion at a time, at this spawner.
/// </summary>
public class MinonSpawner : MonoBehaviour
{
    [SerializeField] private GameObject minionPrefab;

    public void SpawnOneMinion(PunTeams.Team team)
    {
        Character minion = Instantiate(minionPrefab, transform.position, Quaternion.identity).GetComponent<Character>();
        minion.team = team;
        minion.isBot = true;
        minion.gameObject.SetActive(true);
    }
}
