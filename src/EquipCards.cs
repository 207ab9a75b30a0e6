/*
 * Holds one hero's cards. InitCards fills them by keeping the card data whose heroBindId matches
 * heroId, then splits them into item and skill lists. After that, the skill list changes through
 * the add and remove calls. Until InitCards runs, all lists are null, so calls that read them
 * throw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
[Beebyte.Obfuscator.Skip]
public class EquipCards {
	public int heroId;

	List<Card> _cards;

	List<Card> _itemCards;
	List<Card> _skillCards;

    public EquipCards() {
        
    }


	public List<Card> Cards {
		get {
			return _cards;
		}
	}

	public List<Card> ItemCards {
		get {
			return _itemCards;
		}
	}

	public Card WepCard {
		get {
			// Treats the first item card as the weapon, so it throws if no item card was loaded.
			return _itemCards [0];
		}
	}

	public List<Card> SkillCards {
		get {
			return _skillCards;
		}
	}

	public void InitCards(CardsAllDataResponse[] cardsData) {
		_cards = new List<Card> ();
		for (int i = 0; i < cardsData.Length; i++) {
			if (cardsData [i].heroBindId == heroId) {
				_cards.Add (HeroCards.DataFormatToCard (cardsData [i]));
			}
		}
		_itemCards = new List<Card> ();
		_skillCards = new List<Card> ();
		// Cards of any other type stay only in _cards.
		foreach (var card in _cards) {
			if (card.cardType == Card.CardType.Item) {
				_itemCards.Add (card);
			} else if (card.cardType == Card.CardType.Skill) {
				_skillCards.Add (card);
			}
		}
	}

	public Skill[] GetEquipSkills() {
		var skills = new List<Skill> ();
		_skillCards.ForEach (card => skills.Add (card.attachedSkill));
		return skills.ToArray ();
	}

	public bool AddEquipSkill(Skill skill) {
		// At most three skills may be equipped, so a fourth returns false before any lookup.
		if (_skillCards.Count >= 3) {
			return false;
		}
		// The card is looked up among all of this hero's cards by its attached skill; if none
		// matches, nothing is added and false returned.
		Card card = HeroInventory.Instance ().GetAllHeroCards (heroId).Cards.Find (skillCard => skillCard.attachedSkill == skill);
		if (card == null) {
			return false;
		}
		_skillCards.Add (card);
		return true;
	}

	public bool RemoveEquipSkill(Skill skill) {
		if (_skillCards.Count == 0) {
			return false;
		}
		// Removes every card with this skill and returns true whenever the list was non-empty,
		// even if nothing matched.
		_skillCards.RemoveAll (card => card.attachedSkill == skill);
		return true;
	}

	public Item[] GetEquipItems() {
		var itm = new List<Item> ();
		_itemCards.ForEach (card => itm.Add (card.attachedItem));
		return itm.ToArray ();
	}
}
