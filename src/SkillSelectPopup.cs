/*
 * Drives the popup shown over a skill button. SetData stores the button, skill and card, places
 * the popup on the button and clears the state left by earlier use. It then reads the equipped
 * state from the inventory and sets the level sprite, the level text, the EQUIP or UNEQUIP label
 * and the selection highlight. Update keeps the popup on the button while the button moves. Losing
 * selection to anything outside the popup closes it. The info, purchase and equip actions forward
 * to the stored button.
 */
using GameUI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkillSelectPopup : MonoBehaviour, IDeselectHandler
{
    UISkillButton _skillBtn;

    [SerializeField] Image icon;
    [SerializeField] GameObject selectedGO;
    [SerializeField] GameObject selectedUpgradeGO;
    [SerializeField] GameObject selectedEquipSlotsGO;
    [SerializeField] GameObject requestGO;
    [SerializeField] GameObject dragToolTip;
    public Skill _item;
    /// <summary>
    /// Stored from SetData's cardInput, while the level checks and GetCard use the button's card.
    /// </summary>
    public Card _card;
    public bool equipped;
    public bool isLocked;

    [SerializeField] TextMeshProUGUI equipText;
    [SerializeField] GameObject equipButton;
    public TextMeshProUGUI skillPointText;

    [SerializeField] private TextMeshProUGUI cardLevelText;
    [SerializeField] private Image cardLevelImage;

    public int myGroupIndex = -1;

    public void SetData(UISkillButton skillBtn, Skill skillInput, Card cardInput)
    {
        EventSystem.current.SetSelectedGameObject(gameObject);

        _item = skillInput;
        _skillBtn = skillBtn;
        _card = cardInput;
        // Only x and y come from the button; the popup keeps its own z.
        transform.position = new Vector3(skillBtn.transform.position.x, skillBtn.transform.position.y, transform.position.z);

        icon.sprite = skillInput.skillData.skillIcon;
        skillPointText.text = skillInput.skillData.skillPoints.ToString();

        // Clears equipped, shows the equip button and hides the slot and request objects. This
        // must come before the equipped state is read from the inventory.
        Reset();

        equipped = HeroInventory.Instance().IsSkillEquipped(skillInput);

        // Is 1 when the card count is at least upgradeCount, otherwise 0. It also indexes
        // levelButtonSprites, where index 2 is kept for equipped skills.
        int cardCount = 0;
        if (skillBtn.card.count >= skillBtn.card.upgradeCount)
        {
            cardCount = 1;
        } else
        {
            cardCount = 0;
        }

        if (equipped)
        {
            cardLevelImage.sprite = UIHeroInventory.Instance.levelButtonSprites[2];
        }
        else
        {
            cardLevelImage.sprite = UIHeroInventory.Instance.levelButtonSprites[cardCount];
        }

        cardLevelText.text = TranslationEngine.Instance.Trans["Level"] + " " + skillBtn.card.level;

        // The button label follows the equipped state; the keys are looked up through the
        // translation table.
        if (equipped)
        {
            equipText.text = TranslationEngine.Instance.Trans["UNEQUIP"];
        }
        else
        {
            equipText.text = TranslationEngine.Instance.Trans["EQUIP"];
        }

        dragToolTip.SetActive(false);
        // The upgrade highlight needs enough cards and a level under maxLevel.
        ActivateSelected(cardCount == 1 && skillBtn.card.level < skillBtn.card.maxLevel);
    }

    void Update()
    {
        if (_skillBtn != null)
        {
            if (_skillBtn.transform.position.y != transform.position.y)
            {
                transform.position = new Vector3(_skillBtn.transform.position.x, _skillBtn.transform.position.y, transform.position.z);
            }
        }
    }

    void ActivateTooltip()
    {
    }

    void ActivateSelected(bool showUpgrade = false)
    {
        // A requesting button shows requestGO in place of either selection object.
        if (_skillBtn.isRequesting)
        {
            requestGO.SetActive(true);
        }
        else
        {
            selectedUpgradeGO.SetActive(showUpgrade);
            selectedGO.SetActive(!showUpgrade);
        }
    }

    public void Reset()
    {
        equipped = false;
        equipButton.SetActive(true);

        selectedEquipSlotsGO.SetActive(false);
        requestGO.SetActive(false);
    }


    public void SetEquip(bool equip)
    {
    }

    public void SetBuyOptions()
    {
    }

    /// <summary>
    /// Marks the skill as locked and hides the equip button until the next Reset.
    /// </summary>
    public void SetLockedOptions(bool isLevelLock)
    {
        isLocked = true;
        equipButton.SetActive(false);
    }

    public void OnInfo()
    {
        OnClose();
        _skillBtn.OnInfo();
    }

    public void OnPurchase()
    {
        OnClose();
        _skillBtn.OnPurchase();
    }

    /// <summary>
    /// The button's equip handler runs while the popup is still active, then the popup closes.
    /// </summary>
    public void OnEquipClick()
    {
        _skillBtn.OnEquipClick();
        OnClose();
    }

    public void OnDeselect(BaseEventData data)
    {
        Debug.Log("OnDeselect");

        // The check runs inside a coroutine from DoAfterThisFrame. If the selection landed on a
        // child of the popup, it is moved back to the popup so later deselects are still reported.
        // Otherwise the popup closes.
        StartCoroutine(this.DoAfterThisFrame(() =>
        {
            if (EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.transform.IsChildOf(transform))
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
            else
            {
                OnClose();
            }
        }));
    }

    /// <summary>
    /// Hides the popup and also turns off both selection objects and the tooltip, so the next
    /// SetData starts from hidden highlights.
    /// </summary>
    public void OnClose()
    {
        this.gameObject.SetActive(false);
        selectedGO.transform.localScale = Vector3.one;
        selectedGO.SetActive(false);
        selectedUpgradeGO.SetActive(false);
        dragToolTip.SetActive(false);
    }

    public Card GetCard()
    {
        return _skillBtn.card;
    }
}
