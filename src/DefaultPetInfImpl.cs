using UnityEngine;

/// <summary>
/// The module's own PetInf, for a game that hands none in. Coins, diamonds and sounds belong to
/// no part of this module, so those calls are only logged.
/// </summary>
public class DefaultPetInfImpl : PetInf
{
    public void AddCoin()
    {
        Debug.Log("[PetInf] AddCoin");
    }

    public void AddDiamond()
    {
        Debug.Log("[PetInf] AddDiamond");
    }

    /// <summary>
    /// The callback runs only when the purchase was paid.
    /// </summary>
    public void StartPay(PetPayReason reason, int itemId, int num, CallBack_Void callBack)
    {
        PaymentManager.instance.StartBuyItem(-1, itemId, num, delegate(bool result, int param1, int param2)
        {
            if (result && callBack != null)
            {
                callBack();
            }
        });
    }

    public void ShowNoticeUI(string message, int itemId, int depth)
    {
        UIManager.instance.showAlertTip(message);
    }

    public string GetSkillName(int petId)
    {
        return PetManager.SharedPetManager().GetPetSkill(petId).m_Description;
    }

    public float GetSkillCDTime(int petid, int evoLevel)
    {
        return PetManager.SharedPetManager().GetPetAttribute(petid).GetSkillCD(evoLevel);
    }

    public void PlayTenChouStart()
    {
        Debug.Log("[PetInf] PlayTenChouStart");
    }

    public void PlayDanChouEnd()
    {
        Debug.Log("[PetInf] PlayDanChouEnd");
    }

    public void PlaySelectPet(int petId)
    {
        Debug.Log("[PetInf] PlaySelectPet " + petId);
    }
}
