using UnityEngine;

/// <summary>
/// A skill card in the hero's inventory.
/// </summary>
public class UISkillButton : MonoBehaviour
{
    public Card card;
    public bool isRequesting;
    [SerializeField] private GameObject _infoPanel;
    [SerializeField] private NoGoldDialog _noGoldDialog;
    [SerializeField] private SkillSelectPopup _selectPopup;

    /// <summary>
    /// Opens the popup for this button's skill.
    /// </summary>
    public void OnClick()
    {
        _selectPopup.gameObject.SetActive(true);
        _selectPopup.SetData(this, card.attachedSkill, card);
    }

    public void OnInfo()
    {
        _infoPanel.SetActive(true);
    }

    public void OnPurchase()
    {
        if (!HeroInventory.Instance().PurchaseSkill(card))
        {
            _noGoldDialog.Show();
        }
    }

    /// <summary>
    /// Equips the skill, or unequips it when it is equipped.
    /// </summary>
    public void OnEquipClick()
    {
        if (HeroInventory.Instance().IsSkillEquipped(card.attachedSkill))
        {
            HeroInventory.Instance().UnequipSkill(card.attachedSkill);
        }
        else
        {
            HeroInventory.Instance().EquipSkill(card.attachedSkill);
        }
    }
}
