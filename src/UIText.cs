using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Floating texts over a character, such as damage taken.
/// </summary>
public class UIText : MonoBehaviour
{
    public readonly List<string> shownTexts = new List<string>();

    public void ShowText(string text)
    {
        shownTexts.Add(text);
    }

    public void Reset()
    {
        shownTexts.Clear();
    }
}
