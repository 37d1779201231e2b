/*
 * Serializable skill config whose usable flag is kept in player storage instead of the config
 * data.
 */
using System;
using UnityEngine;

[Serializable]
public class PetSkill {
    public int m_Id = 0;
    public String m_Description = "收集场景中的金币";

    public float m_InitCD = 20F;
    public float m_CDDecrement = 3F;
    public float m_Duration = 5F;
    public string skillSpriteName = "cw_fangda";
    // UI
    public int priceInDiamond = 20;
    [NonSerialized]
    private bool isUsable;
    public bool IsUsable
    {
        get
        {
            return isUsable;
        }     
        set
        {
            isUsable = value;
            // Every assignment is persisted at once, including the one Init makes.
            Save();
        }
    }

    private void Save()
    {
        PlayerUtils.Save("skill_useable_" + m_Id, isUsable ? "u_1" : "u_0");      
    }

    public void Init()
    {
        // Missing data reads as "u_0", so a skill starts unusable until set otherwise.
        string useable = PlayerUtils.GetString("skill_useable_" + m_Id, "u_0");
        IsUsable = useable == "u_1";
    }
}
