/*
 * Tests the login configuration flow. Logging in should load the game data, check the version and
 * apply the configured values to heroes, gold, user identity and starting items. A failed request
 * should put its error in the notification text in red without dropping data loaded earlier.
 * Separate asserts pin down which version pairs count as compatible.
 */
using System;
using System.Linq;
using PunTeams;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class ConfigTests
{
    /// <summary>
    /// Builds an active notification whose _text field points at a separate text element, and
    /// returns that element so tests can read what a failed request wrote.
    /// </summary>
    static Text Notification()
    {
        var go = Make("Notification");
        var text = Ui<Text>("NotificationText");
        go.AddComponent<UINotification>().Set("_text", text);
        go.SetActive(true);
        return text;
    }

    [Fact]
    public void LoginLoadsTheConfigChecksTheVersionAndConfiguresCharacters()
    {
        Managers();
        // Loaded flag, gold and user fields are cleared first, so the asserts after the step can
        // only pass if login filled them in; max health starts at 100.
        GameDatabase.HasLoaded = false;
        HeroInventory.Instance().gold = 0;
        EraDB.GameDatabase.CurrentUserID = 0;
        EraDB.GameDatabase.CurrentUserName = EraDB.GameDatabase.CurrentToken = null;
        var hero = Hero(Team.red, 1);
        Assert.Equal(100, hero.MaxHealth);
        var login = Make("Login");
        login.AddComponent<LoginSceneController>();
        login.SetActive(true);

        // One host step runs the login controller, after which max health goes from 100 to 120,
        // gold becomes 1500 and the user becomes 7, "Ana".
        Host.Step();
        Assert.True(GameDatabase.HasLoaded);
        Assert.True(LoginSceneController.Instance.isVersionCompatible);
        Assert.Equal(120, hero.MaxHealth);
        Assert.Equal("1500", GameDatabase.GetGameData("NEXUS_HEALTH"));
        Assert.Equal(1500, HeroInventory.Instance().gold);
        Assert.Equal((7, "Ana"), (EraDB.GameDatabase.CurrentUserID, EraDB.GameDatabase.CurrentUserName));
        Assert.Equal("token-7", Firebase.Auth.FirebaseAuth.DefaultInstance.CurrentUser.UserId);
        Assert.Equal(new[] { "Leather Vest" }, HeroInventory.Instance().GetAllHeroCards(1).Weapons.Select(i => i.gameData.itemName));
    }

    [Fact]
    public void FailedRequestsShowTheirErrorInTheNotification()
    {
        Managers();
        var text = Notification();
        // A bad path prefix makes both requests fail, and the expected messages show the request
        // path appended to it: /missing/game/configs/all, then /missing/player/data.
        Environment.SetEnvironmentVariable("GAME_BACKEND_URL", Backend.Url + "missing/");
        GameDatabase.UpdateGameDataFromLogin();
        Assert.Equal("No such path: /missing/game/configs/all", text.text);
        Assert.Equal(Color.red, text.color);
        GameDatabase.UpdatePlayerDataFromLogin();
        Assert.Equal("No such path: /missing/player/data", text.text);
        Assert.Equal("Ana", EraDB.GameDatabase.CurrentUserName);

        // Port 1 on localhost gives a connection failure instead of a path error; the earlier
        // NEXUS_HEALTH value of "1500" must survive it.
        Environment.SetEnvironmentVariable("GAME_BACKEND_URL", "http://localhost:1/");
        GameDatabase.UpdateGameDataFromLogin();
        Assert.Contains("localhost", text.text);
        Assert.Equal("1500", GameDatabase.GetGameData("NEXUS_HEALTH"));
    }

    [Fact]
    public void VersionsAreCompatibleOnlyWithinOneGroup()
    {
        Managers();
        // Versions differing only in the last part match in either order, but 0.9.x against 1.0.x
        // does not.
        Assert.True(GameDatabase.IsCompatible("0.9.0", "0.9.1"));
        Assert.True(GameDatabase.IsCompatible("1.0.1", "1.0.0"));
        Assert.False(GameDatabase.IsCompatible("0.9.1", "1.0.0"));
    }
}
