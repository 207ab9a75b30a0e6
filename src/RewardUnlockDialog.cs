/*
 * Fills the reward dialog with experience, coins, rubies and a comma-separated list of the cards
 * and other obtainables given, and shows or hides it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RewardUnlockDialog : MonoBehaviour
{
    [SerializeField] private Text _expText;
    [SerializeField] private Text _coinsText;
    [SerializeField] private Text _rubiesText;
    [SerializeField] private Text _cardsText;

    /// <summary>
    /// cards holds the copies given of each card in cardIds; either may be null.
    /// </summary>
    public void SetData(int exp, int coins, int rubies, int[] cards, string[] cardIds, Obtainables[] obtainables)
    {
        _expText.text = exp.ToString();
        _coinsText.text = coins.ToString();
        _rubiesText.text = rubies.ToString();
        // Pairs ids with counts by position, and Zip stops at the shorter array: ids {"a","b"}
        // with counts {3} give only "a x3".
        var given = cards == null || cardIds == null ? Enumerable.Empty<string>() : cardIds.Zip(cards, (id, count) => id + " x" + count);
        if (obtainables != null)
        {
            given = given.Concat(obtainables.Select(o => o.name + " x" + o.amount));
        }
        _cardsText.text = string.Join(", ", given);
    }

    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }
}
