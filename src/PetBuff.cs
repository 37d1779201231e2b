/*
 * Serializable buff config: id, description, starting bonus and bonus increment.
 */
using System;

[Serializable]
public class PetBuff {
    public int m_Id = 0;
    public String m_Description = "金币获取增加";
    public float m_InitBonus = 0.05f;
    public float m_BonusIncrement = 0.005f;
}
