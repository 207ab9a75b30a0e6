// The host's part that Unity plays for the game: it builds the start-up scene, the login scene and one
// small match from the game's own classes, starts the match, presses the ultimate button once the bar is
// full, and ends the match as the game's server would.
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
    /// <summary>
    /// Returns the object already deactivated, so components added to it run Awake only when the
    /// caller activates it after wiring their fields.
    /// </summary>
    static GameObject Make(string name, Vector3 position = default, Transform parent = null)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = position;
        go.transform.SetParent(parent);
        return go;
    }

    /// <summary>
    /// Unlike Make, the object is active, so the component's Awake runs at once; it serves as a UI
    /// part handed to other components.
    /// </summary>
    static T Ui<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

    static Barbarian MakeHero(string name, Team team, int id, Vector3 position)
    {
        var go = Make(name, position);
        go.tag = "Player";
        // Character.HitCharacters only finds colliders on the Player and Minion layers.
        go.layer = LayerMask.NameToLayer("Player");
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<PhotonView>();
        go.AddComponent<Animator>();
        var hero = go.AddComponent<Barbarian>().Set("characterName", name);
        // Set before activation, so Character.Awake keeps id 1 or 2 instead of giving out a
        // negative one.
        hero.team = team;
        hero.playerID = id;
        // Blue is the bot; Hero.Awake makes a hero the LocalHero only if it is not a bot and its
        // PhotonView is its own.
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
        // Disposed when Main returns, so the backend stays up through both scenes and the match.
        using var backend = new GameBackendServer();
        Environment.SetEnvironmentVariable("GAME_BACKEND_URL", backend.Url);

        // Start-up scene.
        var startup = Make("PreGameLoading");
        var loading = startup.AddComponent<UIMatchRecapLoading>().Set("_fill", Ui<Image>("LoadingFill"));
        startup.AddComponent<PreGameLoading>().loadingCanvas = loading;
        startup.SetActive(true);
        Host.Step();
        Console.WriteLine("Start-up scene loads: " + SceneManager.GetActiveScene().name);

        // The login scene's controller loads the config and then the player's data from the backend on its
        // first frame.
        var login = Make("Login");
        login.AddComponent<LoginSceneController>();
        login.SetActive(true);
        Host.Step();
        Console.WriteLine("Signed in as " + EraDB.GameDatabase.CurrentUserName + ", config loaded: " + GameDatabase.HasLoaded + ", version compatible: " + LoginSceneController.Instance.isVersionCompatible
            + ", gold " + HeroInventory.Instance().gold + ", equipped skills " + HeroInventory.Instance().GetEquipCards(HeroData.Instance.classId).SkillCards.Count);

        // Managers.
        var managers = Make("Managers");
        // The managers share one inactive object, so their Awake calls, which set each Instance,
        // run together when it is activated below, before any hero wakes and registers with
        // AIPlayerManager.
        managers.AddComponent<GameManager>();
        managers.AddComponent<AIPlayerManager>();
        managers.AddComponent<GameTypeManager>().GameType = GameType.OMT;
        managers.AddComponent<WaypointMap>();
        managers.AddComponent<SoundManager>();
        managers.AddComponent<TelegraphManager>();
        managers.AddComponent<UnityMainThreadDispatcher>();
        managers.AddComponent<UILobbyController>();
        managers.AddComponent<UIInGameAnnouncement>().Set("_text", Ui<TextMeshProUGUI>("Announcement"));
        // This template is never activated, so its own Character.Awake never runs;
        // AIManager.SpawnNPC instantiates it as type 0 and activates each copy.
        var minion = Make("Minion");
        minion.layer = LayerMask.NameToLayer("Minion");
        minion.AddComponent<CapsuleCollider>();
        minion.AddComponent<Character>();
        managers.AddComponent<AIManager>().Set("npcPrefabs", new[] { minion });
        var ui = managers.AddComponent<UIManager>().Set("buttons", new GameObject[0]).Set("joysticks", new GameObject[0]);
        ui.ultimateButton = Make("UltimateButton").AddComponent<UltimateButton>().Set("_fill", Ui<Image>("UltimateFill"));
        // The button has no parent, so it is activated on its own.
        ui.ultimateButton.gameObject.SetActive(true);
        // Left inactive; GameManager.EndMatch reaches it through the reference stored below.
        var roundEnd = Make("Round End").AddComponent<RoundEndScreen>();
        roundEnd.mainUICanvas = new GameObject("Match UI");
        roundEnd.cameraAnimator = roundEnd.gameObject.AddComponent<Animator>();
        roundEnd.canvasAnimator = new GameObject("Podium UI").AddComponent<Animator>();
        // Two slots per team, for the two winning heroes with the most kills that EndMatch passes
        // on; red slots are capitolHeroPositions.
        roundEnd.capitolHeroPositions = new[] { new GameObject("Red Podium 1").transform, new GameObject("Red Podium 2").transform };
        roundEnd.wildlingHeroPositions = new[] { new GameObject("Blue Podium 1").transform, new GameObject("Blue Podium 2").transform };
        roundEnd.playerOneName = Ui<TextMeshProUGUI>("First Place");
        roundEnd.playerTwoName = Ui<TextMeshProUGUI>("Second Place");
        managers.GetComponent<GameManager>().roundEndScreen = roundEnd;
        managers.AddComponent<FirebaseGW>();
        managers.SetActive(true);
        // Writes the current Unix time in milliseconds; the returned task is not awaited.
        FirebaseDatabase.DefaultInstance.GetReference("time")
            .SetRawJsonValueAsync("{\"matchMakerTime\":" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + "}");

        // The match: two heroes, a capture point, a nexus for each team, the middle crystal, a potion.
        var red = MakeHero("Red Barbarian", Team.red, 1, new Vector3(0, 0, 1));
        var blue = MakeHero("Blue Barbarian", Team.blue, 2, new Vector3(-18, 0, 0));
        // EndMatch compares the winning team with this team to tell whether the local side won.
        PhotonNetwork.player.SetTeam(Team.red);
        // Index 0 is the first level of skill 201's upgrade chain; GetAllUpgradeSkills returns
        // null for an id missing from the data, and indexing would then throw.
        red.gameObject.AddComponent<Bombardment>().Set("fxPrefab", new GameObject("Arrows")).skill = DatabaseContainer.Instance.SkillDB.GetAllUpgradeSkills(201)[0];
        red.gameObject.AddComponent<CatapultFire>().Set("fireObject", new GameObject("Boulder")).Set("explosionPrefab", new GameObject("Blast"))
            .skill = DatabaseContainer.Instance.SkillDB.GetAllUpgradeSkills(203)[0];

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
        // The charge is a child of the crystal and holds ten segment renderers, each set active
        // now but dormant until its inactive parents are activated.
        var charge = Make("Charge", default, crystalObject.transform);
        for (int i = 0; i < 10; i++) Make("Segment" + i, default, charge.transform).AddComponent<MeshRenderer>().gameObject.SetActive(true);
        // Added before MiddleCrystal so that GetComponent below finds it.
        charge.AddComponent<CrystalLoading>();
        crystalObject.AddComponent<MiddleCrystal>()
            .Set("loading", charge.GetComponent<CrystalLoading>())
            .Set("cameraFacingObject", new GameObject("Facing"))
            .Set("middleObject", new GameObject("Core").AddComponent<MeshRenderer>());

        var potionSpawner = Make("Potion", new Vector3(6, 0, 0));
        potionSpawner.AddComponent<PhotonView>();
        // A trigger collider, so heroes pass through the potion instead of colliding.
        potionSpawner.AddComponent<SphereCollider>().isTrigger = true;
        Make("Bottle", default, potionSpawner.transform).AddComponent<PotionSpinner>().gameObject.SetActive(true);
        potionSpawner.AddComponent<HealthSpawner>().Set("respawnTime", 10f).Set("healthRegenAmount", 40);

        // Activated only after every field is wired and the managers are awake; charge wakes with
        // the crystal, because its parent is still inactive when charge is activated.
        foreach (var go in new[] { red.gameObject, blue.gameObject, point, redNexus.gameObject, blueNexus.gameObject, charge, crystalObject, potionSpawner })
            go.SetActive(true);

        // The game's server starts the match; once the bar is full the player presses the ultimate button.
        GameManager.Instance.StartMatch();
        while (!UltimateSkillManager.IsUltimateReady()) Host.Step();
        ui.ultimateButton.OnClick();
        // Picks the ultimate that the click marked as used.
        UltimateSkill ultimate = UltimateSkillManager.GetUltimateSkills().Find(u => u.IsUsed());
        // Time is printed in whole seconds and the bar with two decimals.
        Console.WriteLine("Ultimate used after " + Time.time.ToString("0") + " s: skill " + ultimate.SkillID + ", bar now " + UltimateSkillManager.FillAmount.ToString("0.00"));
        Host.Run(10f);
        Console.WriteLine("Scores: red " + Team.red.GetTeamScore() + ", blue " + Team.blue.GetTeamScore()
            + " (red holds " + Team.red.GetTeamScoreCPHold() + " point, blue hero health " + blue.CurrentHealth + ")");

        // The game's server ends the match; the round end shows the winners on their podium.
        GameManager.Instance.EndMatch();
        // The camera state PlayWinScreen started on layer 0 tells the winning team; neither name
        // prints no, as on a draw.
        var podium = roundEnd.cameraAnimator.GetCurrentAnimatorStateInfo(0);
        Console.WriteLine("Round end: " + (podium.IsName("PodiumCameraAnimation") ? "red" : podium.IsName("PodiumWildlingCameraAnimation") ? "blue" : "no")
            + " team wins, first place " + roundEnd.playerOneName.text);
    }
}
