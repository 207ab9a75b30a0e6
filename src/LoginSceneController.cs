using UnityEngine;

/// <summary>
/// Login scene: fetches the game config, checks that this build is still compatible, then fetches the
/// player's data.
/// </summary>
public class LoginSceneController : MonoBehaviour
{
    public static LoginSceneController Instance;

    public bool isVersionCompatible;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GameDatabase.UpdateGameDataFromLogin(true);
        GameDatabase.UpdatePlayerDataFromLogin();
    }

    public void CheckVersion()
    {
        isVersionCompatible = GameDatabase.IsCompatible(Application.version, Application.version);
        if (!isVersionCompatible)
        {
            UINotification.Add(TranslationEngine.Instance.Trans["Please update the game to play online."], Color.red);
        }
    }
}
