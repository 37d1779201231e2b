/*
 * Serializable per-pet config whose string fields hold comma-separated per-level tables that
 * PetManager parses at load time.
 */
using System;
using UnityEngine;

[Serializable]
public class PetConfig
{
    public String m_Name = "宠物名称";
    public int m_Sex = 1;
    public int m_PetId = 0;

    // 客户端Item id 公式为: servershow + 31

    // 版本
    public int m_Version = 1;

    //宠物属性
    public int m_BuffId = 0;
    public int m_SkillId = 0;

    /// <summary>
    /// One threshold per level, starting at level 1; PetManager turns it into m_ExpByLevel.
    /// </summary>
    public String m_StrExpByLevel = "100, 200, 300, 400, 500, 600, 700, 800, 900, 1000,\r\n"
            + "\t\t1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 1900, 2000,\r\n"
                    + "\t\t2100, 2200, 2300, 2400, 2500, 2600, 2700, 2800, 2900, 3000";
    // server food Item id
    public String m_FoodPackByLevel = "72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5,\r\n"
                    + "        72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5,\r\n"
                    + "        72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5";

    /// <summary>
    /// Zero until PetManager has filled m_ExpByLevel, since that array is not read from serialized
    /// data.
    /// </summary>
    public int m_MaxLevel
    {
        get
        {
            if (m_ExpByLevel != null)
                return m_ExpByLevel.Length;

            return 0;
        }
    }

    /// <summary>
    /// Each entry is "requiredLevel_count" for one evolution step, read by index evoLevel-1.
    /// </summary>
    public String m_EvolutionByLevel = "5_1, 10_1, 15_2, 20_2, 25_2";

    public String m_StrEvolutionLevelPrice = "5, 10, 15, 20, 25";
    public String m_StrEvolutionPrice = "5, 10, 15, 20, 25";

    public int m_MaxEvoLevel
    {
        get
        {
            // Entry count plus one, because evolution starts at level 1: the default five entries
            // give 6.
            if (m_EvolutionByLevel != null)
                return m_EvolutionByLevel.Split(',').Length + 1;
            return 0;
        }
    }

    public int upgradeFragmentId;

    public int payConfigId;
    

    /// <summary>
    /// '$'-separated, one text per evolution level from 2 upward.
    /// </summary>
    public String m_DescriptionOnEvo = "进化后会发生变化$ 进化后会发生变化$ 进化后会发生变化$ 进化后会发生变化$ 进化后会发生变化";

    public int m_InitLevel = 1;

    //不写
    [NonSerialized]
    public int[] m_ExpByLevel;
}
