using System;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class Item
{
    public ItemGameData gameData;
    public ItemMerchandiseData merchandiseData;
    /// <summary>
    /// The upgrade of this item; null at the end of its chain.
    /// </summary>
    [JsonIgnore] public Item nextItem;
}

[Serializable]
public class ItemGameData
{
    public int itemId;
    public int categoryId;
    public string itemName;
    public string description;
    public float attackDamageBasePlusItem;
    public float attackDamageItem;
    public float defenceBonusBaseItem;
    public float attackSpeedBasePlusItem;
    public int nextItemId;
    /// <summary>
    /// Skills this item unlocks.
    /// </summary>
    public int[] skillBinds = new int[0];
}

[Serializable]
public class ItemMerchandiseData
{
    public string icon;
    [JsonIgnore] public Sprite itemIcon;
    public int requiredLevel;
    public int upgradeCost;
}
