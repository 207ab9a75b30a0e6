/*
 * Shows an item next to its next upgrade tier and lets the player buy that upgrade. SetData fills
 * paired UI arrays, slot 0 for the current item and slot 1 for the next. It writes translated
 * names, icons, required levels, stats and skill-bind counts, then shows signed bonus labels only
 * for stats that change. The chosen item stays in a field so that OnUpgrade, called later, can
 * pass it to the hero inventory, so SetData must run before OnUpgrade.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIItemUpgradeDetails : MonoBehaviour
{
    /// <summary>
    /// Each array holds two entries: index 0 shows the current item and index 1 its next tier.
    /// </summary>
    [SerializeField] private Text[] _itemNames;
    [SerializeField] private Image[] _itemIcons;
    [SerializeField] private Text[] _itemLevels;
    [SerializeField] private Text[] _itemDescriptions;
    [SerializeField] private Text[] _itemDamages;
    [SerializeField] private Text[] _itemDefenses;
    [SerializeField] private Text[] _itemSpeeds;
    [SerializeField] private Text[] _itemSkillBinds;

    /// <summary>
    /// Single labels that show the signed change from current to next tier; each stays hidden
    /// unless that stat differs.
    /// </summary>
    [SerializeField] private Text _itemDamageBonus;
    [SerializeField] private Text _itemDefenseBonus;
    [SerializeField] private Text _itemSpeedBonus;
    [SerializeField] private Text _itemSkillBindBonus;
    [SerializeField] private Text _itemPrice;

    /// <summary>
    /// Set by SetData and read by UpgradeItem; the next item comes from the current item's
    /// nextItem, which must not be null.
    /// </summary>
    private Item _currentItem;
    private Item _nextItem;

    [SerializeField] private NoGoldDialog _noGoldDialog;

    public void SetData(Item current)
    {
        _currentItem = current;
        _nextItem = current.nextItem;

        // Damage and armour are rounded to two places before they are shown and before they are
        // subtracted, so the bonus matches the shown values.
        float currentDamage = (float)Math.Round(_currentItem.gameData.attackDamageItem, 2);
        float nextDamage = (float)Math.Round(_nextItem.gameData.attackDamageItem, 2);

        float currentArmour = (float)Math.Round(_currentItem.gameData.defenceBonusBaseItem, 2);
        float nextArmour = (float)Math.Round(_nextItem.gameData.defenceBonusBaseItem, 2);

        // Both tiers count their skill binds at the hero's present level.
        int currentSkillBindCount = DatabaseContainer.Instance.SkillDB.GetSkillBinds(_currentItem, HeroData.Instance.level).Count;
        int nextSkillBindCount = DatabaseContainer.Instance.SkillDB.GetSkillBinds(_nextItem, HeroData.Instance.level).Count;

        _itemNames[0].text = TranslationEngine.Instance.Trans[_currentItem.gameData.itemName];
        _itemNames[1].text = TranslationEngine.Instance.Trans[_nextItem.gameData.itemName];

        _itemIcons[0].sprite = _currentItem.merchandiseData.itemIcon;
        _itemIcons[1].sprite = _nextItem.merchandiseData.itemIcon;

        _itemLevels[0].text = _currentItem.merchandiseData.requiredLevel.ToString();
        _itemLevels[1].text = _nextItem.merchandiseData.requiredLevel.ToString();

        _itemDescriptions[0].text = TranslationEngine.Instance.Trans[_currentItem.gameData.description];
        _itemDescriptions[1].text = TranslationEngine.Instance.Trans[_nextItem.gameData.description];

        _itemDamages[0].text = currentDamage.ToString();
        _itemDamages[1].text = nextDamage.ToString();

        _itemDefenses[0].text = currentArmour.ToString();
        _itemDefenses[1].text = nextArmour.ToString();

        _itemSpeeds[0].text = _currentItem.gameData.attackSpeedBasePlusItem.ToString("0.00");
        _itemSpeeds[1].text = _nextItem.gameData.attackSpeedBasePlusItem.ToString("0.00");

        _itemSkillBinds[0].text = currentSkillBindCount.ToString();
        _itemSkillBinds[1].text = nextSkillBindCount.ToString();

        // The price shown is the next tier's upgrade cost.
        _itemPrice.text = _nextItem.merchandiseData.upgradeCost.ToString();

        // The panel keeps its state between SetData calls, so every bonus label is hidden first;
        // otherwise a label from an earlier item would stay visible.
        _itemDamageBonus.gameObject.SetActive(false);
        _itemDefenseBonus.gameObject.SetActive(false);
        _itemSpeedBonus.gameObject.SetActive(false);
        _itemSkillBindBonus.gameObject.SetActive(false);

        float diff = nextDamage - currentDamage;
        // Differences within 0.001 count as no change. Example: 10.5 to 12.25 gives +1.75 in the
        // more-bonus colour, and 12.25 to 10.5 gives -1.75 in the less-bonus colour, with the
        // minus sign coming from the format.
        if (diff < -0.001 || diff > 0.001)
        {
            _itemDamageBonus.gameObject.SetActive(true);
            if (diff > 0)
            {
                _itemDamageBonus.text = "+" + diff.ToString("0.00");
                _itemDamageBonus.color = UIItemDetails.moreBonusColor;
            }
            else
            {
                _itemDamageBonus.text = diff.ToString("0.00");
                _itemDamageBonus.color = UIItemDetails.lessBonusColor;
            }
        }

        diff = nextArmour - currentArmour;
        if (diff < -0.001 || diff > 0.001)
        {
            _itemDefenseBonus.gameObject.SetActive(true);
            if (diff > 0)
            {
                _itemDefenseBonus.text = "+" + diff.ToString("0.00");
                _itemDefenseBonus.color = UIItemDetails.moreBonusColor;
            }
            else
            {
                _itemDefenseBonus.text = diff.ToString("0.00");
                _itemDefenseBonus.color = UIItemDetails.lessBonusColor;
            }
        }

        // Speed is compared unrounded, then formatted to two places.
        float diffF = _nextItem.gameData.attackSpeedBasePlusItem - _currentItem.gameData.attackSpeedBasePlusItem;
        if (diffF < -0.001f || diffF > 0.001f)
        {
            _itemSpeedBonus.gameObject.SetActive(true);
            if (diffF > 0)
            {
                _itemSpeedBonus.text = "+" + diffF.ToString("0.00");
                _itemSpeedBonus.color = UIItemDetails.moreBonusColor;
            }
            else
            {
                _itemSpeedBonus.text = diffF.ToString("0.00");
                _itemSpeedBonus.color = UIItemDetails.lessBonusColor;
            }
        }

        // The integer skill-bind change is stored in the float diff, so any nonzero count shows,
        // formatted without decimals.
        diff = nextSkillBindCount - currentSkillBindCount;
        if (diff != 0)
        {
            _itemSkillBindBonus.gameObject.SetActive(true);
            if (diff > 0)
            {
                _itemSkillBindBonus.text = "+" + diff.ToString("0");
                _itemSkillBindBonus.color = UIItemDetails.moreBonusColor;
            }
            else
            {
                _itemSkillBindBonus.text = diff.ToString("0");
                _itemSkillBindBonus.color = UIItemDetails.lessBonusColor;
            }
        }
    }

    private void Start()
    {
        
    }

    private void Update()
    {
    }

    public void OnBack()
    {
        gameObject.SetActive(false);
    }

    public void OnUpgrade()
    {
        UpgradeItem();
    }

    public void UpgradeItem()
    {
        // A false result from the inventory opens the no-gold dialog and leaves this panel open;
        // success closes the panel.
        if (!HeroInventory.Instance().UpgradeItem(_currentItem))
        {
            _noGoldDialog.Show();
        }
        else
        {
            OnBack();
        }
    }
}
