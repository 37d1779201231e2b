/*
 * Root config deserialized from the petConfig XML; PetManager's loaders fill its food, config,
 * buff and skill arrays afterwards.
 */
using System;

[Serializable]
public class PetConfigs
{
    public String ServerURL;
    public int m_TotalPetCount
    {
        get
        {
            if (m_PetConfigArr != null)
                return m_PetConfigArr.Length;
            return 0;
        }
    }

    [NonSerialized]
    public PetFood[] m_PetFoodArr;
    [NonSerialized]
    public PetConfig[] m_PetConfigArr;
    [NonSerialized]
    public PetBuff[] m_PetBuffArr;
    [NonSerialized]
    public PetSkill[] m_PetSkillArr;
}
