using System;
using System.Collections;
using UnityEngine;

public static class ExtensionMethods
{
    /// <summary>
    /// Coroutine that runs the action on the next frame.
    /// </summary>
    public static IEnumerator DoAfterThisFrame(this MonoBehaviour behaviour, Action action)
    {
        yield return null;
        action();
    }

    public static IEnumerator DoAfterSeconds(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
