/*
 * Builds a game scene in code for the tests. Managers resets the host, loads game and player data
 * through the shared backend server, and puts the match managers and a round-end screen on one
 * object. Hero adds barbarians, and Wire fills serialized reference fields. Objects are created
 * inactive and switched on only after their fields are set, so the engine's start-up calls run
 * against finished wiring.
 */
using System;
using System.Linq;
using System.Reflection;
using GameBackend;
using PunTeams;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds scene objects as the host would, inactive until the test turns them on.
/// </summary>
static class Scene
{
    /// <summary>
    /// One server for the whole test run; the assembly attribute runs tests one at a time, so no
    /// two tests touch it at once.
    /// </summary>
    public static readonly GameBackendServer Backend = new GameBackendServer();

    /// <summary>
    /// The object starts inactive, so Awake and OnEnable of anything added later wait for the
    /// caller's SetActive(true); the position is set before parenting, and SetParent keeps world
    /// position by default.
    /// </summary>
    public static GameObject Make(string name, Vector3 position = default, Transform parent = null)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = position;
        go.transform.SetParent(parent);
        return go;
    }

    /// <summary>
    /// Unlike Make, the object is active at once.
    /// </summary>
    public static T Ui<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

    /// <summary>Gives each empty serialized object field its own new object, and each array nine, as the scene file would.</summary>
    public static T Wire<T>(this T component) where T : Component
    {
        // Walks from the runtime type up to, but not including, MonoBehaviour, taking each level's
        // own declared fields so private fields of base classes are reached too.
        for (var t = component.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // For an array field, the check and the new objects use its element type.
                var type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
                // Skips fields of non-engine types and fields already set; an empty array counts
                // as unset, a non-empty one as set.
                if (!typeof(Object).IsAssignableFrom(type) || field.GetValue(component) is Object || field.GetValue(component) is Array { Length: > 0 }) continue;
                // A Sprite is new'd directly, a component type gets a fresh object carrying it,
                // and any other engine type (a Material, say) is left null.
                Func<int, object> make = i => type == typeof(Sprite) ? new Sprite()
                    : type == typeof(GameObject) ? new GameObject(field.Name + i)
                    : typeof(Component).IsAssignableFrom(type) ? new GameObject(field.Name + i).AddComponent(type) : null;
                // A single field gets index 0, so a field named icon gets an object named icon0.
                if (!field.FieldType.IsArray) { field.SetValue(component, make(0)); continue; }
                // For example, an empty Image[] named slots becomes nine objects, slots0 to
                // slots8, each with an Image.
                var array = Array.CreateInstance(type, 9);
                for (int i = 0; i < 9; i++) array.SetValue(make(i), i);
                field.SetValue(component, array);
            }
        return component;
    }

    /// <summary>A private field, as the scene's wiring or the engine sees it.</summary>
    public static T Field<T>(object owner, string field) =>
        (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

    /// <summary>
    /// FindObjectsOfType skips inactive objects, and First throws when no active component has that
    /// name.
    /// </summary>
    public static T Find<T>(string name) where T : Component => Object.FindObjectsOfType<T>().First(c => c.name == name);

    /// <summary>A fresh scene with the match's managers, the config and the player's data loaded from the backend stand-in.</summary>
    public static GameObject Managers()
    {
        // The host is reset first so objects from an earlier test are gone before new data is
        // loaded.
        Host.Reset();
        // The backend address is published through the environment before the game and player data
        // are loaded.
        Environment.SetEnvironmentVariable("GAME_BACKEND_URL", Backend.Url);
        GameDatabase.UpdateGameDataFromLogin();
        GameDatabase.UpdatePlayerDataFromLogin();
        // Everything below is added while the object is inactive, so the managers wake only at the
        // SetActive(true) at the end, with every field already set.
        var managers = Make("Managers");
        var game = managers.AddComponent<GameManager>();
        managers.AddComponent<AIPlayerManager>();
        managers.AddComponent<GameTypeManager>().GameType = GameType.OMT;
        managers.AddComponent<WaypointMap>();
        managers.AddComponent<SoundManager>();
        managers.AddComponent<TelegraphManager>();
        managers.AddComponent<UIInGameAnnouncement>().Set("_text", Ui<TextMeshProUGUI>("Announcement"));
        var ui = managers.AddComponent<UIManager>().Set("buttons", new[] { new GameObject("Attack") }).Set("joysticks", new[] { new GameObject("Move") });
        ui.ultimateButton = new GameObject("Ultimate").AddComponent<UltimateButton>().Set("_fill", Ui<Image>("UltimateFill"));
        var screen = game.roundEndScreen = Make("Round End").AddComponent<RoundEndScreen>();
        screen.mainUICanvas = new GameObject("Match UI");
        screen.cameraAnimator = screen.gameObject.AddComponent<Animator>();
        screen.canvasAnimator = new GameObject("Canvas").AddComponent<Animator>();
        screen.capitolHeroPositions = new[] { new GameObject("R1").transform, new GameObject("R2").transform };
        screen.wildlingHeroPositions = new[] { new GameObject("B1").transform, new GameObject("B2").transform };
        screen.playerOneName = Ui<TextMeshProUGUI>("One");
        screen.playerTwoName = Ui<TextMeshProUGUI>("Two");
        // The round-end screen's own object stays inactive because it came from Make.
        managers.SetActive(true);
        return managers;
    }

    /// <summary>
    /// For Team.red and id 1 the object is named "red hero 1" and the character "red 1".
    /// </summary>
    public static Barbarian Hero(Team team, int id, Vector3 position = default, bool bot = false)
    {
        var go = Make(team + " hero " + id, position);
        go.tag = "Player";
        go.layer = LayerMask.NameToLayer("Player");
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<PhotonView>();
        go.AddComponent<Animator>();
        var hero = go.AddComponent<Barbarian>().Set("characterName", team + " " + id);
        hero.team = team;
        hero.playerID = id;
        hero.isBot = bot;
        // Team, id and bot flag are set before activation so the hero's Awake and OnEnable see
        // them.
        go.SetActive(true);
        return hero;
    }
}
