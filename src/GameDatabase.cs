/*
 * Holds game settings as a static string-to-string map loaded from the backend, and fetches the
 * logged-in player's profile. UpdateGameDataFromLogin replaces the whole map on an OK response,
 * sets HasLoaded and then fires OnDatabaseLoaded, which components such as HealthSpawner use to
 * read their values. GetGameData reads single keys, and IsCompatible checks versions against one
 * of them. Request failures end as red UI notifications rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PeltaVo;

using Newtonsoft.Json;
using BestHTTP;

public static class GameDatabase
{
    /// <summary>
    /// Starts as an empty lambda, so it can be invoked without a null check when nobody has
    /// subscribed.
    /// </summary>
    public static Action<Dictionary<string, string>> OnDatabaseLoaded = d => { };

    /// <summary>
    /// Empty until the first successful load, so before then GetGameData throws
    /// KeyNotFoundException for every key.
    /// </summary>
    private static Dictionary<string, string> gameData = new Dictionary<string, string>();
    public static bool HasLoaded = false;

    /// <summary>
    /// Backend address, set by GAME_BACKEND_URL when a run points it elsewhere.
    /// </summary>
    private static string BackendUrl
    {
        get { return Environment.GetEnvironmentVariable("GAME_BACKEND_URL") ?? "https://api.game-backend.example/"; }
    }

    


    public static bool IsCompatible(string myVersion, string otherVersion)
    {
        string groups = GetGameData("COMPATIBILITY_GROUPS");
        // Both versions must be listed in the same '_'-separated group of ','-separated versions.
        string[] compat = groups.Split('_');
        // Example: groups "1.0,1.1_2.0" make 1.0 and 1.1 compatible but not 1.0 and 2.0. A version
        // must match a listed entry exactly.
        foreach (var s in compat)
        {
            string[] versions = s.Split(',');
            if (versions.Contains(myVersion) && versions.Contains(otherVersion))
            {
                return true;
            }
        }

        Debug.Log(myVersion + " not compatible with " + otherVersion);
        return false;
    }

    public static void UpdateGameDataFromLogin(bool startup = false)
    {
        string path = BackendUrl + "game/configs/all";
        PeltaVo.GameDatabase.Get(path, (req, resp) =>
        {
            if (req.Exception == null)
            {
                if (resp.Message == "OK")
                {
                    Debug.Log("Get Game Database Successful! " + resp.DataAsText);
                    gameData = JsonConvert.DeserializeObject<Dictionary<string, string>>(resp.DataAsText);
                    HasLoaded = true;

                    // The version check runs only on the startup call, after the new map is in
                    // place and before subscribers are notified.
                    if(startup)
                    { 
                         LoginSceneController.Instance.CheckVersion();
                    }

                    OnDatabaseLoaded(gameData);

                }
                else
                {
                    // Non-OK responses are parsed as ErrorResponse. One with no message is dropped
                    // without a notification.
                    var error = JsonConvert.DeserializeObject<ErrorResponse>(resp.DataAsText);
                    if (error != null && !string.IsNullOrEmpty(error.errorMessage))
                    {
                        string errorMessage = error.errorMessage;
                        Debug.Log("Get All Game Data Failed! " + errorMessage);
                        UINotification.Add(errorMessage, Color.red);
                    }
                }
            }
            else
            {
                if(!string.IsNullOrEmpty(req.Exception.Message))
                {
                    UINotification.Add(req.Exception.Message, Color.red);
                }
            }
        });
    }

    /// <summary>
    /// The player's gold and cards; each hero the cards are bound to gets them in HeroInventory.
    /// </summary>
    public static void UpdatePlayerDataFromLogin()
    {
        PeltaVo.GameDatabase.Get(BackendUrl + "player/data", (req, resp) =>
        {
            if (req.Exception != null || resp.Message != "OK")
            {
                string errorMessage = req.Exception != null ? req.Exception.Message : JsonConvert.DeserializeObject<ErrorResponse>(resp.DataAsText)?.errorMessage;
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    UINotification.Add(errorMessage, Color.red);
                }
                return;
            }
            var player = JsonConvert.DeserializeObject<PlayerDataResponse>(resp.DataAsText);
            EraDB.GameDatabase.CurrentUserID = player.id;
            EraDB.GameDatabase.CurrentUserName = player.name;
            EraDB.GameDatabase.CurrentToken = player.token;
            FirebaseGW.AuthFirebase();
            HeroInventory.Instance().gold = player.gold;
            // Each distinct heroBindId gets one SetCards call with the full card list.
            foreach (int heroId in player.cards.Select(c => c.heroBindId).Distinct())
            {
                HeroInventory.Instance().SetCards(heroId, player.cards);
            }
        });
    }

    public static string GetGameData(string id)
    {
        // Throws KeyNotFoundException for an absent id. CapturePoint and Nexus catch it around
        // their reads.
        return gameData[id];
    }

    public static Dictionary<string, string> GetAllGameData()
    {
        // Returns the live map, not a copy. A later load replaces the field, so references taken
        // earlier keep the old contents.
        return gameData;
    }
}
