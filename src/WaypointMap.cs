using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places of the map that bots can head for.
/// </summary>
public class WaypointMap : MonoBehaviour
{
    public static WaypointMap Instance;

    public readonly List<HealthSpawner> healthSpawners = new List<HealthSpawner>();

    void Awake()
    {
        Instance = this;
    }

    public void AddHealthSpawner(HealthSpawner spawner)
    {
        healthSpawners.Add(spawner);
    }
}
