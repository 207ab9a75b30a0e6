using System.Collections.Generic;
using Newtonsoft.Json;
using Resources.Resources;
using UnityEngine;

/// <summary>
/// The game's texts by their English key, from the Translations data file.
/// </summary>
public class TranslationEngine
{
    private static TranslationEngine instance;

    public static TranslationEngine Instance
    {
        get { return instance ?? (instance = new TranslationEngine()); }
    }

    public readonly Dictionary<string, string> Trans;

    private TranslationEngine()
    {
        Trans = JsonConvert.DeserializeObject<Dictionary<string, string>>(UnityEngine.Resources.Load<TextAsset>(ResourcePaths.Translations).text);
    }
}
