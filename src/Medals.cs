/*
 * Shows the player's medal count and works out their league from it. Threshold values come from
 * game configuration when GameDatabase raises OnDatabaseLoaded, and SetData, run on every enable,
 * compares HeroData's medal count against them from the highest league down. Setting leagueType
 * swaps the medal icon and the translated league name together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Medals : MonoBehaviour
{
    [SerializeField] private Image _medalIcon;
    [SerializeField] private Sprite[] _medalSprites;

    [SerializeField] private TextMeshProUGUI _medalText;
    [SerializeField] private TextMeshProUGUI _leagueText;

    private LeagueType _leagueType;

    public LeagueType leagueType
    {
        get{return _leagueType;}
        set
        {
            _leagueType = value;
            // Both lookups index by the enum's integer value, so _medalSprites and LEAGUE_STRINGS
            // must list leagues in the same order as LeagueType.
            _medalIcon.sprite = _medalSprites[(int)_leagueType];
            _leagueText.text = TranslationEngine.Instance.Trans[LEAGUE_STRINGS[(int)_leagueType]];
        }
    }

    public int medals { get{return HeroData.Instance.medals;} }

    /// <summary>
    /// One minimum per league in config-key order, bronze first; until the database load overwrites
    /// them the values are whatever the inspector holds.
    /// </summary>
    [SerializeField] private int[] LEAGUE_MIN_VALUES = new int[9];

    private void Awake()
    {
        GameDatabase.OnDatabaseLoaded += PopulateLeagueMinValues;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        // get Medals
        SetData();
    }

    private void OnDestroy()
    {
        GameDatabase.OnDatabaseLoaded -= PopulateLeagueMinValues;
    }

    private static readonly string[] LEAGUE_CONFIG_KEYS = new string[]{"BRONZE_LEAGUE_MIN_MEDALS", "SILVER_LEAGUE_MIN_MEDALS", "GOLD_LEAGUE_MIN_MEDALS",
                                                                "SAPPHIRE_LEAGUE_MIN_MEDALS", "EMERALD_LEAGUE_MIN_MEDALS", "RUBY_LEAGUE_MIN_MEDALS",
                                                                "DIAMOND_LEAGUE_MIN_MEDALS", "MYSTIC_LEAGUE_MIN_MEDALS", "ONYX_LEAGUE_MIN_MEDALS"};

    private void PopulateLeagueMinValues(Dictionary<string, string> gameData)
    {
        for(int i = 0; i < LEAGUE_MIN_VALUES.Length; i++)
        {
            // Each slot is read by the key at the same index; a missing key makes the dictionary
            // indexer throw, and a value that fails to parse leaves the slot at 0 and only logs.
            if(!int.TryParse(gameData[LEAGUE_CONFIG_KEYS[i]], out LEAGUE_MIN_VALUES[i]))
            {
                Debug.Log(LEAGUE_CONFIG_KEYS[i] + " could not be parsed. This shouldn'tbe happening!");
            }
        }
    }

    public void SetData()
    {
        Debug.Log("medals = " + medals);
        _medalText.text = medals.ToString() + " <#FFFFFF>" + TranslationEngine.Instance.Trans["Medals"] + "</color>";

        // Comparisons are strictly greater than, checked from Onyx down, so a count equal to a
        // league's minimum falls into the league below; e.g. with LEAGUE_MIN_VALUES[1] at 100, 100
        // medals gives Bronze and 101 Silver. Slot 0 is never compared.
        if (medals > LEAGUE_MIN_VALUES[8])
        {
            leagueType = LeagueType.ONYX;
        }
        else if (medals > LEAGUE_MIN_VALUES[7])
        {
            leagueType = LeagueType.MYSTIC;
        }
        else if (medals > LEAGUE_MIN_VALUES[6])
        {
            leagueType = LeagueType.DIAMOND;
        }
        else if (medals > LEAGUE_MIN_VALUES[5])
        {
            leagueType = LeagueType.RUBY;
        }
        else if (medals > LEAGUE_MIN_VALUES[4])
        {
            leagueType = LeagueType.EMERALD;
        }
        else if (medals > LEAGUE_MIN_VALUES[3])
        {
            leagueType = LeagueType.SAPPHIRE;
        }
        else if (medals > LEAGUE_MIN_VALUES[2])
        {
            leagueType = LeagueType.GOLD;
        }
        else if (medals > LEAGUE_MIN_VALUES[1])
        {
            leagueType = LeagueType.SILVER;
        }
        else
        {
            leagueType = LeagueType.BRONZE;
        }

        _leagueText.text = TranslationEngine.Instance.Trans[LEAGUE_STRINGS[(int)_leagueType]];
    }

    public static readonly string[] LEAGUE_STRINGS = new string[] {"Bronze League", "Silver League", "Gold League",
                                                                "Sapphire League", "Emerald League", "Ruby League",
                                                                "Diamond League", "Mystic League", "Onyx League"};
}
