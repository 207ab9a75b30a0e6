// The host's part that Unity plays for the game: it builds the start-up scene and one small match from
// the game's own classes, loads the config from the backend stand-in, and runs a minute of the match.
using System;
using Firebase.Database;
using GameBackend;
using PunTeams;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static GameObject Make(string name, Vector3 position = default, Transform parent = null)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = position;
        go.transform.SetParent(parent);
        return go;
    }

    static T Ui<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

    static Barbarian MakeHero(string name, Team team, int id, Vector3 position)
    {
        var go = Make(name, position);
        go.tag = "Player";
        go.layer = LayerMask.NameToLayer("Player");
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<PhotonView>();
        go.AddComponent<Animator>();
        var hero = go.AddComponent<Barbarian>().Set("characterName", name);
        hero.team = team;
        hero.playerID = id;
        hero.isBot = team == Team.blue;
        go.AddComponent<AutoHealthRegenerator>();
        return hero;
    }

    static Nexus MakeNexus(Team team, Vector3 position)
    {
        var go = Make(team + " Nexus", position);
        go.AddComponent<PhotonView>();
        go.AddComponent<Animator>();
        var nexus = go.AddComponent<Nexus>().Set("nexusRootModel", new GameObject("Root")).Set("nexusDieModel", new GameObject("Ruin"));
        nexus.ownerTeam = team;
        return nexus;
    }

    static void Main()
    {
        using var backend = new GameBackendServer();
        Environment.SetEnvironmentVariable("GAME_BACKEND_URL", backend.Url);

        // Start-up scene.
        var startup = Make("PreGameLoading");
        var loading = startup.AddComponent<UIMatchRecapLoading>().Set("_fill", Ui<Image>("LoadingFill"));
        startup.AddComponent<PreGameLoading>().loadingCanvas = loading;
        startup.SetActive(true);
        Host.Step();
        Console.WriteLine("Start-up scene loads: " + SceneManager.GetActiveScene().name);

        // Managers.
        var managers = Make("Managers");
        managers.AddComponent<GameManager>();
        managers.AddComponent<AIPlayerManager>();
        managers.AddComponent<GameTypeManager>().GameType = GameType.OMT;
        managers.AddComponent<WaypointMap>();
        managers.AddComponent<SoundManager>();
        managers.AddComponent<TelegraphManager>();
        managers.AddComponent<UnityMainThreadDispatcher>();
        managers.AddComponent<UILobbyController>();
        managers.AddComponent<LoginSceneController>();
        managers.AddComponent<UIInGameAnnouncement>().Set("_text", Ui<TextMeshProUGUI>("Announcement"));
        var minion = Make("Minion");
        minion.layer = LayerMask.NameToLayer("Minion");
        minion.AddComponent<CapsuleCollider>();
        minion.AddComponent<Character>();
        managers.AddComponent<AIManager>().Set("npcPrefabs", new[] { minion });
        var ui = managers.AddComponent<UIManager>().Set("buttons", new GameObject[0]).Set("joysticks", new GameObject[0]);
        ui.ultimateButton = Make("UltimateButton").AddComponent<UltimateButton>().Set("_fill", Ui<Image>("UltimateFill"));
        ui.ultimateButton.gameObject.SetActive(true);
        managers.AddComponent<FirebaseGW>();
        managers.SetActive(true);
        FirebaseDatabase.DefaultInstance.GetReference("time")
            .SetRawJsonValueAsync("{\"matchMakerTime\":" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + "}");

        // The match: two heroes, a capture point, a nexus for each team, the middle crystal, a potion.
        var red = MakeHero("Red Barbarian", Team.red, 1, new Vector3(0, 0, 1));
        var blue = MakeHero("Blue Barbarian", Team.blue, 2, new Vector3(-18, 0, 0));
        PhotonNetwork.player.SetTeam(Team.red);

        var point = Make("Point A");
        var capturePoint = point.AddComponent<CapturePoint>()
            .Set("CaptureFill", Ui<Image>("CaptureFill")).Set("CaptureBG", Ui<Image>("CaptureBG"))
            .Set("minimapCP", Ui<UIMiniMapCapturePoint>("MiniMapPoint").Set("_fill", Ui<Image>("MiniMapFill")));
        capturePoint.spawnMinions = true;
        capturePoint.minionSpawnTick = 10;
        point.AddComponent<PhotonView>();

        var redNexus = MakeNexus(Team.red, new Vector3(-20, 0, 0));
        var blueNexus = MakeNexus(Team.blue, new Vector3(20, 0, 0));

        var crystalObject = Make("Middle Crystal", new Vector3(0, 0, 10));
        crystalObject.AddComponent<PhotonView>();
        crystalObject.AddComponent<CapsuleCollider>();
        var charge = Make("Charge", default, crystalObject.transform);
        for (int i = 0; i < 10; i++) Make("Segment" + i, default, charge.transform).AddComponent<MeshRenderer>().gameObject.SetActive(true);
        charge.AddComponent<CrystalLoading>();
        crystalObject.AddComponent<MiddleCrystal>()
            .Set("loading", charge.GetComponent<CrystalLoading>())
            .Set("cameraFacingObject", new GameObject("Facing"))
            .Set("middleObject", new GameObject("Core").AddComponent<MeshRenderer>());

        var potionSpawner = Make("Potion", new Vector3(6, 0, 0));
        potionSpawner.AddComponent<PhotonView>();
        potionSpawner.AddComponent<SphereCollider>().isTrigger = true;
        Make("Bottle", default, potionSpawner.transform).AddComponent<PotionSpinner>().gameObject.SetActive(true);
        potionSpawner.AddComponent<HealthSpawner>();

        foreach (var go in new[] { red.gameObject, blue.gameObject, point, redNexus.gameObject, blueNexus.gameObject, charge, crystalObject, potionSpawner })
            go.SetActive(true);

        // The login scene's controller loads the config from the backend on its first frame; then the match.
        Host.Step();
        Console.WriteLine("Config loaded: " + GameDatabase.HasLoaded + ", version compatible: " + LoginSceneController.Instance.isVersionCompatible);
        GameManager.Instance.StartMatch();
        Host.Run(60f);
        GameManager.Instance.EndMatch();

        Console.WriteLine("After a minute: red " + Team.red.GetTeamScore() + ", blue " + Team.blue.GetTeamScore()
            + " (red holds " + Team.red.GetTeamScoreCPHold() + " point, blue hero health " + blue.CurrentHealth + ")");
    }
}
