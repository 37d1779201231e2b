using System;
using System.Xml.Serialization;

/// <summary>
/// A reward pack: content holds "itemId_count_rate" entries, read by Parse into items and rates.
/// </summary>
[Serializable]
public class EggRewardPack
{
    public int id;
    public string content;

    [XmlIgnore]
    public Item[] items;
    [XmlIgnore]
    public int[] rates;

    public void Parse()
    {
        string[] entries = content.Split(',');
        items = new Item[entries.Length];
        rates = new int[entries.Length];
        for (int i = 0; i < entries.Length; i++)
        {
            string[] entry = entries[i].Split('_');
            items[i] = PetManager.SharedPetManager().CloneItem(int.Parse(entry[0]), int.Parse(entry[1]));
            rates[i] = int.Parse(entry[2]);
        }
    }
}
