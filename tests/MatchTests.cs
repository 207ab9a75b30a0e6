/*
 * Exercises the match objects in scenes built with Scene's Managers, Make and Hero helpers:
 * capture point, nexus, middle crystal, health potion, regeneration, killstreaks, ultimates and
 * the round-end podium. Each test adds components to fresh GameObjects and activates them. It then
 * advances simulated time with Host.Step for a frame or Host.Run for a span of seconds, and
 * asserts on health, team scores, control percent and static manager state. Most expected numbers
 * follow from how many seconds run between checks.
 */
using System.Linq;
using PunTeams;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class MatchTests
{
    /// <summary>
    /// Registers a minion prefab on the "Minion" layer as the AI manager's npc prefab, then builds
    /// a point with its fill images and minimap marker set by field name. Minion spawning is turned
    /// on with a tick of 1.
    /// </summary>
    static CapturePoint MakePoint(GameObject managers)
    {
        var minion = Make("Minion");
        minion.layer = LayerMask.NameToLayer("Minion");
        minion.AddComponent<Character>();
        managers.AddComponent<AIManager>().Set("npcPrefabs", new[] { minion });
        var go = Make("Point A");
        go.AddComponent<PhotonView>();
        var point = go.AddComponent<CapturePoint>()
            .Set("CaptureFill", Ui<Image>("Fill")).Set("CaptureBG", Ui<Image>("BG"))
            .Set("minimapCP", Ui<UIMiniMapCapturePoint>("MiniMap").Set("_fill", Ui<Image>("MiniMapFill")));
        point.spawnMinions = true;
        point.minionSpawnTick = 1;
        go.SetActive(true);
        return point;
    }

    /// <summary>
    /// Counts bot Characters on a team; the capture test's heroes are made without bot: true, so
    /// this count is expected to show only spawned minions.
    /// </summary>
    static int Minions(Team team) => Object.FindObjectsOfType<Character>().Count(c => c.isBot && c.team == team);

    [Fact]
    public void LoneHeroCapturesPointWhichScoresAndSpawnsUntilAnEnemyTakesControl()
    {
        var managers = Managers();
        var red = Hero(Team.red, 1, new Vector3(0, 0, 1));
        var point = MakePoint(managers);
        Host.Step();
        GameManager.Instance.StartMatch();
        Assert.Equal(0f, point.ControlPercent);
        int cpScoreBefore = PhotonNetwork.player.CustomProperties.ContainsKey("cpScore") ? (int)PhotonNetwork.player.CustomProperties["cpScore"] : 0;

        // With a lone red hero, control is 80 after 4.5 s and 100 one second later, when red
        // becomes holder: 20 points per second.
        Host.Run(4.5f);
        Assert.Equal(80f, point.ControlPercent);
        Assert.Equal(Team.none, point.HoldingTeam);
        Host.Run(1f);
        Assert.Equal(Team.red, point.HoldingTeam);
        Assert.Equal(1, Team.red.GetTeamScoreCP());
        Assert.Equal(1, Team.red.GetTeamScoreCPHold());
        Assert.Equal(cpScoreBefore + 1, (int)PhotonNetwork.player.CustomProperties["cpScore"]);
        Assert.Contains("Team Red", Find<TMPro.TextMeshProUGUI>("Announcement").text);
        // The capture tick already gives red 2 score points and one minion.
        Assert.Equal(2, Team.red.GetTeamScore());
        Assert.Equal(1, Minions(Team.red));

        // A mixed zone moves no control; the holder keeps scoring.
        var blue = Hero(Team.blue, 2, new Vector3(1, 0, 0));
        // In a mixed zone, 2.5 s keeps control at 100 while red's score rises from 2 to 6 and its
        // minions from 1 to 3: two more ticks, each worth 2 points and one minion.
        Host.Run(2.5f);
        Assert.Equal(100f, point.ControlPercent);
        Assert.Equal(6, Team.red.GetTeamScore());
        Assert.Equal(3, Minions(Team.red));

        // With blue alone in the zone, control drains 20 per second: 80 after one second, when
        // holding is already lost, and 0 after four more, while the score stays at 6.
        red.transform.position = new Vector3(30, 0, 0);
        Host.Run(1f);
        Assert.Equal(80f, point.ControlPercent);
        Assert.Equal(Team.none, point.HoldingTeam);
        Assert.Equal(0, Team.red.GetTeamScoreCPHold());
        Host.Run(4f);
        Assert.Equal(0f, point.ControlPercent);
        Assert.Equal(6, Team.red.GetTeamScore());

        // The point ticks again in the next match, once the podium is left.
        GameManager.Instance.EndMatch();
        red.transform.position = new Vector3(30, 0, 0);
        GameManager.Instance.StartMatch();
        Host.Run(1.5f);
        Assert.Equal(Team.blue, point.DominatingTeam);
    }

    [Fact]
    public void NexusHitsEnemiesInRangeAndItsFallScoresOnceForTheOtherTeam()
    {
        Managers();
        var go = Make("Blue Nexus", new Vector3(20, 0, 0));
        go.AddComponent<PhotonView>();
        go.AddComponent<Animator>();
        var nexus = go.AddComponent<Nexus>();
        nexus.ownerTeam = Team.blue;
        go.SetActive(true);
        var enemy = Hero(Team.red, 1, new Vector3(24, 0, 0));
        var friend = Hero(Team.blue, 2, new Vector3(16, 0, 0), bot: true);
        var far = Hero(Team.red, 3, new Vector3(40, 0, 0), bot: true);
        Host.Step();
        // The master role comes to this client before the match: the nexus waits for the start.
        Host.SendMessage(go, "OnMasterClientSwitched");
        // As master before the match starts, the nexus deals no damage during these 3 s.
        Host.Run(3f);
        Assert.Equal(120, enemy.CurrentHealth);
        GameManager.Instance.StartMatch();

        Host.Run(3f);
        // Three seconds into the match, only the enemy in range has lost 15, one hit.
        Assert.Equal(120 - 15, enemy.CurrentHealth);
        Assert.Equal(120, friend.CurrentHealth);
        Assert.Equal(120, far.CurrentHealth);
        Assert.Equal(1500, nexus.CurrentHealth);

        // A hit equal to the full 1500 health, followed by a direct Death call. Red's expected
        // 100, not 200, shows the fall scores once.
        nexus.RequestHit(1500, 0, 1);
        nexus.Death();
        Assert.Equal(100, Team.red.GetTeamScore());
        Assert.Equal(0, Team.blue.GetTeamScore());
    }

    [Fact]
    public void MiddleCrystalChargesThenBreaksForItsAttackerAndRecharges()
    {
        Managers();
        var hero = Hero(Team.red, 1);
        // Clears the fill that the crystal's break is later checked to set to 1.
        UltimateSkillManager.ResetUltimates();
        var go = Make("Middle Crystal", new Vector3(0, 0, 10));
        go.AddComponent<PhotonView>();
        var collider = go.AddComponent<CapsuleCollider>();
        var charge = Make("Charge", default, go.transform);
        // Ten charge segments, each with a renderer that Lit can inspect.
        for (int i = 0; i < 10; i++) Make("Segment" + i, default, charge.transform).AddComponent<MeshRenderer>().gameObject.SetActive(true);
        Material off = new Material(), on = new Material();
        var loading = charge.AddComponent<CrystalLoading>().Set("defaultMaterial", off).Set("onMaterial", on);
        var crystal = go.AddComponent<MiddleCrystal>().Set("loading", loading)
            .Set("cameraFacingObject", new GameObject("Facing")).Set("middleObject", new GameObject("Core").AddComponent<MeshRenderer>());
        charge.SetActive(true);
        go.SetActive(true);
        // Counts segments whose material is the "on" instance.
        int Lit() => charge.GetComponentsInChildren<MeshRenderer>().Count(r => r.material == on);

        // After 10.5 s the crystal is still charging, with 5 of 10 segments lit, and ignores hits;
        // 10 s later all 10 are lit and the collider is on.
        Host.Run(10.5f);
        crystal.RequestHit(10, 0, hero.playerID);
        Assert.Equal(crystal.MaxHealth, crystal.CurrentHealth);
        Assert.Equal(5, Lit());

        Host.Run(10f);
        Assert.Equal(10, Lit());
        Assert.True(collider.enabled);
        crystal.RequestHit(30, 0, hero.playerID);
        Assert.Equal(crystal.MaxHealth - 30, crystal.CurrentHealth);
        // The breaking hit is expected to fill the attacker's ultimate to 1, restore full health,
        // turn off the collider and show "Crystal - Charging". During that time the next hit does
        // nothing.
        crystal.RequestHit(crystal.MaxHealth, 0, hero.playerID);
        Assert.Equal(1f, UltimateSkillManager.FillAmount);
        Assert.Equal(crystal.MaxHealth, crystal.CurrentHealth);
        Assert.False(collider.enabled);
        Assert.Equal("Crystal - Charging", crystal.hbarPanel.playerName.text);
        crystal.RequestHit(10, 0, hero.playerID);
        Assert.Equal(crystal.MaxHealth, crystal.CurrentHealth);
    }

    [Fact]
    public void PotionHealsTheHeroWhoEntersAndComesBackOnTheMaster()
    {
        Managers();
        var go = Make("Potion", new Vector3(6, 0, 0));
        go.AddComponent<PhotonView>();
        go.AddComponent<SphereCollider>().isTrigger = true;
        var bottle = Make("Bottle", default, go.transform);
        bottle.AddComponent<PotionSpinner>();
        bottle.SetActive(true);
        go.AddComponent<HealthSpawner>();
        go.SetActive(true);
        var hero = Hero(Team.red, 1);
        Host.Step();
        GameDatabase.UpdateGameDataFromLogin();
        Host.Step();
        // The asserts expect 60 + 40 after the first entry, so the hit leaves 60 and the potion
        // adds 40.
        hero.RequestHit(60, 0, 0);

        hero.transform.position = go.transform.position;
        Host.Step();
        Assert.Equal(60 + 40, hero.CurrentHealth);
        Assert.False(bottle.activeSelf);
        // Leaving and re-entering while the bottle is hidden does not heal again; 10 s later the
        // bottle is shown once more.
        hero.transform.position = default;
        Host.Step();
        hero.transform.position = go.transform.position;
        Host.Step();
        Assert.Equal(100, hero.CurrentHealth);
        Host.Run(10f);
        Assert.True(bottle.activeSelf);
    }

    [Fact]
    public void PotionPickupIsHeldForTheLastHeroForFourSeconds()
    {
        Managers();
        var go = Make("Potion");
        var spawner = go.AddComponent<HealthSpawner>();
        Hero first = Hero(Team.red, 1, bot: true), second = Hero(Team.blue, 2, bot: true);
        Host.Step();
        // After first's attempt, the pickup is held for first alone; 4.1 s later, which is past
        // the four-second hold, second may use it.
        spawner.AttemptPotionPickup(first);
        Assert.True(spawner.IsPotionPickupFreeToUse(first));
        Assert.False(spawner.IsPotionPickupFreeToUse(second));
        Host.Run(4.1f);
        Assert.True(spawner.IsPotionPickupFreeToUse(second));
    }

    [Fact]
    public void HeroBelowTwentyRegeneratesToFull()
    {
        Managers();
        var hero = Hero(Team.red, 1);
        hero.gameObject.AddComponent<AutoHealthRegenerator>();
        Host.Step();
        // The hit is expected to leave 15, below twenty. After 1.9 s regeneration has added 80
        // (95), and one second later it reaches 115.
        hero.RequestHit(105, 0, 0);
        Host.Run(1.9f);
        Assert.Equal(15 + 80, hero.CurrentHealth);
        Host.Run(1f);
        Assert.Equal(115, hero.CurrentHealth);
    }

    static Hero WithBombardment(Hero hero)
    {
        // Uses the first upgrade skill returned for 201, the id that the streak and ultimate tests
        // expect as the first skill.
        hero.gameObject.AddComponent<Bombardment>().Set("fxPrefab", new GameObject("Arrows")).skill = DatabaseContainer.Instance.SkillDB.GetAllUpgradeSkills(201)[0];
        return hero;
    }

    [Fact]
    public void LocalHerosKillsUseItsFirstStreakAndItsDeathEndsTheStreak()
    {
        Managers();
        var red = WithBombardment(Hero(Team.red, 1, new Vector3(5, 0, 0)));
        Hero first = Hero(Team.blue, 2, bot: true), second = Hero(Team.blue, 3, bot: true);
        Host.Step();
        GameManager.Instance.StartMatch();

        // After one kill the count is 1 but no cast starts. After the second, the "Telegraph"
        // projector sits at red's position and the streak for count 2 is 203.
        first.RequestHit(500, 0, red.playerID);
        Assert.Equal(1, red.kills);
        Assert.Equal(1, GameManager.Instance.killstreakCount);
        Assert.Null(red.ActiveCastInstance);
        second.RequestHit(500, 0, red.playerID);
        Assert.Equal(203, KillstreakManager.GetCurrentKillstreak(2).SkillID);
        Assert.Equal(red.transform.position, Find<Projector>("Telegraph").transform.position);

        // Red's death resets the count to 0, and the lookup returns skill 201 again.
        red.RequestHit(500, 0, 0);
        Assert.Equal(0, GameManager.Instance.killstreakCount);
        Assert.Equal(201, KillstreakManager.GetCurrentKillstreak(0).SkillID);
    }

    [Fact]
    public void StreaksAreUsedOnlyAtTheirCountAndEndWithTheMatch()
    {
        Managers();
        GameManager.Instance.StartMatch();
        KillstreakManager.SetupKillstreaks(new[] { 11, 12, 13 });
        GameManager.Instance.killstreakCount = 1;
        var streak = KillstreakManager.GetCurrentKillstreak(1);
        Assert.Equal(11, streak.SkillID);
        // The asserts imply thresholds of 2, 4 and 6. Use(1) leaves 11 unused; Use(2) keeps
        // count-1 lookups on 11 but moves count-2 lookups to 12. After the uses at 4 and 6, no
        // streak is left.
        streak.Use(1);
        Assert.False(streak.IsUsed());
        streak.Use(2);
        Assert.Same(streak, KillstreakManager.GetCurrentKillstreak(1));
        Assert.Equal(12, KillstreakManager.GetCurrentKillstreak(2).SkillID);
        KillstreakManager.GetCurrentKillstreak(4).Use(4);
        KillstreakManager.GetCurrentKillstreak(6).Use(6);
        Assert.Null(KillstreakManager.GetCurrentKillstreak(6));

        // EndMatch resets the count and makes 11 current again.
        GameManager.Instance.EndMatch();
        Assert.Equal(0, GameManager.Instance.killstreakCount);
        Assert.Equal(11, KillstreakManager.GetCurrentKillstreak(0).SkillID);
    }

    [Fact]
    public void UltimateFillsDuringTheMatchAndAPressWhenFullCastsTheLocalHerosFirstClassSkill()
    {
        Managers();
        var hero = WithBombardment(Hero(Team.red, 1, new Vector3(5, 0, 0)));
        UltimateSkillManager.ResetUltimates();
        GameManager.Instance.StartMatch();
        // Ten seconds of match time fill 0.15, compared to two decimal places; below this there is
        // no current ultimate.
        Host.Run(10f);
        Assert.Equal(0.15f, UltimateSkillManager.FillAmount, 2);
        Assert.Null(UltimateSkillManager.GetCurrentUltimateSkill());

        // 0.15 + 0.8 = 0.95 names skill 201 but is not ready, so the press casts nothing.
        UltimateSkillManager.FillUltimate(0.8f);
        Assert.Equal(201, UltimateSkillManager.GetCurrentUltimateSkill().SkillID);
        Assert.False(UltimateSkillManager.IsUltimateReady());
        UIManager.Instance.ultimateButton.OnClick();
        Assert.Null(hero.ActiveCastInstance);
        // 5 is clamped to a fill of 1.
        UltimateSkillManager.FillUltimate(5f);
        Assert.Equal(1f, UltimateSkillManager.FillAmount);
        Assert.True(UltimateSkillManager.IsUltimateReady());
        // The press empties the fill, marks the first skill used, leaves 203 unused as the second,
        // and places the telegraph at the hero.
        UIManager.Instance.ultimateButton.OnClick();
        Assert.Equal(0f, UltimateSkillManager.FillAmount);
        Assert.Equal(new[] { true, false }, UltimateSkillManager.GetUltimateSkills().Select(u => u.IsUsed()));
        Assert.Equal(203, UltimateSkillManager.GetUltimateSkills()[1].SkillID);
        Assert.Equal(hero.transform.position, Find<Projector>("Telegraph").transform.position);

        UltimateSkillManager.FillUltimate(0.5f);
        // EndMatch clears both the partial fill and the used flag.
        GameManager.Instance.EndMatch();
        Assert.Equal(0f, UltimateSkillManager.FillAmount);
        Assert.False(UltimateSkillManager.GetUltimateSkills()[0].IsUsed());
    }

    [Fact]
    public void MatchEndShowsTheHigherScoringTeamsTopKillersAndResetUndoesIt()
    {
        Managers();
        var red = Hero(Team.red, 1);
        Hero few = Hero(Team.blue, 2, bot: true), most = Hero(Team.blue, 3, bot: true);
        Hero(Team.blue, 4, bot: true);
        few.kills = 1;
        most.kills = 3;
        var screen = GameManager.Instance.roundEndScreen;
        // The top blue killer is expected to be moved to this podium position.
        screen.wildlingHeroPositions[0].position = new Vector3(3, 1, 2);
        GameManager.Instance.StartMatch();
        // With both teams on no score, the podium names stay empty.
        GameManager.Instance.EndMatch();
        Assert.Equal("", screen.playerOneName.text);

        Team.blue.AddTeamScore(5);
        GameManager.Instance.EndMatch();
        Assert.Equal(new Vector3(3, 1, 2), most.transform.position);
        // Names are ordered by kills: 3 first, then 1; the blue hero with no kills is not among
        // the two names checked.
        Assert.Equal("blue 3", screen.playerOneName.text);
        Assert.Equal("blue 2", screen.playerTwoName.text);
        Assert.True(screen.cameraAnimator.GetCurrentAnimatorStateInfo(0).IsName("PodiumWildlingCameraAnimation"));
        Assert.False(screen.mainUICanvas.activeSelf);
        Assert.False(red.ssPanel.ShowOnCanvas.gameObject.activeSelf);

        // Reset shows the main UI and the status panels again and hides the screen.
        screen.Reset();
        Assert.True(screen.mainUICanvas.activeSelf);
        Assert.False(screen.gameObject.activeSelf);
        Assert.True(red.ssPanel.ShowOnCanvas.gameObject.activeSelf);
    }

    [Fact]
    public void PodiumSlowMotionSetsAndRestoresTimeScale()
    {
        Host.Reset();
        var camera = Make("Podium Camera").AddComponent<PodiumCamera>();
        // The quarter speed is applied on the next step, and time scale goes back to 1 once the
        // flag is cleared.
        camera.slowMotionTimescale = 0.25f;
        camera.isSlomotion = true;
        camera.gameObject.SetActive(true);
        Host.Step();
        Assert.Equal(0.25f, Time.timeScale);
        camera.isSlomotion = false;
        Host.Step();
        Assert.Equal(1f, Time.timeScale);
    }
}
