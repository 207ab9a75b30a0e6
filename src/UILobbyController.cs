using System.Collections.Generic;
using UnityEngine;

public class UILobbyController : MonoBehaviour
{
    public static UILobbyController Instance;

    /// <summary>
    /// Objects kept when the lobby scene is left.
    /// </summary>
    public List<GameObject> dontDestroyObjects = new List<GameObject>();

    void Awake()
    {
        Instance = this;
    }
}
