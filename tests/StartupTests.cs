/*
 * Checks start-up flows with the simulated host. StartUp builds the pre-game loading screen and
 * steps once; a first launch records the tutorial, plays it and fills the bar, and a later launch
 * goes to Login. The analytics test checks that the tracker finds the plugin, starts a session and
 * logs names.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartupTests
{
    static Image StartUp()
    {
        Host.Reset();
        var startup = Scene.Make("PreGameLoading");
        var fill = Scene.Ui<Image>("LoadingFill");
        // The loading screen's fill image is returned so the test can read progress.
        startup.AddComponent<PreGameLoading>().loadingCanvas = startup.AddComponent<UIMatchRecapLoading>().Set("_fill", fill);
        startup.SetActive(true);
        Host.Step();
        return fill;
    }

    [Fact]
    public void FirstLaunchPlaysTheTutorialOnceAndLaterLaunchesGoToLogin()
    {
        PlayerPrefs.DeleteAll();
        Analytics.sentEvents.Clear();
        var fill = StartUp();
        Assert.Equal(new[] { "StartedTutorialFirstOpen" }, Analytics.sentEvents);
        // The flag stored here is what sends the second launch to Login.
        Assert.Equal(1, PlayerPrefs.GetInt("playedTutorial"));
        Assert.Equal("Tutorial2v2Map", SceneManager.GetActiveScene().name);
        Host.Run(5f);
        // Five seconds in, the bar is about half full.
        Assert.InRange(fill.fillAmount, 0.45f, 0.55f);

        // PlayerPrefs and the sent events are kept between the two launches, so the second launch
        // sees the flag.
        StartUp();
        Assert.Equal(new[] { "StartedTutorialFirstOpen", "ExistingOpen" }, Analytics.sentEvents);
        Assert.Equal("Login", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AnalyticsTrackingFindsThePluginStartsTheSessionAndSendsNamesAsScreens()
    {
        Host.Reset();
        // The static reference is cleared so the tracker has to find the plugin in this scene, not
        // keep one from an earlier test.
        GoogleAnalyticsTracking.googleAnalytics = null;
        var go = Scene.Make("Analytics");
        var service = go.AddComponent<GoogleAnalyticsV4>();
        go.AddComponent<GoogleAnalyticsTracking>();
        go.SetActive(true);
        Host.Step();
        GoogleAnalyticsTracking.LogScreen("Lobby");
        GoogleAnalyticsTracking.LogEvent("MatchStarted");
        Assert.True(service.sessionStarted);
        // Events go to the same screen list as screen names.
        Assert.Equal(new[] { "Lobby", "MatchStarted" }, service.screens);
    }
}
