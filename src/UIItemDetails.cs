/*
 * Fills the item panel with the translated name and description, then shows it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Info panel of one item.
/// </summary>
public class UIItemDetails : MonoBehaviour
{
    public static Color moreBonusColor = Color.green;
    public static Color lessBonusColor = Color.red;

    [SerializeField] private Text _itemName;
    [SerializeField] private Text _itemDescription;

    public void SetData(Item item)
    {
        // Name and description are keys into the translations; a key missing from Trans throws
        // KeyNotFoundException.
        _itemName.text = TranslationEngine.Instance.Trans[item.gameData.itemName];
        _itemDescription.text = TranslationEngine.Instance.Trans[item.gameData.description];
        gameObject.SetActive(true);
    }
}
