/*
 * Builds one hero's card collections from server card data. InitCards keeps the responses bound to
 * heroId and converts each one through DataFormatToCard, dropping skill cards whose skill lookup
 * returns null. It then calls SetCardData to rebuild the derived lists: class skill cards, and one
 * group per item card made of that item card followed by the skills bound to its item category.
 * heroId must be set before InitCards runs, and the properties return the stored lists themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beebyte.Obfuscator;
using Newtonsoft.Json.Utilities;
using UnityEngine;

[Serializable]
[Skip]
public class HeroCards
{
    /// <summary>
    /// Compared with each card's heroBindId, and also with weaponBindId when choosing class cards.
    /// </summary>
    public int heroId;
    private List<Card> _cards;
    
    private List<Card> _classCards;
    private List<List<Card>> _itemAndBindCards;
    private List<Item> _weapons;

    /// <summary>
    /// hero all cards
    /// </summary>
    public List<Card> Cards
    {
        get { return _cards; }
    }
    
    /// <summary>
    /// Class cards
    /// </summary>
    public List<Card> ClassCards
    {
        get { return _classCards; }
    }
    
    /// <summary>
    /// Weapons and there binds cards
    /// </summary>
    public List<List<Card>> ItemAndBindCards
    {
        get
        {
            return _itemAndBindCards;
        }
    }
    
    /// <summary>
    /// Weapons cards only
    /// </summary>
    public List<Item> Weapons
    {
        get
        {
            
            return _weapons;
        }
    }
    
    /// <summary>
    /// Get only weapons cards
    /// </summary>
    public List<Card> WeaponCards
    {
        get
        {
            // SetCardData always adds the item card first in each group, so this yields the item
            // cards in the same order as Weapons.
            return _itemAndBindCards.Select(list => list[0]).ToList();
        }
    }

    /// <summary>
    /// init all cards
    /// </summary>
    public void InitCards(CardsAllDataResponse[] cardsData)
    {
        _cards = new List<Card>();
        // Responses bound to other heroes are skipped, and a null result from DataFormatToCard is
        // not added.
        for (int i = 0; i < cardsData.Length; i++)
        {
            if (cardsData[i].heroBindId == heroId)
            {
                Card card = DataFormatToCard(cardsData[i]);
                if (card != null)
                {
                    _cards.Add(card); 
                }
            }
        }
        SetCardData();
    }

    /// <summary>
    /// Resets every card's level to forceLevel (0 by default) and its count to 0; it needs _cards,
    /// which InitCards creates.
    /// </summary>
    public void InitCardsLevel(int forceLevel = 0)
    {
        for (int i = 0; i < _cards.Count; i++)
        {
            _cards[i].level = forceLevel;
            _cards[i].count = 0;
        }
    }

    /// <summary>
    /// Create class and weapon cards lists
    /// </summary>
    public void SetCardData()
    {
        _classCards = new List<Card>();
        for (int i = 0; i < _cards.Count; i++)
        {
            // With heroId 3, for example, a skill bound to hero 3 becomes a class card only when
            // its weaponBindId is 0 or 3; other skills can still join weapon groups below.
            if (_cards[i].cardType == Card.CardType.Skill && _cards[i].heroBindId == heroId)
            {
                if (_cards[i].weaponBindId == heroId ||_cards[i].weaponBindId == 0)
                {
                    _classCards.Add(_cards[i]);
                }
            }
        }

        _itemAndBindCards = new List<List<Card>>();
        _weapons = new List<Item>();
        for (int i = 0; i < _cards.Count; i++)
        {
            if (_cards[i].cardType == Card.CardType.Item )
            {
                List<Card> itemAndBind = new List<Card>();
                itemAndBind.Add(_cards[i]);
                
                // attachedItem stays null when the item lookup found no match, so Weapons can hold
                // null entries, and that group then gets no bound skills.
                _weapons.Add(_cards[i].attachedItem);
                for (int j = 0; j < _cards.Count; j++)
                {
                    // Skills are matched by the item's categoryId, so one skill can join several
                    // groups and can also be a class card.
                    if (_cards[j].cardType == Card.CardType.Skill && _cards[i].attachedItem != null && _cards[j].weaponBindId == _cards[i].attachedItem.gameData.categoryId)
                    {
                        itemAndBind.Add(_cards[j]);
                    }
                }
                
                _itemAndBindCards.Add(itemAndBind);
            }
        }
    }
    
    /// <summary>
    /// Convert webserver data to Card
    /// </summary>
    public static Card DataFormatToCard(CardsAllDataResponse cardData)
    {
        Card card = new Card();
        card.cardId = cardData.cardId;
        // Every cardType string other than "item" becomes Skill.
        card.cardType = cardData.cardType == "item" ? Card.CardType.Item : Card.CardType.Skill;
        card.cardName = cardData.cardName;
        card.attachmentId = cardData.attachmentId;
        card.rarityLevel = cardData.rarityLevel;
        card.weaponBindId = cardData.weaponBindId;
        card.heroBindId = cardData.heroBindId;
        card.maxLevel = cardData.maxLevel;
        card.worn = cardData.worn;
        card.skillPoints = cardData.skillPoints;
        card.count = cardData.count;
        card.upgradeCount = cardData.upgradeCount;
        card.upgradeCost = cardData.upgradeCost;
        card.level = cardData.level;
        card.nextAttachmentId = cardData.nextAttachmentId;
        int index;
        if (card.cardType == Card.CardType.Item)
        {
            Debug.LogWarning("Search Item = " + cardData.attachmentId);
            // Searches the item's upgrade chain for the entry whose itemId equals attachmentId;
            // with no match, attachedItem stays unset and the card is still returned.
            Item[] items = DatabaseContainer.Instance.ItemDB.GetAllUpgradeItems(cardData.attachmentId);
            Debug.LogWarning("Seraching Items in: " + items.Length);
            index = items.IndexOf(itm => itm.gameData.itemId == cardData.attachmentId);
            if (index >= 0)
            {
                card.attachedItem = items[index];
                Debug.LogWarning("=============== Found Item " + items[index].gameData.itemId);
            }
        }
        else
        {
            Skill[] skills = DatabaseContainer.Instance.SkillDB.GetAllUpgradeSkills(cardData.attachmentId);
            // Only the skill branch returns null, and InitCards then leaves the card out.
            if (skills == null)
                return null;
            Debug.LogWarning("Seraching Skills in: " + skills.Length);
            index = skills.IndexOf(skill => skill.skillData.id == cardData.attachmentId);
            if (index >= 0)
            {
                card.attachedSkill = skills[index];
                Debug.LogWarning("=============== Found Item " + skills[index].skillData.id);
            }
        }
        return card;
    }
}
