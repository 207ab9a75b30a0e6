/*
 * Fills the hero profile panel with the user name, level, class hero name and clan standing,
 * refreshing it each time the panel is enabled and updating the level label when HeroData reports
 * a level-up.
 */
using UnityEngine;
using UnityEngine.UI;

using GameUI;

public class HeroDescription : MonoBehaviour
{
    [SerializeField] private Text _titleText;
    [SerializeField] private Text _nameText;
    [SerializeField] private Text _levelCharText;

    [SerializeField] private Text _clanText;
    [SerializeField] private Text _clanOwnerText;

    [SerializeField] private Text _heroNameButtonText;
    [SerializeField] private Text _heroNameText;

    void Start()
    {
        HeroData.OnLevelUp += OnLevelUp;
    }
    
    /// <summary>
    /// Runs every time the panel is shown, so values changed while it was hidden are picked up.
    /// </summary>
    void OnEnable()
    {
        SetData();
        UIHeroInventory.Instance.SetCam(true);
    }

    private void OnDestroy()
    {
        HeroData.OnLevelUp -= OnLevelUp;
    }
    
    public void SetData()
    {
        CharacterData chara = DatabaseContainer.Instance.ClassDB.GetClass(HeroData.Instance.classId);

        _nameText.text = EraDB.GameDatabase.CurrentUserName;
        _levelCharText.text = "Level " + HeroData.Instance.level.ToString();

        string heroName = chara.classHeroName;
        _heroNameButtonText.text = heroName;
        _heroNameText.text = heroName;

        if(ClanManager.Instance.playerClan == null)
        {
            _clanText.text = TranslationEngine.Instance.Trans["Not bound to any clan!"];
        }
        else
        {
            // The clan name gets Owner appended when the clan's owner field equals the current
            // user's ID, otherwise Member.
            _clanText.text = (ClanManager.Instance.playerClan.description.owner == EraDB.GameDatabase.CurrentUserID)?
                                ClanManager.Instance.playerClan.description.name + " Owner" : ClanManager.Instance.playerClan.description.name + " Member";
        }
    }

    public void OnLevelUp( int newLevel)
    {
        // get character data
        CharacterData chara = DatabaseContainer.Instance.ClassDB.GetClass(HeroData.Instance.classId);
        // Uses the level passed by the event rather than reading HeroData, and adds the class name
        // to the label.
        _levelCharText.text = "Level " + newLevel + " " + chara.className;
    }
}
