using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The player's gold, heroes and cards, and what each hero has equipped.
/// </summary>
public class HeroInventory
{
    private static HeroInventory instance;

    public static HeroInventory Instance()
    {
        return instance ?? (instance = new HeroInventory());
    }

    public int gold;
    public readonly List<int> heroes = new List<int>();
    private readonly Dictionary<int, HeroCards> _heroCards = new Dictionary<int, HeroCards>();
    private readonly Dictionary<int, EquipCards> _equipCards = new Dictionary<int, EquipCards>();

    /// <summary>
    /// Takes the hero's cards from the backend's card data; worn cards are the equipped ones.
    /// </summary>
    public void SetCards(int heroId, CardsAllDataResponse[] cardsData)
    {
        HeroCards cards = new HeroCards { heroId = heroId };
        cards.InitCards(cardsData);
        _heroCards[heroId] = cards;
        EquipCards equipped = new EquipCards { heroId = heroId };
        equipped.InitCards(cardsData.Where(c => c.worn).ToArray());
        _equipCards[heroId] = equipped;
    }

    public HeroCards GetAllHeroCards(int heroId)
    {
        return _heroCards[heroId];
    }

    public EquipCards GetEquipCards(int heroId)
    {
        return _equipCards[heroId];
    }

    private EquipCards Equipped
    {
        get { return _equipCards[HeroData.Instance.classId]; }
    }

    public Item[] EquippedItems
    {
        get { return Equipped.GetEquipItems(); }
    }

    public bool IsSkillEquipped(Skill skill)
    {
        return Equipped.GetEquipSkills().Contains(skill);
    }

    public bool EquipSkill(Skill skill)
    {
        return Equipped.AddEquipSkill(skill);
    }

    public bool UnequipSkill(Skill skill)
    {
        return Equipped.RemoveEquipSkill(skill);
    }

    /// <summary>
    /// The card takes the place of the equipped item of its category, or joins them when none is.
    /// </summary>
    public void EquipItem(Card card)
    {
        int index = Equipped.ItemCards.FindIndex(c => c.attachedItem.gameData.categoryId == card.attachedItem.gameData.categoryId);
        if (index >= 0)
        {
            Equipped.ItemCards[index] = card;
        }
        else
        {
            Equipped.ItemCards.Add(card);
        }
    }

    public bool Spend(int amount)
    {
        if (gold < amount)
        {
            return false;
        }
        gold -= amount;
        return true;
    }

    /// <summary>
    /// Turns the card holding the item into its next item for that item's upgrade cost; false without
    /// enough gold. The worn copy and the hero's weapon lists follow the card.
    /// </summary>
    public bool UpgradeItem(Item item)
    {
        HeroCards heroCards = GetAllHeroCards(HeroData.Instance.classId);
        Card card = heroCards.Cards.Find(c => c.attachedItem == item);
        if (card == null || item.nextItem == null || !Spend(item.nextItem.merchandiseData.upgradeCost))
        {
            return false;
        }
        card.attachedItem = item.nextItem;
        card.attachmentId = item.nextItem.gameData.itemId;
        card.level++;
        card.count -= card.upgradeCount;
        int worn = Equipped.ItemCards.FindIndex(c => c.cardId == card.cardId);
        if (worn >= 0)
        {
            Equipped.ItemCards[worn] = card;
        }
        heroCards.SetCardData();
        return true;
    }

    /// <summary>
    /// Raises a skill card one level for its cost and copies; false without enough gold.
    /// </summary>
    public bool PurchaseSkill(Card card)
    {
        if (!Spend(card.upgradeCost))
        {
            return false;
        }
        card.level++;
        card.count -= card.upgradeCount;
        return true;
    }
}
