/*
 * Button for one item card: it opens the select popup, info panel or upgrade panel with the card's
 * current item, and equips the card through HeroInventory.
 */
using UnityEngine;

/// <summary>
/// An item card in the hero's inventory.
/// </summary>
public class UIItemButton : MonoBehaviour
{
    public Card card;
    public bool isRequesting;
    [SerializeField] private UIItemDetails _itemDetails;
    [SerializeField] private UIItemUpgradeDetails _upgradeDetails;
    [SerializeField] private ItemSelectPopup _selectPopup;

    /// <summary>
    /// Opens the popup for this button's item.
    /// </summary>
    public void OnClick()
    {
        _selectPopup.gameObject.SetActive(true);
        _selectPopup.SetData(this, card.attachedItem);
    }

    public void OnInfo()
    {
        _itemDetails.SetData(card.attachedItem);
    }

    /// <summary>
    /// With equip false nothing changes; showEquipped only writes a log line, whether or not
    /// equipping happened.
    /// </summary>
    public void OnEquip(bool equip, bool showEquipped)
    {
        if (equip)
        {
            HeroInventory.Instance().EquipItem(card);
        }
        if (showEquipped)
        {
            Debug.Log("Equipped " + card.cardName);
        }
    }

    public void OnUpgrade()
    {
        _upgradeDetails.gameObject.SetActive(true);
        _upgradeDetails.SetData(card.attachedItem);
    }
}
