/*
 * Inventory entry; ItemManager loads and saves Count and Level per player.
 */
using System;

[Serializable]
public class Item
{
    public int itemId;
    public string name;
    public string spriteName;
    public int Count;
    public int Level;
}
