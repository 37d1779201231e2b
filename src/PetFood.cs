/*
 * Serializable food config: item id, experience per unit and two price strings; m_FoodId is the
 * item id offset from PetItemID.Fish1.
 */
using System;

[Serializable]
public class PetFood
{
    //服务器使用Item id

    public int m_ItemId = (int)PetItemID.Fish1;    //Item id
    public int m_Exp = 100;
    public int m_FoodId // food id
    {
        get
        {
            return m_ItemId - (int)PetItemID.Fish1;
        }
    }
    public String m_priceLess = "10_12";
    public String m_priceMore = "50_13";
}
