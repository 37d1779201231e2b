/// <summary>
/// Item ids of the inventory. Pets are items 31 + pet id and foods start at 71 (PetItemID).
/// </summary>
public enum ItemID
{
    None = 0,
    Diamond = 1,
    /// <summary>
    /// The shop's diamond price is paid in it.
    /// </summary>
    VaribleItemId_Jinbi = Diamond,
    /// <summary>
    /// 金币
    /// </summary>
    VaribleItemId_YingBi = 2,
    PetNet = 70
}
