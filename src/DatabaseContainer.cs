/*
 * Loads the hero classes, items and skills from JSON text assets under Resources when the
 * container is first used. Items and skills form upgrade chains through next-id links. Lookups
 * walk these links back to the first level and then forward, so any member of a chain returns the
 * same array. Icons are loaded while the databases are built.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Resources.Resources;
using UnityEngine;

/// <summary>
/// The game's static data: hero classes, items and skills, read from the data files under Resources.
/// </summary>
public class DatabaseContainer
{
    private static DatabaseContainer instance;

    public static DatabaseContainer Instance
    {
        // Created lazily on first access, which loads all three data files.
        get { return instance ?? (instance = new DatabaseContainer()); }
    }

    public readonly ClassDatabase ClassDB = new ClassDatabase();
    public readonly ItemDatabase ItemDB = new ItemDatabase();
    public readonly SkillDatabase SkillDB = new SkillDatabase();

    public static T Load<T>(string path)
    {
        // Resources.Load returns null for a missing asset, so reading text then throws.
        return JsonConvert.DeserializeObject<T>(UnityEngine.Resources.Load<TextAsset>(path).text);
    }
}

public class ClassDatabase
{
    private readonly CharacterData[] classes = DatabaseContainer.Load<CharacterData[]>(ResourcePaths.Classes);

    public CharacterData GetClass(int classId)
    {
        // First throws for a class id missing from the data.
        return classes.First(c => c.classId == classId);
    }
}

public class ItemDatabase
{
    private class ItemFile
    {
        public Dictionary<int, string> categories;
        public Item[] items;
    }

    private readonly ItemFile data = DatabaseContainer.Load<ItemFile>(ResourcePaths.Items);

    public ItemDatabase()
    {
        foreach (Item item in data.items)
        {
            item.merchandiseData.itemIcon = UnityEngine.Resources.Load<Sprite>(item.merchandiseData.icon);
            // Links each item to the one whose id is its nextItemId; no match leaves null, which
            // ends the chain.
            item.nextItem = data.items.FirstOrDefault(next => next.gameData.itemId == item.gameData.nextItemId);
        }
    }

    /// <summary>
    /// The whole upgrade chain that holds the item, from its first level; empty for an unknown id.
    /// </summary>
    public Item[] GetAllUpgradeItems(int itemId)
    {
        Item item = data.items.FirstOrDefault(i => i.gameData.itemId == itemId);
        if (item == null)
        {
            return new Item[0];
        }
        Item first = item;
        // Walks back through whichever item names the current one as its next. For A→B→C queried
        // at C, first becomes B and then A, and the walk stops when nothing points at A.
        for (Item previous = item; previous != null; previous = data.items.FirstOrDefault(i => i.nextItem == first))
        {
            first = previous;
        }
        List<Item> chain = new List<Item>();
        // Then walks forward from the first level, giving A, B, C.
        for (Item next = first; next != null; next = next.nextItem)
        {
            chain.Add(next);
        }
        return chain.ToArray();
    }

    public string GetItemCategoryName(int categoryId)
    {
        // The dictionary indexer throws for an unknown category id.
        return data.categories[categoryId];
    }
}

public class SkillDatabase
{
    private readonly Skill[] skills = DatabaseContainer.Load<Skill[]>(ResourcePaths.Skills);

    public SkillDatabase()
    {
        foreach (Skill skill in skills)
        {
            skill.skillData.skillIcon = UnityEngine.Resources.Load<Sprite>(skill.skillData.icon);
        }
    }

    /// <summary>
    /// The whole upgrade chain that holds the skill, from its first level; null for an unknown id.
    /// </summary>
    public Skill[] GetAllUpgradeSkills(int skillId)
    {
        Skill skill = GetSkill(skillId);
        if (skill == null)
        {
            return null;
        }
        Skill first = skill;
        // Same backward walk as for items, matching on nextSkillId instead of a linked object.
        for (Skill previous = skill; previous != null; previous = skills.FirstOrDefault(s => s.skillData.nextSkillId == first.skillData.id))
        {
            first = previous;
        }
        List<Skill> chain = new List<Skill>();
        // Stops when the next id matches no skill.
        for (Skill next = first; next != null; next = GetSkill(next.skillData.nextSkillId))
        {
            chain.Add(next);
        }
        return chain.ToArray();
    }

    /// <summary>
    /// The skills the item unlocks that a hero of the given level can use.
    /// </summary>
    public List<Skill> GetSkillBinds(Item item, int level)
    {
        // Ids that match no skill are dropped, as are skills whose required level is above the
        // hero's level.
        return item.gameData.skillBinds.Select(GetSkill).Where(s => s != null && s.skillData.requiredLevel <= level).ToList();
    }

    private Skill GetSkill(int skillId)
    {
        return skills.FirstOrDefault(s => s.skillData.id == skillId);
    }
}
