/// <summary>
/// A pet's state, kept in player storage: exp, evolution stage (from 1) and age (0 while an egg).
/// </summary>
public class PetAttribute
{
    public PetConfig m_Config;
    public int m_Exp;
    public int m_EvoLevel;
    public int m_Age;
    /// <summary>
    /// Not saved: CheckPetUI works it out from PetManager.m_OnBoatPetId.
    /// </summary>
    public bool m_IsOnBoat;

    public PetAttribute(PetConfig config)
    {
        m_Config = config;
        // Keys follow Key, e.g. pet_exp_5 for pet id 5; a pet with nothing stored starts at exp 0,
        // evolution 1 and age 0, and a stored value that is not a number makes int.Parse throw.
        m_Exp = int.Parse(PlayerUtils.GetString(Key("exp"), "0"));
        m_EvoLevel = int.Parse(PlayerUtils.GetString(Key("evo"), "1"));
        m_Age = int.Parse(PlayerUtils.GetString(Key("age"), "0"));
    }

    private string Key(string name)
    {
        return "pet_" + name + "_" + m_Config.m_PetId;
    }

    public void Save()
    {
        PlayerUtils.Save(Key("exp"), m_Exp.ToString());
        PlayerUtils.Save(Key("evo"), m_EvoLevel.ToString());
        PlayerUtils.Save(Key("age"), m_Age.ToString());
    }

    public string GetSkillDescription()
    {
        return PetManager.SharedPetManager().GetPetSkill(m_Config.m_PetId).m_Description;
    }

    public string GetBuffDescription()
    {
        return PetManager.SharedPetManager().GetPetBuff(m_Config.m_PetId).m_Description;
    }

    public float GetSkillCD(int evoLevel)
    {
        PetSkill skill = PetManager.SharedPetManager().GetPetSkill(m_Config.m_PetId);
        // The cooldown drops by m_CDDecrement for each stage above 1: with 10 and 1.5, stage 3
        // gives 10 - 1.5 * 2 = 7.
        return skill.m_InitCD - skill.m_CDDecrement * (evoLevel - 1);
    }

    public float GetBuffBonus(int evoLevel)
    {
        PetBuff buff = PetManager.SharedPetManager().GetPetBuff(m_Config.m_PetId);
        // The bonus grows by m_BonusIncrement for each stage above 1: with 0.1 and 0.05, stage 4
        // gives 0.1 + 0.05 * 3 = 0.25.
        return buff.m_InitBonus + buff.m_BonusIncrement * (evoLevel - 1);
    }
}
