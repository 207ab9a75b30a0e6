// Stand-in for the Google Analytics v4 plug-in: not its maker's code. Nothing is sent; it records the
// session and the screens logged.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public bool sessionStarted;
    public readonly List<string> screens = new List<string>();

    public void StartSession() => sessionStarted = true;
    public void LogScreen(string title) => screens.Add(title);
}
