/*
 * Loads the egg-opening configuration and reward packs into one shared OpenEggData, and opens eggs
 * by making sure a pet's model is loaded before calling back. Initialize must run after Awake has
 * registered the instance. It builds the price and item tables first, then fills in the three
 * reward pack lists. OpenEgg records the reward item, then either calls back at once or leaves the
 * callback to a coroutine that waits for the model asset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PetRewardManager : MonoBehaviour
{
    public delegate void OpenEggCallback();

    /// <summary>
    /// Set by the most recent Awake, so SharedPetRewardManager returns null until an instance has
    /// woken.
    /// </summary>
    private static PetRewardManager m_Instance;

    private OpenEggData m_OpenEggData;

    /// <summary>
    /// Set by OpenEgg before the model check, so it is ready when the callback runs on either path.
    /// </summary>
    private Item m_MostRecentRewardItem;

    private OpenEggCallback m_OpenEggCb;

    public void Awake()
    {
        m_Instance = this;
    }

    public static PetRewardManager SharedPetRewardManager()
    {
        return m_Instance;
    }

    public void Initialize()
    {
        m_OpenEggData = new OpenEggData();
        // InitOpenEggConfig replaces m_OpenEggData with a new object, so it must run before the
        // Load calls; run after them, it would drop the loaded pack lists.
        InitOpenEggConfig();
        LoadEggRewardResult();
        LoadRoleEggRewardResult();
        LoadEvolveRewardResult();
    }

    void InitOpenEggConfig()
    {
        OpenEggConfig config = new OpenEggConfig();
        FileUtil.loadConfig <OpenEggConfig> ("openEggConfig", ref config);
        m_OpenEggData = new OpenEggData();
        m_OpenEggData.mEvolveInfo = new OpenEggInfo();
        m_OpenEggData.mRole = new OpenEggInfo();
        m_OpenEggData.mPet = new OpenEggInfo();
        // The normal price and items fill mRole, the super ones fill mPet, and the evolve ones
        // fill mEvolveInfo.
        ParseOpenEggInfo(config.normalEggPrice, config.normalEggItems, ref m_OpenEggData.mRole);
        ParseOpenEggInfo(config.superEggPrice, config.superEggItems, ref m_OpenEggData.mPet);
        ParseOpenEggInfo(config.evolveEggPrice, config.evolveEggItems, ref m_OpenEggData.mEvolveInfo);
    }

    void ParseOpenEggInfo(string priceStr, string items, ref OpenEggInfo info)
    {
        // The ref argument is overwritten, so the OpenEggInfo passed in is discarded.
        info = new OpenEggInfo();
        string[] prices = priceStr.Split(',');
        info.configNormalId = int.Parse(prices[0]);
        info.configSuperId = int.Parse(prices[1]);
        string[] itemArr = items.Split(',');
        info.EggItems = new Item[itemArr.Length];
        info.EggRate = new int[itemArr.Length];
        for (int i = 0; i < itemArr.Length; i++)
        {
            // Each item token is split on underscores: the first two numbers go to CloneItem and
            // the third is the rate, so "71_2_50" gives CloneItem(71, 2) and rate 50. A token with
            // fewer than three parts throws.
            string[] itemStr = itemArr[i].Split('_');
            info.EggItems[i] = PetManager.SharedPetManager().CloneItem(int.Parse(itemStr[0]), int.Parse(itemStr[1]));
            info.EggRate[i] = int.Parse(itemStr[2]);
        }
    }

    public OpenEggData GetOpenEggData()
    {
        return m_OpenEggData;
    }

    /// <summary>
    /// import all pack from config file
    /// </summary>
    public void LoadEggRewardResult()
    {
        List<EggRewardPack> ps = new List<EggRewardPack>();
        FileUtil.loadConfig("petEggRewardPackConfig", ref ps);
        // If loadConfig leaves the list null, null is stored; otherwise every pack is parsed
        // before it is published. The other two Load methods follow the same steps.
        if (ps != null && ps.Count > 0)
        {
            for (int i = 0; i < ps.Count; i++)
            {
                ps[i].Parse();
            }
        }

        m_OpenEggData.m_eggRewardPacks = ps;
    }

    public void LoadEvolveRewardResult()
    {
        List<EggRewardPack> ps = new List<EggRewardPack>();
        FileUtil.loadConfig("evolveEggRewardPackConfig", ref ps);
        if (ps != null && ps.Count > 0)
        {
            for (int i = 0; i < ps.Count; i++)
            {
                ps[i].Parse();
            }
        }

        m_OpenEggData.m_evolveEggRewardPacks = ps;
    }

    public void LoadRoleEggRewardResult()
    {
        List<EggRewardPack> ps = new List<EggRewardPack>();
        FileUtil.loadConfig("roleEggRewardPackConfig", ref ps);
        if (ps != null && ps.Count > 0)
        {
            for (int i = 0; i < ps.Count; i++)
            {
                ps[i].Parse();
            }
        }

        m_OpenEggData.m_roleEggRewardPacks = ps;
    }

    public Item GetMostRecentRewardItem()
    {
        return m_MostRecentRewardItem;
    }

    public bool OpenEgg(int petId, OpenEggCallback callBack)
    {
        // The callback is kept in a field that LoadPet reads at its start, so each load calls back
        // its own caller.
        m_OpenEggCb = callBack;

        PetModelManager modelMgr = PetModelManager.SharedPetModelManager();
        PetAttribute attr = PetManager.SharedPetManager().GetPetAttribute(petId);
        PetManager.SharedPetManager().UpdatePetAge(attr);
        m_MostRecentRewardItem = PetManager.SharedPetManager().GetPetItem(petId);
        // An empty model slot starts an asynchronous load, and false tells the caller the callback
        // is still pending; true means the callback has already run.
        if (modelMgr.m_PetModels[petId] == null)
        {
            StartCoroutine("LoadPet", petId);
            return false;
        }
        
        if (m_OpenEggCb != null)
            m_OpenEggCb();

        return true;
    }

    private IEnumerator LoadPet(int petId)
    {
        OpenEggCallback callBack = m_OpenEggCb;
        // The callback runs only after PetModelManager's LoadPetAsset coroutine ends.
        yield return PetModelManager.SharedPetModelManager().StartCoroutine("LoadPetAsset", petId);

        if (callBack != null)
            callBack();
    }

    /// <summary>
    /// The index is stored plus 23. Each get returns the stored value minus 22 and writes that
    /// result back, so every read adds one to the stored value: with nothing stored, the default 22
    /// yields 0 and leaves 23, and the next read yields 1. Setting v makes the next read return v +
    /// 1.
    /// </summary>
    public static int CurrentEggRewardPackIndex
    {
        set
        {
            PlayerUtils.Save("c_egg_reward_pack_id", (value + 23) + "");
        }

        get
        {
            int cu = -1;
            string cur = PlayerUtils.GetString("c_egg_reward_pack_id", 22 + "");
            int.TryParse(cur, out cu);
            cu = cu + 1 - 23;

            CurrentEggRewardPackIndex = cu;
            return cu;
        }
    }

    /// <summary>
    /// Same read-and-advance scheme with offset 26 and default 25, so the first read also yields 0.
    /// </summary>
    public static int CurrentEvolveEggRewardPackIndex
    {
        set
        {
            PlayerUtils.Save("c_evolve_egg_reward_pack_id", (value + 26) + "");
        }

        get
        {
            int cu = -1;
            string cur = PlayerUtils.GetString("c_evolve_egg_reward_pack_id", 25 + "");
            int.TryParse(cur, out cu);
            cu = cu + 1 - 26;

            CurrentEvolveEggRewardPackIndex = cu;
            return cu;
        }
    }

    public static int CurrentRoleEggRewardPackIndex
    {
        set
        {
            PlayerUtils.Save("c_role_egg_reward_pack_id", (value + 23) + "");
        }

        get
        {
            int cu = -1;
            string cur = PlayerUtils.GetString("c_role_egg_reward_pack_id", 22 + "");
            int.TryParse(cur, out cu);
            cu = cu + 1 - 23;

            CurrentRoleEggRewardPackIndex = cu;
            return cu;
        }
    }

    /// <summary>
    /// Run from the inspector context menu. It overwrites the pet egg pack file with one pack (id
    /// 1) and the open-egg file with a default OpenEggConfig.
    /// </summary>
    [ContextMenu("默认十连抽配置")]
    public void CreateDefaultEggRewardPack()
    {
        List<EggRewardPack> packs = new List<EggRewardPack>();
        EggRewardPack p = new EggRewardPack();
        p.id = 1;
        p.content = "1_20_1,2_1000_1,1040_1_1,4_1_1,20_1_1,3_1_1,21_1_1,800_1_1,1150_1_1,51_1_1";
        packs.Add(p);
        FileUtil.writeConfigToFile("petEggRewardPackConfig", packs);
        FileUtil.writeConfigToFile("openEggConfig", new OpenEggConfig());
    }
}
