/*
 * Drives the popup that opens over an item button in the hero inventory. SetData stores the button
 * and item, moves the popup onto the button and fills in the icon, the translated slot name, the
 * rounded attack value and the card level. It also shows either the equip or the equipped panels
 * and picks the selection highlight. Update keeps the popup on the button while the button moves.
 * Clicking outside the popup closes it. The info, equip and upgrade actions forward to the stored
 * button.
 */
using System.Linq;
using GameUI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemSelectPopup : MonoBehaviour, IDeselectHandler
{
    Item _item;
    UIItemButton _itemBtn;

    [SerializeField] Image icon;
    [SerializeField] GameObject selectedGO;
    [SerializeField] GameObject selectedUpgradeGO;
    [SerializeField] GameObject requestGO;
    [SerializeField] GameObject dragToolTip;

    /// <summary>
    /// SetData writes to elements 0 and 1; the same holds for each panel array below.
    /// </summary>
    [SerializeField] Text[] slotNameText;

    [SerializeField] GameObject[] infoPanel;
    [SerializeField] GameObject[] upgradePanel;

    [SerializeField] GameObject[] equipPanel;
    [SerializeField] GameObject[] equippedPanel;

    [SerializeField] private Image levelImage;
    [SerializeField] private TextMeshProUGUI levelText;
    [SerializeField] private TextMeshProUGUI attackText;

    [SerializeField] private Image bgImage;

    /// <summary>
    /// Set in SetData from whether the inventory's equipped items contain the item, then used to
    /// pick the level sprite.
    /// </summary>
    bool _isEquipped;

    public Item item
    {
        get { return _item; }
    }

    public void Awake()
    {
        ResetGameObjects();
    }

    void ResetGameObjects()
    {
    }

    public void OnEnable()
    {
    }

    public void SetData(UIItemButton itemBtn, Item itemInput)
    {
        // Makes the popup the selected UI object, so OnDeselect fires once the selection moves
        // elsewhere.
        EventSystem.current.SetSelectedGameObject(gameObject);

        _item = itemInput;
        _itemBtn = itemBtn;
        // Only x and y come from the button; the popup keeps its own z.
        transform.position = new Vector3(itemBtn.transform.position.x, itemBtn.transform.position.y, transform.position.z);

        icon.sprite = _item.merchandiseData.itemIcon;

        string slotName = DatabaseContainer.Instance.ItemDB.GetItemCategoryName(_item.gameData.categoryId);
        slotName = TranslationEngine.Instance.Trans[slotName];

        slotNameText[0].text = slotName;
        slotNameText[1].text = slotName;

        if (HeroInventory.Instance().EquippedItems.Contains(_item))
        {
            equippedPanel[0].SetActive(true);
            equipPanel[0].SetActive(false);
            equippedPanel[1].SetActive(true);
            equipPanel[1].SetActive(false);

            _isEquipped = true;
        }
        else
        {
            equipPanel[0].SetActive(true);
            equippedPanel[0].SetActive(false);
            equipPanel[1].SetActive(true);
            equippedPanel[1].SetActive(false);

            _isEquipped = false;
        }

        attackText.text = Mathf.RoundToInt(itemInput.gameData.attackDamageBasePlusItem).ToString();

        // Is 1 once the card count reaches upgradeCount (for example 10 of 10), otherwise 0 (for
        // example 5 of 10). It is used both as a sprite index and as the upgrade condition.
        int cardCount = 0;
        if (itemBtn.card.count >= itemBtn.card.upgradeCount)
        {
            cardCount = 1;
        }
        else
        {
            cardCount = 0;
        }

        // levelButtonSprites index 2 marks an equipped item, and indices 0 and 1 come from
        // cardCount.
        if (_isEquipped)
        {
            levelImage.sprite = UIHeroInventory.Instance.levelButtonSprites[2];
        }
        else
        {
            levelImage.sprite = UIHeroInventory.Instance.levelButtonSprites[cardCount];
        }

        levelText.text = TranslationEngine.Instance.Trans["Level"] + " " + itemBtn.card.level;

        // The background sprite is chosen by the current hero's classId.
        bgImage.sprite = UIHeroInventory.Instance.ItemHeroSprites[HeroData.Instance.classId];

        requestGO.SetActive(false);
        dragToolTip.SetActive(false);
        // The upgrade highlight needs enough cards and a level below maxLevel. At maxLevel the
        // plain selection is shown even with enough cards.
        ActivateSelected(cardCount == 1 && itemBtn.card.level < itemBtn.card.maxLevel);
    }

    void Update()
    {
        if (_itemBtn != null)
        {
            // Reacts only to a change in y, such as a scrolling list; x is then copied along with
            // it.
            if (_itemBtn.transform.position.y != transform.position.y)
            {
                transform.position = new Vector3(_itemBtn.transform.position.x, _itemBtn.transform.position.y, transform.position.z);
            }
        }
    }

    void ActivateTooltip()
    {
        dragToolTip.SetActive(true);
    }

    /// <summary>
    /// While the button is requesting, only requestGO is shown and the two selection objects stay
    /// as they were.
    /// </summary>
    void ActivateSelected(bool showUpgrade = false)
    {
        if (_itemBtn.isRequesting)
        {
            requestGO.SetActive(true);
        }
        else
        {
            selectedUpgradeGO.SetActive(showUpgrade);
            selectedGO.SetActive(!showUpgrade);
        }
    }

    public void OnInfo()
    {
        OnClose();
        _itemBtn.OnInfo();
    }

    public void OnEquip()
    {
        OnClose();
        _itemBtn.OnEquip(true, true);
    }

    /// <summary>
    /// Unlike info and equip, the button's upgrade runs before the popup is hidden.
    /// </summary>
    public void OnUpgrade()
    {
        _itemBtn.OnUpgrade();
        OnClose();
    }

    public void OnDeselect(BaseEventData data)
    {
        Debug.Log("OnDeselect");
        // The check runs inside a coroutine from DoAfterThisFrame rather than in the deselect
        // callback itself. If the new selection is a child of the popup, selection returns to the
        // popup. Otherwise the popup closes.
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

    public void OnClose()
    {
        gameObject.SetActive(false);
        selectedGO.transform.localScale = Vector3.one;
    }

    public void OnDestroy()
    {
    }

    /// <summary>
    /// Returns the card of the stored button, so SetData must have run first.
    /// </summary>
    public Card GetCard()
    {
        return _itemBtn.card;
    }
}
