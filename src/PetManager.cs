/*
 * Central singleton for pet data and progression: Initialize loads the XML root config and the
 * food, buff, skill and per-pet config lists, then builds one PetAttribute per config. Most
 * queries accept either a pet id or a pet item id, turning item ids into pet ids by subtracting
 * PetItemID.Pet1. Feeding, levelling and evolution read a pet's level from its Item in
 * ItemManager, change levels through ItemManager, keep experience and evolution level in
 * PetAttribute and persist them with Save. Lookups need LoadData to have run, since the config and
 * attribute arrays are filled there.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Object = UnityEngine.Object;

public class PetManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and returned by SharedPetManager, so it is null until a PetManager has awoken,
    /// and the last one to awake replaces any earlier one.
    /// </summary>
    protected static PetManager m_Instance = null;


    public  PetConfigs m_PetConfigs;
    public  PetAttribute[] m_PetAttributeArr;

    /// <summary>
    /// Always stored as a pet id; SetSelectedPetId converts item ids before storing.
    /// </summary>
    private int m_SelectedPetId;

    /// <summary>
    /// Mirrors the saved "lyfisloadpet" flag: LoadData reads it and the IsPetAtlasLoad setter
    /// writes it back.
    /// </summary>
    private bool isPetAtlasLoaded = false;
    /// <summary>
    /// Persisted under "showPetId"; reads -1 when nothing was saved, and the setter flushes
    /// PlayerPrefs at once.
    /// </summary>
    public  int m_OnBoatPetId
    {
        set
        {
            PlayerUtils.Save("showPetId", value.ToString());
            PlayerPrefs.Save();
        }
        get
        {
            return int.Parse(PlayerUtils.GetString("showPetId", "-1"));
        }
    }

    public PetInf mPetInf;
    
    void Awake()
    {
        m_Instance = this;
    }


    // Use this for initialization
    public void Start()
    {
        // Keeps the manager and its loaded data alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Must run before any lookup: a null interface is logged and replaced by DefaultPetInfImpl,
    /// then loading starts.
    /// </summary>
    public void Initialize(PetInf inf)
    {
        if (inf == null)
        {
            Debug.LogError("需要提供一个实现接口(PetInf)来完成必要的特殊操作");
            mPetInf = new DefaultPetInfImpl();
        }
        else
        {
            mPetInf = inf;
        }

        // The coroutine is started by its name, so renaming LoadData breaks this call; all work
        // before its first yield runs synchronously inside StartCoroutine.
        StartCoroutine("LoadData");
    }

    public IEnumerator LoadData()
    {
        Debug.Log("LoadData");

        int curPetLoadType = -1;
        // A missing or unparsable value leaves -1, which counts as not loaded; only 1 marks the
        // atlas as loaded.
        int.TryParse(PlayerUtils.GetString("lyfisloadpet", "-1"), out curPetLoadType);
        isPetAtlasLoaded = curPetLoadType == 1;

        XmlSerializer ser = new XmlSerializer(typeof(PetConfigs));
        TextAsset txa = Resources.Load("data/petConfig", typeof(TextAsset)) as TextAsset;
        MemoryStream ms = new MemoryStream(txa.bytes);
        XmlTextReader reader = new XmlTextReader(ms);
        // A null resolver keeps the reader from fetching external DTDs or entities referenced by
        // the XML.
        reader.XmlResolver = null;
        m_PetConfigs = (PetConfigs)ser.Deserialize(reader);

        // Order matters: m_PetConfigs must exist before these loaders write its arrays, and the
        // model and reward managers start only after configs and attributes are built.
        LoadPetFoodList();
        LoadPetBuffList();
        LoadPetSkillList();
        LoadPetConfigList();
        PetModelManager.SharedPetModelManager().Initialize();
        PetRewardManager.SharedPetRewardManager().Initialize();
        yield return 0;
        
    }

    public bool IsPetAtlasLoad
    {
        get
        {
            return isPetAtlasLoaded;
        }
        set
        {
            isPetAtlasLoaded = value;
            PlayerUtils.Save("lyfisloadpet", value ? "1" : "0");
        }
    }

    public static PetManager SharedPetManager()
    {
        return m_Instance;
    }

    public void SetSelectedPetId(int petId)
    {
        if (petId >= (int)PetItemID.Pet1)
        {
            petId -= (int)PetItemID.Pet1;
        }
        m_SelectedPetId = petId;
    }

    public int GetSelectedPetId()
    {
        return m_SelectedPetId;
    }

    public int GetPetItemId(PetAttribute petAttr)
    {
        return GetPetItemId(petAttr.m_Config.m_PetId);
    }

    /**
     * 宠物ID 转 宠物ItemID
     */
    public int GetPetItemId(int petID)
    {
        if (petID >= (int)PetItemID.Pet1)
        {
            return petID;
        }
        return petID + (int)PetItemID.Pet1;
    }

    public Item GetPetItem(PetAttribute petAttr)
    {
        return GetPetItem(petAttr.m_Config.m_PetId);
    }

    public Item GetPetItem(int petId)
    {
        return ItemManager.instance.GetItem(GetPetItemId(petId));
    }
  /**
   * 主要检测是否为宠物类型的物品。
   * 目前我们系统中所有宠物ITEM的ID都是从31开始，以48结束
   * 如果没有返回-1
   */
    public int TryConvertToPetId(int itemId)
    {
        // Unlike the plain subtractions elsewhere, this also rejects ids at or beyond PetMax.
        if (itemId >= (int)PetItemID.Pet1 && itemId < (int)PetItemID.PetMax)
        {
            return itemId - (int)PetItemID.Pet1;
        }
        else { return -1; }
    }

    public PetAttribute GetCurPetAttribute()
    {
        return GetPetAttribute(m_SelectedPetId);
    }

    /// <summary>
    /// Linear search by each attribute's config pet id; returns null when none matches.
    /// </summary>
    public PetAttribute GetPetAttribute(int id)
    {
        if (id >= (int)PetItemID.Pet1)
        {
            // item id equals pet id + 31

            id -= (int)PetItemID.Pet1;
        }

        foreach (PetAttribute petAttr in m_PetAttributeArr)
        {
            if (petAttr.m_Config.m_PetId == id)
                return petAttr;
        }

        return null;
    }

    public PetConfig GetCurPetConfig(int petId)
    {
        return GetPetConfig(m_SelectedPetId);
    }

    /// <summary>
    /// Same id normalization and linear search as GetPetAttribute, over the config array; null when
    /// no config has that id.
    /// </summary>
    public PetConfig GetPetConfig(int petId)
    {
        if (petId >= (int)PetItemID.Pet1)
        {
            petId -= (int)PetItemID.Pet1;
        }

        foreach (PetConfig petConfig in m_PetConfigs.m_PetConfigArr)
        {
            if (petConfig.m_PetId == petId)
                return petConfig;
        }

        return null;
    }

    /// <summary>
    /// Finds the buff whose m_Id equals the pet config's m_BuffId; the config is looked up again on
    /// each pass, and null comes back when no buff has that id.
    /// </summary>
    public PetBuff GetPetBuff(int petId)
    {
        if (petId >= (int)PetItemID.Pet1)
        {
            petId -= (int)PetItemID.Pet1;
        }
        
        foreach (PetBuff petBuff in m_PetConfigs.m_PetBuffArr)
        {
            if (petBuff.m_Id == GetPetConfig(petId).m_BuffId)
                return petBuff;
        }

        return null;
    }

    /// <summary>
    /// Same lookup as GetPetBuff, matching skills against the config's m_SkillId.
    /// </summary>
    public PetSkill GetPetSkill(int petId)
    {
        if (petId >= (int)PetItemID.Pet1)
        {
            petId -= (int)PetItemID.Pet1;
        }

        foreach (PetSkill petSkill in m_PetConfigs.m_PetSkillArr)
        {
            if (petSkill.m_Id == GetPetConfig(petId).m_SkillId)
                return petSkill;
        }

        return null;
    }

    /// <summary>
    /// Matches on the derived m_FoodId (item id minus Fish1), not on the item id.
    /// </summary>
    public PetFood GetPetFoodByFoodId(int foodId)
    {
        foreach (PetFood petFood in m_PetConfigs.m_PetFoodArr)
        {
            if (petFood.m_FoodId == foodId)
                return petFood;
        }
        return null;
    }

    public PetFood GetPetFoodByItemId(int foodItemId)
    {
        foreach (PetFood petFood in m_PetConfigs.m_PetFoodArr)
        {
            if (petFood.m_ItemId == foodItemId)
                return petFood;
        }
        return null;
    }

    public Item GetPetFoodItem(PetFood food)
    {
        return GetPetFoodItem(food.m_FoodId);
    }

    public Item GetPetFoodItem(int foodId)
    {
        // The food id is mapped back to the food's item id before asking ItemManager.
        return ItemManager.instance.GetItem(GetPetFoodByFoodId(foodId).m_ItemId);
    }

    /// <summary>
    /// Reads the pet's m_FoodPackByLevel entry for a 1-based level and turns "itemId_count" into a
    /// FoodPack: level 3 picks index 2, and "72_5" gives food item 72 with count 5. Levels beyond
    /// the table fall back to the last entry with a warning; level must be at least 1.
    /// </summary>
    public FoodPack GetPetFoodPack(int petId, int level)
    {
        PetFood[] petFoodArr = m_PetConfigs.m_PetFoodArr;
        if (petFoodArr.Length > 0)
        {
            PetConfig cfg = GetPetConfig(petId);
            String[] foodItem = cfg.m_FoodPackByLevel.Split(',');
            String foodString = null;
            if (level > foodItem.Length)
            {
                Debug.LogWarning("[PetManager.GetFoodPackByLevel]: level does not match foodPackByLevel pet ID: " + petId);
                foodString = foodItem[foodItem.Length - 1];
            }
            else
            {
                foodString = foodItem[level - 1];
            }
            String[] foodVal = foodString.Split('_');
            // Convert.ToInt32 accepts surrounding whitespace, so the line breaks and indentation
            // inside the config strings parse cleanly.
            int foodId = System.Convert.ToInt32(foodVal[0]);
            int foodNum = System.Convert.ToInt32(foodVal[1]);
            return new FoodPack(foodId, foodNum);
        }
        else
        {
            Debug.LogError("[PetManager.GetFoodByLevel]: No pet food in pet food list");
            return null;
        }
    }

    public FeedResult FeedCurrentPet()
    {
        return FeedPet(m_SelectedPetId);
    }

    /// <summary>
    /// Consumes the food pack for the pet's current level and turns its experience into levels. It
    /// refuses while the pet sits at the next evolution step's required level, or at max level with
    /// full experience, and returns InsufficientFood when the items cannot be used.
    /// </summary>
    public FeedResult FeedPet(int petId)
    {
        if (petId >= (int)PetItemID.Pet1)
        {
            petId -= (int)PetItemID.Pet1;
        }

        Item pet = PetManager.SharedPetManager().GetPetItem(petId);
        PetAttribute petAttr = GetPetAttribute(petId);
        PetEvolutionData evoData = PetManager.SharedPetManager().GetNextPetEvoData(petId, petAttr.m_EvoLevel);
        if (evoData != null && pet.Level == evoData.m_RequiredLevel) // pet level is DOUBLE-LIMITED by EVOLUTION
        {
            return FeedResult.EvoLimited;
        }

        // Max-level pets are stored with exp equal to the last threshold, which this check
        // recognises.
        if (pet.Level == petAttr.m_Config.m_MaxLevel && petAttr.m_Exp == petAttr.m_Config.m_ExpByLevel[pet.Level - 1])
        {
            return FeedResult.ReachToMaxLevel;
        }

        FoodPack foodPack = GetPetFoodPack(petId, pet.Level);
        if (UseItem(foodPack.mFood.m_ItemId, foodPack.mCount))
        {
            // Gain is food exp times count, e.g. five foods of 100 exp add 500.
            petAttr.m_Exp += foodPack.mFood.m_Exp * foodPack.mCount;        

            // Each pass pays the current level's threshold and levels up once. With thresholds
            // 100, 200, 300, level 1 and 500 exp: 500-100=400 gives level 2, 400-200=200 gives
            // level 3, and 200<300 stops. The threshold index comes from pet.Level, read again
            // after each upgrade.
            while (petAttr.m_Exp >= petAttr.m_Config.m_ExpByLevel[pet.Level - 1])
            {
                petAttr.m_Exp -= petAttr.m_Config.m_ExpByLevel[pet.Level - 1];
                if (petAttr.m_Exp >= 0)
                {
                    ItemManager.instance.UpgradeItem(pet.itemId,1);
                }
                else
                {
                    petAttr.m_Exp += petAttr.m_Config.m_ExpByLevel[pet.Level - 1];
                }
                // When a further evolution step exists, levelling stops at its required level with
                // exp reset to 0, so the EvoLimited check blocks more feeding until the pet
                // evolves.
                if(evoData != null)
                {
                    if(pet.Level >= evoData.m_RequiredLevel)
                    {
                        ItemManager.instance.UpgradeItemTo(pet.itemId, evoData.m_RequiredLevel);
                        petAttr.m_Exp = 0;
                        break;
                    }
                }
                
                // Overshooting the max level clamps back to it and fills exp to that level's
                // threshold, the state the ReachToMaxLevel check detects.
                if (pet.Level > petAttr.m_Config.m_MaxLevel)
                {
                    ItemManager.instance.UpgradeItemTo(pet.itemId, petAttr.m_Config.m_MaxLevel);
                    petAttr.m_Exp = petAttr.m_Config.m_ExpByLevel[pet.Level - 1];
                    break;
                }
            }

            // Saved only after the food was used; a failed UseItem leaves the attribute untouched.
            petAttr.Save();
        }
        else
        {
            return FeedResult.InsufficientFood;
        }

        return FeedResult.Success;
    }

    public int CurPetLevelUpTo(int level)
    {
        return PetLevelUpTo(GetSelectedPetId(), level);
    }

    /// <summary>
    /// Only raises the level, clamped to m_MaxLevel, and resets exp to 0; a lower or equal target
    /// changes nothing. Returns the level read from the item afterwards.
    /// </summary>
    public int PetLevelUpTo(int petId, int level)
    {
        if (petId >= (int)PetItemID.Pet1)
        {
            petId -= (int)PetItemID.Pet1;
        }

        Item pet = PetManager.SharedPetManager().GetPetItem(petId);
        PetAttribute petAttr = GetPetAttribute(petId);

        if (pet.Level < level)
        {
            if (level > petAttr.m_Config.m_MaxLevel)
            {
                ItemManager.instance.UpgradeItemTo(pet.itemId, petAttr.m_Config.m_MaxLevel);
            }
            else
            {
                ItemManager.instance.UpgradeItemTo(pet.itemId, level);
            }
            petAttr.m_Exp = 0;
            petAttr.Save();
        }

        return pet.Level;
    }

    /// <summary>
    /// Evolution levels start at 1, and entry curEvoLevel-1 holds the requirement for reaching
    /// curEvoLevel+1. With the default "5_1, ..." and curEvoLevel 1, entry "5_1" means pet level 5
    /// and count 1 for evolution level 2. Returns null from m_MaxEvoLevel on, where no step is
    /// left.
    /// </summary>
    public PetEvolutionData GetNextPetEvoData(int petId, int curEvoLevel)
    {
        if (petId >= (int)PetItemID.Pet1)
        {
            petId -= (int)PetItemID.Pet1;
        }

        PetConfig cfg = GetPetConfig(petId);

        if (curEvoLevel < cfg.m_MaxEvoLevel)
        {
            String[] evoData = cfg.m_EvolutionByLevel.Split(',');
            String evoString = evoData[curEvoLevel - 1];
            String[] evoVal = evoString.Split('_');
            int requiredLevel = System.Convert.ToInt32(evoVal[0]);
            int requiredCount = System.Convert.ToInt32(evoVal[1]);
            return new PetEvolutionData(curEvoLevel + 1, requiredLevel , requiredCount);
        }
        else return null;
    }

    /**
         * is current pet evolvable or not
         */
    public bool IsPetEvolvable(int petId)
    {
        if (petId >= (int)PetItemID.Pet1)
        {
            petId -= (int)PetItemID.Pet1;
        }

        Item pet = PetManager.SharedPetManager().GetPetItem(petId);
        PetAttribute petAttr = GetPetAttribute(petId);

        if (petAttr.m_EvoLevel < petAttr.m_Config.m_MaxEvoLevel)
        {
            String[] evoData = petAttr.m_Config.m_EvolutionByLevel.Split(',');
            String evoString = evoData[petAttr.m_EvoLevel - 1];
            String[] evoVal = evoString.Split('_');
            int requiredLevel = System.Convert.ToInt32(evoVal[0]);
            return pet.Level >= requiredLevel;
        }
        else return false;
    }

    /**
     * current pet evolve
     */
    public EvoResult PetEvolve(int petId, EvoMode mode)
    {

        if (petId >= (int)PetItemID.Pet1)
        {
            petId -= (int)PetItemID.Pet1;
        }

            if (!IsPetEvolvable(petId))
        {
            return EvoResult.NonQualified;
        }
        PetAttribute petAttr = GetPetAttribute(petId);

        PetEvolutionData data = GetNextPetEvoData(petId, petAttr.m_EvoLevel);

        if (EvoMode.Advanced == mode)
        {

            petAttr.m_EvoLevel++;
            petAttr.Save();

            if(  UIManager.instance.GetPanel("LevelModelResultTipPanel") != null)
            {
                // DontRequireReceiver lets the panel refresh if it handles RefreshAfterEvolve and
                // makes the call do nothing otherwise.
                UIManager.instance.GetPanel("LevelModelResultTipPanel").SendMessage("RefreshAfterEvolve", SendMessageOptions.DontRequireReceiver);
            }

            return EvoResult.Success;
        }

        //normal way
        Item frag = ItemManager.instance.GetItem((ItemID)petAttr.m_Config.upgradeFragmentId);

        // The fragment count is checked here before UseItem is called with the same number.
        if (frag.Count >= data.m_RequiredCount)
        {
            
            UseItem(frag.itemId, data.m_RequiredCount);
            petAttr.m_EvoLevel++;
            petAttr.Save();


            if (UIManager.instance.GetPanel("LevelModelResultTipPanel") != null)
            {
                UIManager.instance.GetPanel("LevelModelResultTipPanel").SendMessage("RefreshAfterEvolve", SendMessageOptions.DontRequireReceiver);
            }

            return EvoResult.Success;
        }
        else return EvoResult.InsufficientPet;
    }

    /// <summary>
    /// Jumps to max evolution and max level and sets exp to the last threshold, which FeedPet then
    /// reports as ReachToMaxLevel.
    /// </summary>
    public EvoResult PetEvolveToMax(int petId)
    {
        
        if (petId >= (int)PetItemID.Pet1)
        {
            petId -= (int)PetItemID.Pet1;
        }

        Item pet = PetManager.SharedPetManager().GetPetItem(petId);
         PetAttribute petAttr = GetPetAttribute(petId);
	    petAttr.m_EvoLevel = petAttr.m_Config.m_MaxEvoLevel;
        ItemManager.instance.UpgradeItemTo(pet.itemId, petAttr.m_Config.m_MaxLevel);
        petAttr.m_Exp = petAttr.m_Config.m_ExpByLevel[petAttr.m_Config.m_ExpByLevel.Length-1];
        petAttr.Save();

        return EvoResult.Success;
    }

    public void UpdatePetAge(PetAttribute petAttr)
{
    petAttr.m_Age = 1;
    petAttr.Save();
}

    /// <summary>
    /// Descriptions start at evolution level 2: evoLevel 2 returns entry 0, and evoLevel of 1 or
    /// less, or above desc.Length+1, gives an empty string.
    /// </summary>
    public string GetPetEvoDescription(int petId, int evoLevel)
    {
        if (petId >= (int)PetItemID.Pet1)
        {
            petId -= (int)PetItemID.Pet1;
        }

        String[] desc = GetPetConfig(petId).m_DescriptionOnEvo.Split('$');
        if (evoLevel > 1 && evoLevel <= desc.Length + 1)
        {
            return desc[evoLevel - 2].Trim();
        }
        return string.Empty;
    }

    public bool IsAllPetEvoleToMax()
    {
        // Compares every pet against the fixed value 5, not against each config's m_MaxEvoLevel.
        foreach (PetAttribute value in m_PetAttributeArr)
        {
            if (value.m_EvoLevel < 5)
            {//服务器写死
                return false;
            }
        }
        return true;
    }
    //是否集齐宠物
    public bool IsAllPetGot()
    {
        // Loop indices are treated as pet ids, so this covers pet ids 0 through count-1;
        // IsAnyPetGot does the same.
        for(int i = 0 ; i < GetPetCount() ; i++)
        {
            if(GetPetItem(i).Count == 0)
            {
                return false;
            }
        }
        return true;
    }
    //是否拥有任一宠物
    public bool IsAnyPetGot()
    {
        for (int i = 0; i < GetPetCount(); i++)
        {
            if (GetPetItem(i).Count > 0)
            {
                return true;
            }
        }
        return false;
    }
    //获得宠物数量
    public int GetPetCount()
    {
        // LoadPetConfigList creates one attribute per config, so this equals the number of
        // configs.
        return m_PetAttributeArr.Length;
    }

    private void LoadPetFoodList()
    {

        // loadConfig fills the list by reference from the named config, and the list is then
        // copied into the matching array on m_PetConfigs; the buff and skill loaders follow the
        // same pattern.
        List<PetFood> petFoodList = new List<PetFood>();
        FileUtil.loadConfig<List<PetFood>>("petFoodList", ref petFoodList);
        Debug.Log("petFood list count " + petFoodList.Count);

        m_PetConfigs.m_PetFoodArr = new PetFood[petFoodList.Count];
        for (int i = 0; i < petFoodList.Count; i++)
        {
            m_PetConfigs.m_PetFoodArr[i] = petFoodList[i];
        }
    }

    private void LoadPetConfigList()
    {

        List<PetConfig> petConfigList = new List<PetConfig>();
        FileUtil.loadConfig<List<PetConfig>>("petConfigList", ref petConfigList);
        Debug.Log("petConfig list count " + petConfigList.Count);

        m_PetConfigs.m_PetConfigArr = new PetConfig[petConfigList.Count];
        m_PetAttributeArr = new PetAttribute[petConfigList.Count];

        for (int i = 0; i < petConfigList.Count; i++)
        {
            m_PetConfigs.m_PetConfigArr[i] = petConfigList[i];

            // Turns the comma-separated threshold string into m_ExpByLevel, where index level-1 is
            // the exp needed to leave that level and the length becomes m_MaxLevel; the default
            // string gives 30 thresholds from 100 to 3000.
            String[] expByLevel = m_PetConfigs.m_PetConfigArr[i].m_StrExpByLevel.Split(',');
            m_PetConfigs.m_PetConfigArr[i].m_ExpByLevel = new int[expByLevel.Length];
            for (int j = 0; j < expByLevel.Length; j++)
            {
                m_PetConfigs.m_PetConfigArr[i].m_ExpByLevel[j] = System.Convert.ToInt32(expByLevel[j]);
            }
            
            // One attribute per config at the same index, created after that config's exp table is
            // filled.
            m_PetAttributeArr[i] = new PetAttribute(m_PetConfigs.m_PetConfigArr[i]);
        }
    }

    private void LoadPetBuffList()
    {

        List<PetBuff> petBuffList = new List<PetBuff>();
        FileUtil.loadConfig<List<PetBuff>>("petBuffList", ref petBuffList);
        Debug.Log("petBuff list count " + petBuffList.Count);

        m_PetConfigs.m_PetBuffArr = new PetBuff[petBuffList.Count];
        for (int i = 0; i < petBuffList.Count; i++)
        {
            m_PetConfigs.m_PetBuffArr[i] = petBuffList[i];
        }
    }

    private void LoadPetSkillList()
    {

        List<PetSkill> petSkillList = new List<PetSkill>();
        FileUtil.loadConfig<List<PetSkill>>("petSkillList", ref petSkillList);
        Debug.Log("petSkill list count " + petSkillList.Count);

        PetSkill petSkill = null;
        m_PetConfigs.m_PetSkillArr = new PetSkill[petSkillList.Count];
        for (int i = 0; i < petSkillList.Count; i++)
        {
            petSkill = petSkillList[i];
            // Init restores each skill's saved usable flag before the skill is stored.
            petSkill.Init();
            m_PetConfigs.m_PetSkillArr[i] = petSkill;
        }
    }

    /// <summary>
    /// Writes the current m_PetConfigs as XML to petConfig.xml under the StreamingAssets path.
    /// </summary>
    private void SerializerPetConfigs()
    {

        XmlSerializer ser = new XmlSerializer(typeof(PetConfigs));
        TextWriter writer = new StreamWriter(Application.streamingAssetsPath + "/petConfig.xml");
        ser.Serialize(writer, m_PetConfigs);
        writer.Close();

    }

    /// <summary>
    /// These item helpers forward lookups, additions, uses and clones to ItemManager.instance.
    /// </summary>
    public Item GetItemById(ItemID itemId)
    {
        return GetItemById((int)itemId);
    }

    public Item GetItemById(int itemId)
    {
        return ItemManager.instance.GetItem(itemId);
    }

    public void AddItem(Item item, int num = 1)
    {
        ItemManager.instance.AddItem(item.itemId, num);
    }

    public void AddItem(int itemId, int num = 1)
    {
        ItemManager.instance.AddItem(itemId, num);
    }

    public void AddItem(ItemID itemId, int num = 1)
    {
        ItemManager.instance.AddItem(itemId, num);
    }

    /// <summary>
    /// The UseItem overloads return ItemManager's result, which FeedPet treats as whether the items
    /// were consumed.
    /// </summary>
    public bool UseItem(Item item, int num = 1)
    {
        return ItemManager.instance.UseItem(item.itemId, num);
    }

    public bool UseItem(ItemID itemId, int num = 1)
    {
        return ItemManager.instance.UseItem((int)itemId, num);
    }

    public bool UseItem(int itemId, int num = 1)
    {
        return ItemManager.instance.UseItem(itemId, num);
    }

    public Item CloneItem(int itemId, int num = 0)
    {
        return ItemManager.instance.CloneItem(itemId, num);
    }
}
