using System;

/// <summary>
/// A price in coins, diamonds or money; priceInLess is how much of the missing currency one
/// top-up buys.
/// </summary>
[Serializable]
public class PayConfigItem
{
    public int id;
    public int priceInCoin;
    public int priceInDiamond;
    public int priceInMoney;
    public int priceInLess;
}
