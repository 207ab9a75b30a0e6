/*
 * Tests the hero screen. It covers how loaded cards split into class and weapon groups and get
 * equipped, how inventory buttons open item and skill popups, and how upgrades and purchases spend
 * gold or open a no-gold dialog. It also covers the upgrade comparison panel, buying a hero, the
 * hero description and medal leagues. The shared singletons HeroData.Instance and
 * HeroInventory.Instance() carry class, level, gold and cards between steps, so each test sets the
 * values it asserts against. Components are generally wired before their objects are activated.
 */
using System.Linq;
using GameUI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class HeroScreenTests
{
    /// <summary>
    /// Every card gets level 1 of 5, count 10, upgradeCount 10 and upgradeCost 50. The cost drives
    /// the skill purchase test: 40 gold is too little, and 60 leaves 10.
    /// </summary>
    static CardsAllDataResponse Data(int id, string type, int attachment, int weaponBind = 0, int hero = 0, bool worn = false) =>
        new CardsAllDataResponse { cardId = id, cardType = type, cardName = "card" + id, attachmentId = attachment, weaponBindId = weaponBind, heroBindId = hero, worn = worn, level = 1, maxLevel = 5, count = 10, upgradeCount = 10, upgradeCost = 50 };

    /// <summary>
    /// Sets class 0 and level 1, then loads six cards: card 1 is a worn item 101 and card 2 a worn
    /// skill 201. Cards 3 and 4 are skills bound to weapon 1, card 5 has attachment 999 and card 6
    /// is bound to hero 1.
    /// </summary>
    static HeroCards GiveCards()
    {
        HeroData.Instance.classId = 0;
        HeroData.Instance.SetLevel(1);
        HeroInventory.Instance().SetCards(0, new[]
        {
            Data(1, "item", 101, worn: true), Data(2, "skill", 201, worn: true), Data(3, "skill", 203, weaponBind: 1),
            Data(4, "skill", 204, weaponBind: 1), Data(5, "skill", 999), Data(6, "skill", 202, hero: 1),
        });
        return HeroInventory.Instance().GetAllHeroCards(0);
    }

    /// <summary>
    /// The upgrade details start hidden so a test can see an upgrade request reveal them; the
    /// button is activated only after its fields are wired.
    /// </summary>
    static UIItemButton ItemButton(Card card)
    {
        var button = Make("Item").AddComponent<UIItemButton>().Wire();
        button.card = card;
        Field<UIItemUpgradeDetails>(button, "_upgradeDetails").Wire().gameObject.SetActive(false);
        Field<UIItemDetails>(button, "_itemDetails").Wire();
        button.gameObject.SetActive(true);
        return button;
    }

    [Fact]
    public void CardsSplitIntoClassAndWeaponGroupsAndTheWornOnesAreEquipped()
    {
        var cards = GiveCards();
        // Per these asserts only skill 2 is a class card, the single weapon group holds item 1
        // with its bound skills 3 and 4, and cards 5 and 6 land in neither group.
        Assert.Equal(new[] { 2 }, cards.ClassCards.Select(c => c.cardId));
        Assert.Equal(new[] { 1, 3, 4 }, cards.ItemAndBindCards.Single().Select(c => c.cardId));
        Assert.Equal(101, cards.Weapons.Single().gameData.itemId);
        Assert.Equal(203, cards.Cards.Single(c => c.cardId == 3).attachedSkill.skillData.id);
        // InitCardsLevel sets the given level on every weapon card.
        cards.InitCardsLevel(2);
        Assert.All(cards.WeaponCards, c => Assert.Equal(2, c.level));

        // Card 1 is worn, so fetching the equip cards leaves its weapon as the only equipped item,
        // as the same object.
        var equipped = HeroInventory.Instance().GetEquipCards(0);
        Assert.Same(cards.Weapons[0], HeroInventory.Instance().EquippedItems.Single());
        Skill bind = cards.Cards[2].attachedSkill, other = cards.Cards[3].attachedSkill;
        Assert.True(equipped.AddEquipSkill(bind));
        Assert.True(HeroInventory.Instance().IsSkillEquipped(bind));
        Assert.True(equipped.AddEquipSkill(other));
        // Adding a skill that is already equipped returns false, as does adding an empty new
        // Skill; removing a skill clears IsSkillEquipped.
        Assert.False(equipped.AddEquipSkill(other));
        Assert.True(equipped.RemoveEquipSkill(bind));
        Assert.False(HeroInventory.Instance().IsSkillEquipped(bind));
        Assert.False(equipped.AddEquipSkill(new Skill()));
        // After bind is removed, the count of 2 still includes other.
        Assert.Equal(2, equipped.GetEquipSkills().Length);
    }

    /// <summary>
    /// Each item and skill button and its select popup are wired before the inventory is activated,
    /// so the buttons are complete when it goes active.
    /// </summary>
    static UIHeroInventory LoadedInventory()
    {
        Managers();
        HeroData.Instance.classId = 0;
        Make("EventSystem").AddComponent<EventSystem>().gameObject.SetActive(true);
        var inventory = Make("Inventory").AddComponent<UIHeroInventory>().Wire();
        foreach (var button in Field<UIItemButton[]>(inventory, "_itemButtons")) Field<ItemSelectPopup>(button.Wire(), "_selectPopup").Wire();
        foreach (var button in Field<UISkillButton[]>(inventory, "_skillButtons")) Field<SkillSelectPopup>(button.Wire(), "_selectPopup").Wire();
        inventory.gameObject.SetActive(true);
        return inventory;
    }

    [Fact]
    public void InventoryButtonsGetTheLoadedCardsAndOpenTheirPopups()
    {
        var inventory = LoadedInventory();
        var items = Field<UIItemButton[]>(inventory, "_itemButtons");
        var skills = Field<UISkillButton[]>(inventory, "_skillButtons");
        Assert.Equal(1500, HeroInventory.Instance().gold);
        // Only active buttons are compared, so unused slots are left out of the expected lists.
        Assert.Equal(new[] { "Iron Axe", "Leather Vest" }, items.Where(b => b.gameObject.activeSelf).Select(b => b.card.cardName));
        Assert.Equal(new[] { 201, 203, 204 }, skills.Where(b => b.gameObject.activeSelf).Select(b => b.card.attachedSkill.skillData.id));

        // Each button opens its own popup, which holds the very item or card object of that button
        // (Assert.Same), not a copy.
        items[0].OnClick();
        var itemPopup = Field<ItemSelectPopup>(items[0], "_selectPopup");
        Assert.True(itemPopup.gameObject.activeSelf);
        Assert.Same(items[0].card.attachedItem, itemPopup.item);
        skills[1].OnClick();
        var skillPopup = Field<SkillSelectPopup>(skills[1], "_selectPopup");
        Assert.True(skillPopup.gameObject.activeSelf);
        Assert.Same(skills[1].card, skillPopup._card);
    }

    [Fact]
    public void UpgradesAndEquipsKeepTheWornCardsInStep()
    {
        var inventory = LoadedInventory();
        var items = Field<UIItemButton[]>(inventory, "_itemButtons");
        var axe = items[0].card;
        // Upgrading turns item 101 into 102, and the equipped entry and the weapons list both keep
        // the same item object.
        Assert.True(HeroInventory.Instance().UpgradeItem(axe.attachedItem));
        Assert.Equal(102, HeroInventory.Instance().EquippedItems.Single().gameData.itemId);
        Assert.Same(axe.attachedItem, HeroInventory.Instance().GetAllHeroCards(0).Weapons[0]);
        items[0].OnClick();
        Assert.Same(UIHeroInventory.Instance.levelButtonSprites[2], Field<Image>(Field<ItemSelectPopup>(items[0], "_selectPopup"), "levelImage").sprite);

        // Equipping from the second item button must still leave the axe card as WepCard and bring
        // the equipped items to two.
        items[1].OnEquip(true, false);
        Assert.Same(axe, HeroInventory.Instance().GetEquipCards(0).WepCard);
        Assert.Equal(2, HeroInventory.Instance().EquippedItems.Length);

        var skill = Field<UISkillButton[]>(inventory, "_skillButtons")[0];
        // A skill purchase raises the level from 1 to 2 and brings the count to 0.
        skill.OnPurchase();
        Assert.Equal(2, skill.card.level);
        Assert.Equal(0, skill.card.count);
    }

    [Fact]
    public void ItemPopupShowsTheCardAndUpgradesOnlyWithGold()
    {
        Host.Reset();
        var cards = GiveCards();
        Make("Inventory").AddComponent<UIHeroInventory>().Wire().gameObject.SetActive(true);
        Make("EventSystem").AddComponent<EventSystem>().gameObject.SetActive(true);
        var popup = Make("Item Popup").AddComponent<ItemSelectPopup>().Wire();
        popup.gameObject.SetActive(true);
        var card = cards.Cards[0];
        var button = ItemButton(card);

        // SetData fills the slot name, attack "20", "Level 1" and the level sprite, and shows the
        // selected-upgrade marker.
        popup.SetData(button, card.attachedItem);
        Assert.Equal("Weapon", Field<Text[]>(popup, "slotNameText")[1].text);
        Assert.Equal("20", Field<TextMeshProUGUI>(popup, "attackText").text);
        Assert.Equal("Level 1", Field<TextMeshProUGUI>(popup, "levelText").text);
        Assert.Same(UIHeroInventory.Instance.levelButtonSprites[2], Field<Image>(popup, "levelImage").sprite);
        Assert.True(Field<GameObject>(popup, "selectedUpgradeGO").activeSelf);

        // Moving the selection to the button, off the popup, and stepping once closes the popup.
        EventSystem.current.SetSelectedGameObject(button.gameObject);
        Host.Step();
        Assert.False(popup.gameObject.activeSelf);

        // With 100 gold the 200 price is not met, so the no-gold dialog opens and the item stays
        // 101. With 250 gold the item becomes 102 at level 2, 250 − 200 leaves 50 gold, and the
        // details close.
        HeroInventory.Instance().gold = 100;
        popup.OnUpgrade();
        var details = Field<UIItemUpgradeDetails>(button, "_upgradeDetails");
        Assert.True(details.gameObject.activeSelf);
        details.OnUpgrade();
        Assert.True(Field<NoGoldDialog>(details, "_noGoldDialog").gameObject.activeSelf);
        Assert.Equal(101, card.attachedItem.gameData.itemId);
        HeroInventory.Instance().gold = 250;
        details.OnUpgrade();
        Assert.Equal(102, card.attachedItem.gameData.itemId);
        Assert.Equal(2, card.level);
        Assert.Equal(50, HeroInventory.Instance().gold);
        Assert.False(details.gameObject.activeSelf);
    }

    [Fact]
    public void SkillPopupTogglesEquipAndPurchasesOnlyWithGold()
    {
        Host.Reset();
        var cards = GiveCards();
        Make("Inventory").AddComponent<UIHeroInventory>().Wire().gameObject.SetActive(true);
        Make("EventSystem").AddComponent<EventSystem>().gameObject.SetActive(true);
        var popup = Make("Skill Popup").AddComponent<SkillSelectPopup>().Wire();
        var card = cards.Cards[2];
        var button = Make("Skill").AddComponent<UISkillButton>().Wire();
        button.card = card;

        // The popup is activated before SetData, and again before the second SetData, because
        // equipping closes it.
        popup.gameObject.SetActive(true);
        popup.SetData(button, card.attachedSkill, card);
        // The button text says EQUIP while the skill is unequipped and UNEQUIP once it is
        // equipped, and each click toggles the state.
        Assert.Equal("EQUIP", Field<TextMeshProUGUI>(popup, "equipText").text);
        Assert.Equal("3", popup.skillPointText.text);
        popup.OnEquipClick();
        Assert.False(popup.gameObject.activeSelf);
        Assert.True(HeroInventory.Instance().IsSkillEquipped(card.attachedSkill));
        popup.gameObject.SetActive(true);
        popup.SetData(button, card.attachedSkill, card);
        Assert.Equal("UNEQUIP", Field<TextMeshProUGUI>(popup, "equipText").text);
        Assert.Same(UIHeroInventory.Instance.levelButtonSprites[2], Field<Image>(popup, "cardLevelImage").sprite);
        popup.OnEquipClick();
        Assert.False(HeroInventory.Instance().IsSkillEquipped(card.attachedSkill));

        // The purchase cost is 50 from Data: with 40 gold the button's no-gold dialog opens, and
        // with 60 the level goes to 2 and 10 gold remains.
        HeroInventory.Instance().gold = 40;
        popup.OnPurchase();
        Assert.True(Field<NoGoldDialog>(button, "_noGoldDialog").gameObject.activeSelf);
        HeroInventory.Instance().gold = 60;
        popup.OnPurchase();
        Assert.Equal(2, card.level);
        Assert.Equal(10, HeroInventory.Instance().gold);
    }

    [Fact]
    public void UpgradeDetailsCompareTheItemWithItsNextUpgrade()
    {
        Host.Reset();
        var item = GiveCards().Weapons[0];
        var details = Make("Upgrade").AddComponent<UIItemUpgradeDetails>().Wire();
        // The slots compare the current item with its next upgrade. Damage goes from 10 to 12.01,
        // shown as "+2.01"; speed drops by 0.05, shown in lessBonusColor, while defense is shown
        // in moreBonusColor. Price is "200", and the skill-bind bonus stays hidden at hero level
        // 1.
        details.SetData(item);
        Assert.Equal(new[] { "Iron Axe", "Steel Axe" }, Field<Text[]>(details, "_itemNames").Take(2).Select(t => t.text));
        Assert.Equal("A heavier axe of steel.", Field<Text[]>(details, "_itemDescriptions")[1].text);
        Assert.Equal(new[] { "10", "12.01" }, Field<Text[]>(details, "_itemDamages").Take(2).Select(t => t.text));
        Assert.Equal("+2.01", Field<Text>(details, "_itemDamageBonus").text);
        Assert.Equal(UIItemDetails.moreBonusColor, Field<Text>(details, "_itemDefenseBonus").color);
        Assert.Equal("-0.05", Field<Text>(details, "_itemSpeedBonus").text);
        Assert.Equal(UIItemDetails.lessBonusColor, Field<Text>(details, "_itemSpeedBonus").color);
        Assert.Equal("200", Field<Text>(details, "_itemPrice").text);
        Assert.False(Field<Text>(details, "_itemSkillBindBonus").gameObject.activeSelf);

        // At hero level 3 the upgraded item shows 2 skill binds and a "+1" bonus, so the bind
        // count depends on hero level.
        HeroData.Instance.SetLevel(3);
        details.SetData(item);
        Assert.Equal("2", Field<Text[]>(details, "_itemSkillBinds")[1].text);
        Assert.Equal("+1", Field<Text>(details, "_itemSkillBindBonus").text);
    }

    [Fact]
    public void BuyHeroShowsTheClassAndBuyingCreatesItWhenGoldSuffices()
    {
        Host.Reset();
        var menu = Make("Customize").AddComponent<UIHeroCustomizeMenu>().Wire();
        menu.gameObject.SetActive(true);
        var dialog = Make("Buy").AddComponent<BuyHeroDialog>().Wire();
        HeroData.Instance.classId = 0;

        // 100 gold is under the 500 price: the dialog closes, the menu's no-gold dialog opens and
        // the class stays 0. With 600 gold, class 1 is set and added to heroes, and 100 gold is
        // left.
        HeroInventory.Instance().gold = 100;
        dialog.Show(1);
        Assert.Equal("Ranger", Field<Text>(dialog, "_charTypeText").text);
        Assert.Equal("500", Field<Text>(dialog, "_priceText").text);
        dialog.OnBuyButton();
        Assert.False(dialog.gameObject.activeSelf);
        Assert.True(Field<NoGoldDialog>(menu, "_noGoldDialog").gameObject.activeSelf);
        Assert.Equal(0, HeroData.Instance.classId);

        HeroInventory.Instance().gold = 600;
        dialog.Show(1);
        dialog.OnBuyButton();
        Assert.Equal(1, HeroData.Instance.classId);
        Assert.Contains(1, HeroInventory.Instance().heroes);
        Assert.Equal(100, HeroInventory.Instance().gold);
    }

    [Fact]
    public void HeroDescriptionShowsClassLevelAndClanAndFollowsLevelUps()
    {
        Host.Reset();
        HeroData.Instance.classId = 0;
        HeroData.Instance.level = 4;
        EraDB.GameDatabase.CurrentUserID = 7;
        EraDB.GameDatabase.CurrentUserName = "Ana";
        var inventory = Make("Inventory").AddComponent<UIHeroInventory>().Wire();
        inventory.gameObject.SetActive(true);
        var clans = Make("Clans").AddComponent<ClanManager>();
        clans.gameObject.SetActive(true);
        var description = Make("Description").AddComponent<HeroDescription>().Wire();
        description.gameObject.SetActive(true);
        // One step lets the components start; the description then shows the user name, level,
        // hero name and the no-clan text, and turns on the inventory's hero camera.
        Host.Step();

        Assert.Equal("Ana", Field<Text>(description, "_nameText").text);
        Assert.Equal("Level 4", Field<Text>(description, "_levelCharText").text);
        Assert.Equal("Grom", Field<Text>(description, "_heroNameText").text);
        Assert.Equal("Not bound to any clan!", Field<Text>(description, "_clanText").text);
        Assert.True(Field<GameObject>(inventory, "_heroCamera").activeSelf);

        // Owner 7 equals the current user ID 7, giving "Owner"; owner 8 gives "Member".
        clans.playerClan = new Clan { description = new ClanDescription { name = "Wolves", owner = 7 } };
        description.SetData();
        Assert.Equal("Wolves Owner", Field<Text>(description, "_clanText").text);
        clans.playerClan.description.owner = 8;
        description.SetData();
        Assert.Equal("Wolves Member", Field<Text>(description, "_clanText").text);
        // SetLevel alone updates the level text, with no SetData call, and the text now also
        // carries the class name.
        HeroData.Instance.SetLevel(5);
        Assert.Equal("Level 5 Barbarian", Field<Text>(description, "_levelCharText").text);
    }

    [Fact]
    public void MedalsPickTheLeagueAboveEachConfiguredThreshold()
    {
        Managers();
        var medals = Make("Medals").AddComponent<Medals>().Wire();
        medals.gameObject.SetActive(true);
        // League thresholds come from the game data loaded here. 100 medals is still Bronze and
        // 101 is Silver, so a count equal to a threshold stays in the lower league; 3001 reaches
        // Onyx.
        GameDatabase.UpdateGameDataFromLogin();
        foreach (var (count, league) in new[] { (100, "Bronze League"), (101, "Silver League"), (3001, "Onyx League") })
        {
            HeroData.Instance.medals = count;
            medals.SetData();
            Assert.Equal(league, Field<TextMeshProUGUI>(medals, "_leagueText").text);
        }
        // leagueType and the medal text keep the values from the last SetData call, 3001 medals.
        Assert.Equal(LeagueType.ONYX, medals.leagueType);
        Assert.Equal("3001 <#FFFFFF>Medals</color>", Field<TextMeshProUGUI>(medals, "_medalText").text);
    }
}
