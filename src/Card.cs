using System;

/// <summary>
/// A card the player owns: an item or a skill, with its level and copies.
/// </summary>
[Serializable]
public class Card
{
    public enum CardType
    {
        Item,
        Skill
    }

    public int cardId;
    public CardType cardType;
    public string cardName;
    public int attachmentId;
    public int rarityLevel;
    public int weaponBindId;
    public int heroBindId;
    public int maxLevel;
    public bool worn;
    public int skillPoints;
    public int count;
    public int upgradeCount;
    public int upgradeCost;
    public int level;
    public int nextAttachmentId;
    public Item attachedItem;
    public Skill attachedSkill;
}

/// <summary>
/// A card as the backend sends it; cardType is "item" or "skill".
/// </summary>
[Serializable]
public class CardsAllDataResponse
{
    public int cardId;
    public string cardType;
    public string cardName;
    public int attachmentId;
    public int rarityLevel;
    public int weaponBindId;
    public int heroBindId;
    public int maxLevel;
    public bool worn;
    public int skillPoints;
    public int count;
    public int upgradeCount;
    public int upgradeCost;
    public int level;
    public int nextAttachmentId;
}
