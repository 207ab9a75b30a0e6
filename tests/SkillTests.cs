/*
 * Plays two skills through the simulated host and checks the scene after each step. The catapult
 * cast swaps the camera and hides the controls, drops one boulder per touch, then restores
 * everything. The bombardment damages only enemies within its radius on a timer and cleans up its
 * effects at the end.
 */
using System.Linq;
using PunTeams;
using UnityEngine;
using Xunit;
using static Scene;

public class SkillTests
{
    /// <summary>
    /// The renderer lets Live find copies of this object.
    /// </summary>
    static GameObject Prefab(string name) => new GameObject(name).AddComponent<MeshRenderer>().gameObject;

    /// <summary>
    /// Counts only spawned copies, which the engine names with a "(Clone)" suffix, never the
    /// template itself.
    /// </summary>
    static MeshRenderer[] Live(string name) => Object.FindObjectsOfType<MeshRenderer>().Where(r => r.name == name + "(Clone)").ToArray();

    [Fact]
    public void CatapultDropsAProjectilePerTouchWhileTheOverviewIsOpen()
    {
        Managers();
        var buttons = new GameObject("Buttons");
        // Buttons and joysticks share one object, so hiding either shows up as buttons.activeSelf.
        UIManager.Instance.Set("buttons", new[] { buttons }).Set("joysticks", new[] { buttons });
        var camera = Make("Camera").AddComponent<HeroCamera>();
        camera.gameObject.SetActive(true);
        var hero = Hero(Team.red, 1);
        camera.followTarget = hero.transform;
        var catapult = hero.gameObject.AddComponent<CatapultFire>()
            .Set("fireObject", Prefab("Boulder")).Set("explosionPrefab", Prefab("Blast"))
            .Set("cameraPos", new Vector3(0, 30, 0)).Set("touchAmount", 0f).Set("spawnOffset", new Vector3(0, 20, 0));
        // One step lets the new components run their start-up before the cast.
        Host.Step();

        hero.CastSkill(catapult);
        Assert.True(hero.characterAnimator.GetBool("Casting"));
        Assert.False(buttons.activeSelf);
        Assert.Equal("CatapultCamAnchor", camera.followTarget.name);
        EasyTouch.TouchDown(new Vector2(4, 7));
        Host.Step();
        // Just after the touch the boulder is still near its spawn height, 20 above the ground
        // with spawnOffset (0, 20, 0).
        Assert.True(Live("Boulder").Single().transform.position.y > 15);
        Host.Run(1.1f);
        // Touch (4, 7) lands at world (4, 0, 7): screen x and y become ground x and z.
        Assert.Equal(new Vector3(4, 0, 7), Live("Boulder").Single().transform.position);
        Assert.Equal(new Vector3(4, 0, 7), Live("Blast").Single().transform.position);

        Host.Run(4f);
        Assert.Empty(Live("Boulder"));
        Assert.Same(hero.transform, camera.followTarget);
        Assert.True(buttons.activeSelf);
        Assert.False(hero.characterAnimator.GetBool("Casting"));
        // A touch after the cast ends must spawn nothing.
        EasyTouch.TouchDown(new Vector2(1, 1));
        Host.Step();
        Assert.Empty(Live("Boulder"));
    }

    [Fact]
    public void BombardmentHitsEnemiesInItsRadiusEachIntervalUntilItEnds()
    {
        Managers();
        // The local player shares the caster's team, so red heroes count as friends.
        PhotonNetwork.player.SetTeam(Team.red);
        var caster = Hero(Team.red, 1);
        var enemy = Hero(Team.blue, 2, new Vector3(10, 0, 0), bot: true);
        // The friend stands one unit from the target, well inside the radius, so only its team
        // spares it.
        var friend = Hero(Team.red, 3, new Vector3(10, 0, 1), bot: true);
        // Twenty units away, far is outside the radius.
        var far = Hero(Team.blue, 4, new Vector3(20, 0, 0), bot: true);
        var bombardment = caster.gameObject.AddComponent<Bombardment>().Set("fxPrefab", Prefab("Arrows"));
        bombardment.skill = new Skill { skillData = new SkillData { duration = 6, skillDamage = 25 } };
        bombardment.telegraphColor = Color.green;
        Host.Step();

        caster.CastSkill(bombardment, null, new Vector3(10, 0, 0));
        // The cast does not hold the caster in a casting state.
        Assert.False(caster.ActiveCastInstance.isCasting);
        var telegraph = Find<Projector>("Telegraph");
        Assert.Equal(new Vector3(10, 0, 0), telegraph.transform.position);
        Assert.Equal(Color.green, telegraph.material.color);
        Assert.Single(Live("Arrows"));
        Host.Run(2.6f);
        // One hit: 120 - 25 = 95.
        Assert.Equal(95, enemy.CurrentHealth);
        Host.Run(5.1f);
        // Three hits in all: 120 - 3 × 25 = 45.
        Assert.Equal(45, enemy.CurrentHealth);
        Assert.Equal(120, friend.CurrentHealth);
        Assert.Equal(120, far.CurrentHealth);
        Assert.False(telegraph.gameObject.activeSelf);
        Assert.Empty(Live("Arrows"));
    }
}
