/*
 * Loads the item table once in Awake and overlays each item's count and level from player storage;
 * every change through UseItem, AddItem or the upgrade methods writes both values back at once.
 * Lookups are a linear search by id, and the ItemID overloads only cast to int.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The inventory: the item table from data/itemList, with each item's count and level as last
/// saved in player storage.
/// </summary>
public class ItemManager : MonoBehaviour
{
    public static ItemManager instance;

    private List<Item> m_Items = new List<Item>();

    void Awake()
    {
        instance = this;
        // With no data/itemList the list stays empty, so every lookup gives null.
        FileUtil.loadConfig<List<Item>>("itemList", ref m_Items);
        foreach (Item item in m_Items)
        {
            // The table's own values are the defaults, so a new player starts with the configured
            // count and level; a stored value that is not a number makes int.Parse throw.
            item.Count = int.Parse(PlayerUtils.GetString("item_count_" + item.itemId, item.Count.ToString()));
            item.Level = int.Parse(PlayerUtils.GetString("item_level_" + item.itemId, item.Level.ToString()));
        }
    }

    public Item GetItem(ItemID itemId)
    {
        return GetItem((int)itemId);
    }

    public Item GetItem(int itemId)
    {
        return m_Items.Find(item => item.itemId == itemId);
    }

    public bool UseItem(ItemID itemId, int num)
    {
        return UseItem((int)itemId, num);
    }

    public bool UseItem(int itemId, int num)
    {
        Item item = GetItem(itemId);
        // Fails with no change for an unknown id or too few items: with Count 3 and num 5 it
        // returns false.
        if (item == null || item.Count < num)
        {
            return false;
        }
        item.Count -= num;
        Save(item);
        return true;
    }

    public void AddItem(ItemID itemId, int num)
    {
        AddItem((int)itemId, num);
    }

    public void AddItem(int itemId, int num)
    {
        Item item = GetItem(itemId);
        // An unknown id is ignored with no message.
        if (item != null)
        {
            item.Count += num;
            Save(item);
        }
    }

    public void UpgradeItem(int itemId, int levels)
    {
        // For an unknown id GetItem gives null, and reading its Level throws.
        UpgradeItemTo(itemId, GetItem(itemId).Level + levels);
    }

    public void UpgradeItemTo(int itemId, int level)
    {
        Item item = GetItem(itemId);
        item.Level = level;
        Save(item);
    }

    public Item CloneItem(int itemId, int num)
    {
        Item item = GetItem(itemId);
        if (item == null)
        {
            return null;
        }
        // The copy has num as its Count and the source's Level; changing the copy leaves the
        // inventory as it is.
        return new Item { itemId = item.itemId, name = item.name, spriteName = item.spriteName, Count = num, Level = item.Level };
    }

    private void Save(Item item)
    {
        PlayerUtils.Save("item_count_" + item.itemId, item.Count.ToString());
        PlayerUtils.Save("item_level_" + item.itemId, item.Level.ToString());
    }
}
