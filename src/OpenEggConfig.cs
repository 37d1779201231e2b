using System;

/// <summary>
/// Prices are "normalId,superId" pay config ids; items are "itemId_count_rate" entries.
/// </summary>
[Serializable]
public class OpenEggConfig
{
    public string normalEggPrice = "1,2";
    public string normalEggItems = "2_1000_5,71_10_3,70_1_2";
    public string superEggPrice = "2,4";
    public string superEggItems = "1_20_5,72_10_3,70_2_2";
    public string evolveEggPrice = "2,4";
    public string evolveEggItems = "101_1_1,102_1_1,103_1_1";
}
