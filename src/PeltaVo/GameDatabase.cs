using System;
using BestHTTP;

namespace PeltaVo
{
    /// <summary>
    /// REST helper for the game backend.
    /// </summary>
    public static class GameDatabase
    {
        public static void Get(string path, OnRequestFinishedDelegate callback)
        {
            new HTTPRequest(new Uri(path), HTTPMethods.Get, callback).Send();
        }
    }
}
