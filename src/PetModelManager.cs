/*
 * Supplies pet models for the UI and the game scene, loading per-pet assets either from Resources
 * or, in the network build, as downloaded asset bundles. One instance registers itself in Awake
 * and survives scene loads. Initialize builds the server URL and then fills four arrays, indexed
 * by 0-based pet id, with wrapper prefabs and models. Downloads run one at a time through
 * coroutines that share a single WWW request, and CancelDownLoadPetAsset stops the active one by
 * name. GetPetModel clones a wrapper prefab, attaches the model and lets PetModelCtrl pick the
 * level mesh, or returns an egg placeholder while a model is still missing.
 */
using UnityEngine; 
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 宠物模型管理器
/// </summary>
// 1.获取UI宠物的模型
// 2.获取游戏内宠物的模型

public class PetModelManager : MonoBehaviour
{
    public const string PREFAB_PATH = "Pets/";
    public const string Pet_PREFAB_PATH = PREFAB_PATH + "Prefab/";
    public const string Model_PATH = PREFAB_PATH + "Model/";
    public  string VERSION = "V1";
    /// <summary>
    /// Records which named coroutine last started a download: 1 for LoadPetAsset, 2 for
    /// InitAllPetPrefab_Cor, 0 for none. CancelDownLoadPetAsset reads it.
    /// </summary>
    private int coroutineId = 0;
    public bool isLoadLocal = false;//是否读取本地资源
    /// <summary>
    /// 服务器Url
    /// </summary>
    private string m_ServerURL = "http://res.example/u3d/GameModules/Pet/226/";
    public GameObject m_EggPrefab;//保持没变。只为兼容之前的接口实现
    public GameObject m_SuperEggPrefab;
    public GameObject m_EggShadowPrefab;
    public GameObject[] m_PetModels;
    public GameObject[] m_PetGameModels;
    public GameObject[] m_PetPrefabs;
    public GameObject[] gamePetPrefabs;
    /// <summary>
    /// Every download path shares this field. LoadModelFromWWW reads whatever request it holds, so
    /// downloads run one at a time and each is read right after its own yield.
    /// </summary>
    public WWW m_PetAssetFromWWW;//PetAssetBundle的访问句柄

    static PetModelManager m_Instance;
    public delegate void LoadModelCallBack();
    private LoadModelCallBack m_LoadModelcb;
    /// <summary>
    /// Counts the downloads finished in the current InitAllPetPrefab_Cor pass; GetLoadIndex exposes
    /// it as progress.
    /// </summary>
    private int loadIndex;
    public void Awake()
    {
        m_Instance = this;
    }

    public void Start()
    {
        Object.DontDestroyOnLoad(this);
    }
    public static PetModelManager SharedPetModelManager()
    {
        return m_Instance;
    }

    public void Initialize()
    {
        // Needs PetManager to be ready. The configured URL plus VERSION and a slash becomes the
        // prefix for every bundle file name.
        m_ServerURL = PetManager.SharedPetManager().m_PetConfigs.ServerURL;
        m_ServerURL = m_ServerURL + VERSION + "/";
        // Sets up the arrays and may start the download coroutine, so the URL is set first.
        InitPetPrefabs();
    }

    /// <summary>
    /// 初始化本地Pet产品
    /// </summary>
    private void InitPetPrefabs()
    {
        // Runs only when the array exists but is empty, so a second call or a null array changes
        // nothing. All four arrays get one slot per configured pet, indexed from 0, while resource
        // names count from 1.
        if (m_PetModels != null && m_PetModels.Length == 0)
        {
            int petCount = PetManager.SharedPetManager().m_PetConfigs.m_TotalPetCount;
            m_PetPrefabs = new GameObject[petCount];
            m_PetModels = new GameObject[petCount];
            gamePetPrefabs = new GameObject[petCount];
            m_PetGameModels = new GameObject[petCount];

            if (!isLoadLocal)//网络版
            {
                StartCoroutine("InitPetPrefab_Cor");
            }
            else//本地版
            {
                for (int i = 0; i < m_PetPrefabs.Length; i++)
                {
                    m_PetPrefabs[i] = Resources.Load(Pet_PREFAB_PATH + "Pet_UI_" + (i + 1), typeof(GameObject)) as GameObject;
                    gamePetPrefabs[i] = Resources.Load(Pet_PREFAB_PATH + "Pet_Game_" + (i + 1), typeof(GameObject)) as GameObject;
                    m_PetModels[i] = Resources.Load(Model_PATH + "Pet_UI_" + (i + 1), typeof(GameObject)) as GameObject;
                    m_PetGameModels[i] = Resources.Load(Model_PATH + "Pet_Game_" + (i + 1), typeof(GameObject)) as GameObject;
                }
            }
        }
    }

    /// <summary>
    /// 初始化Pet预制体
    /// </summary>
    /// <returns></returns>
    IEnumerator InitPetPrefab_Cor()
    {
        // Wrapper prefabs always come from Resources; only the model assets are downloaded.
        for (int i = 0; i < m_PetPrefabs.Length; i++)
        {

            m_PetPrefabs[i] = Resources.Load(Pet_PREFAB_PATH + "Pet_UI_" + (i + 1), typeof(GameObject)) as GameObject;
            gamePetPrefabs[i] = Resources.Load(Pet_PREFAB_PATH + "Pet_Game_" + (i + 1), typeof(GameObject)) as GameObject;

            // Index 0 is never downloaded: its models load from Resources and the loop moves on.
            if (i == 0)
            {//新手引导用的
                m_PetModels[i] = Resources.Load(Model_PATH + "Pet_UI_" + (i + 1), typeof(GameObject)) as GameObject;
                m_PetGameModels[i] = Resources.Load(Model_PATH + "Pet_Game_" + (i + 1), typeof(GameObject)) as GameObject;
                Resources.UnloadUnusedAssets();
                continue;
            }
            PetAttribute attr = PetManager.SharedPetManager().GetPetAttribute(i);
            // Other pets are downloaded only if their age is above zero or the atlas flag is set.
            // The rest stay null and appear as eggs in GetPetModel.
            if (attr.m_Age > 0 || PetManager.SharedPetManager().IsPetAtlasLoad)
            {
                // The config version is the cache key, so a raised version forces a new download
                // while an equal one reuses the cached bundle.
                m_PetAssetFromWWW = WWW.LoadFromCacheOrDownload(m_ServerURL + GetPetAssetBundleFileName(i), attr.m_Config.m_Version);
                yield return m_PetAssetFromWWW;
                Debug.Log(m_PetAssetFromWWW);
                LoadModelFromWWW(i);
            }
        }
    }
    /// <summary>
    /// 启动加载队列中的Pet模型
    /// </summary>
    /// <param name="petid"></param>
    public void LoadModelFromWWW(int petid)
    {
        // An empty error string means the bundle arrived, and both models are loaded by their
        // 1-based names. On error, both slots keep their previous values.
        if (string.IsNullOrEmpty(m_PetAssetFromWWW.error))
        {
            
            m_PetModels[petid] = m_PetAssetFromWWW.assetBundle.Load("Pet_UI_" + (petid + 1)) as GameObject;

            m_PetGameModels[petid] = m_PetAssetFromWWW.assetBundle.Load("Pet_Game_" + (petid + 1)) as GameObject;
        }
        else
        {
            Debug.LogError("LoadFromCache ----->" + m_ServerURL + GetPetAssetBundleFileName(petid) + " Error. " + m_PetAssetFromWWW.error);
        }
    }

    public string GetPetAssetBundleFileName(int petId)
    {
        // Ids at or above PetItemID.Pet1 are shifted back to a 0-based index, so Pet1 + 2 becomes
        // index 2 and file pet3.unity3d. The same shift opens the lookups below.
        if (petId >= (int)PetItemID.Pet1)
        {
            petId -= (int)PetItemID.Pet1;
        }
        return "pet" + (petId + 1) + ".unity3d";
    }

    public GameObject GetPetEggModel(int id)
    {
        if (id >= (int)PetItemID.Pet1)
        {
            id -= (int)PetItemID.Pet1;
        }
        // The egg prefab is loaded once and cached; null is returned if the resource is missing.
        if (m_EggPrefab == null)
        {
            m_EggPrefab = Resources.Load(PREFAB_PATH + "PetEgg", typeof(GameObject)) as GameObject;
        }
        if (m_EggPrefab != null)
        {
            GameObject eggModel = Instantiate(m_EggPrefab) as GameObject;
            eggModel.name = "PetEgg";
            Resources.UnloadUnusedAssets();
            return eggModel;
        }
        return null;
    }
    //Pet一转初始化的时候使用
    public GameObject GetPetShadowModel(int id)
    {
        if (id >= (int)PetItemID.Pet1)
        {
            id -= (int)PetItemID.Pet1;
        }
        // Loaded again on each call, from PetEgg followed by the 1-based index, and not cached.
        GameObject prefab = Resources.Load(PREFAB_PATH + "PetEgg" + (id + 1), typeof(GameObject)) as GameObject;

        GameObject eggModel = Instantiate(prefab) as GameObject;
        eggModel.name = "PetEgg";
        Resources.UnloadUnusedAssets();
        return eggModel;
    }

    //Pet二转初始化的时候使用
    public GameObject GetUIPetShadow(int id)
    {
        if (id >= (int)PetItemID.Pet1)
        {
            id -= (int)PetItemID.Pet1;
        }
        // Same as GetPetShadowModel, but uses the Pet_UI_Egg_ resources.
        GameObject prefab = Resources.Load(PREFAB_PATH + "Pet_UI_Egg_" + (id + 1), typeof(GameObject)) as GameObject;

        GameObject eggModel = Instantiate(prefab) as GameObject;
        eggModel.name = "PetEgg";
        Resources.UnloadUnusedAssets();
        return eggModel;
    }
    public GameObject GetSuperPetEggModel(int id)
    {
        if (id >= (int)PetItemID.Pet1)
        {
            id -= (int)PetItemID.Pet1;
        }
        if (m_SuperEggPrefab == null)
        {
            m_SuperEggPrefab = Resources.Load(PREFAB_PATH + "SuperEgg", typeof(GameObject)) as GameObject;
        }
        if (m_SuperEggPrefab != null)
        {
            GameObject eggModel = Instantiate(m_SuperEggPrefab) as GameObject;
            eggModel.name = "PetEgg";
            Resources.UnloadUnusedAssets();
            return eggModel;
        }
        return null;
    }
    public GameObject GetPetEggShadowModel(int id)
    {
        if (id >= (int)PetItemID.Pet1)
        {
            id -= (int)PetItemID.Pet1;
        }
        if (m_EggShadowPrefab == null)
        {
            m_EggShadowPrefab = Resources.Load(PREFAB_PATH + "PetEggShadow", typeof(GameObject)) as GameObject;
        }
        if (m_EggShadowPrefab != null)
        {
            GameObject eggModel = Instantiate(m_EggShadowPrefab) as GameObject;
            eggModel.name = "PetEgg";
            Resources.UnloadUnusedAssets();
            return eggModel;
        }
        return null;
    }
    public GameObject GetCurUIPetModel()
    {
        return GetUIPetModel(PetManager.SharedPetManager().GetSelectedPetId());
    }
    public GameObject GetUIPetModel(int id)
    {
        return GetPetModel(id);
    }
    public GameObject GetCurPetModel()
    {
        return GetPetModel(PetManager.SharedPetManager().GetSelectedPetId());
    }
    /// <summary>
    /// Gets the pet model.
    /// </summary>
    /// <returns>The pet model.</returns>
    /// <param name="id">Identifier.</param>
    /// <param name="type">Model type.</param>
    public GameObject GetPetModel(int id, ModelType type = ModelType.UI)
    {
        if (id >= (int)PetItemID.Pet1)
        {// 前31个是预设宠物
            id -= (int)PetItemID.Pet1;

        }
        PetAttribute attr = PetManager.SharedPetManager().GetPetAttribute(id);//获取宠物属性
        // A null model means its asset is not loaded yet, so an egg placeholder stands in: the UI
        // egg for ModelType.UI, the shadow egg otherwise.
        if (m_PetModels[id] == null)//当前模型对象不存在
        {
            if (type == ModelType.UI)
            {//UI面板
                return GetUIPetShadow(id);
            }
            else
            {
                return GetPetShadowModel(id);
            }

        }
        if (id >= 0 && id < m_PetModels.Length && m_PetModels[id] != null)
        {
            if (type == ModelType.UI)//UI面板显示
            {
                // The UI wrapper is cloned and the model placed under it at zero offset. AutoFit
                // then reads the wrapper's first child to find pet/levelN, so the model is
                // expected to be that child.
                GameObject petIns = Instantiate(m_PetPrefabs[id]) as GameObject;
                PetModelCtrl modelCtrl = petIns.GetComponent<PetModelCtrl>();
                GameObject model = Instantiate(m_PetModels[id]) as GameObject;
                model.transform.parent = petIns.transform;
                model = InitChildModelTransform(model);
                modelCtrl.AutoFit();
                petIns.GetComponent<PetAnimsCtrl>().Init();
                return InitUIModel(petIns);
            }
            else//游戏场景
            {
                GameObject petIns = Instantiate(gamePetPrefabs[id]) as GameObject;
                GameObject model = Instantiate(m_PetGameModels[id]) as GameObject;
                model.transform.parent = petIns.transform;
                model = InitChildModelTransform(model);
                // SendMessage calls AutoFit on every component of the game wrapper's root that
                // defines it, without naming a component type.
                petIns.SendMessage("AutoFit");
                return petIns;

            }
        }
        return null;
    }
    GameObject InitChildModelTransform(GameObject model)
    {
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
        model.transform.localScale = Vector3.one;
        return model;
    }
    public GameObject InitUIModel(GameObject model)
    {
        // Expects the model under child 0 and shows its cushion mesh when one is present.
        Transform cushion = model.transform.GetChild(0).FindChild("cushion");
        if (cushion != null)
        {
            cushion.GetComponent<MeshRenderer>().enabled = true;
        }
        if (model != null) GameUtil.SetGameObjectLayer(model, LayerMask.NameToLayer("UI"));
        return model;
    }

    // 为Level界面获取宠物模型
    public GameObject GetPetModelInLevel(int id, ModelType type = ModelType.UI)
    {
        if (id >= (int)PetItemID.Pet1)
        {// 前31个是预设宠物
            id -= (int)PetItemID.Pet1;
            
        }
        // Checks the game model, not the UI one, so a pet whose game model is missing gets the UI
        // egg whatever type is asked for.
        if (m_PetGameModels[id] == null)
        {
            return GetUIPetShadow(id);
        }
        else
        {
            return GetPetModel(id, type);
        }
    }
    /// <summary>
    /// 加载某个宠物资源 步骤：传入petid 然后根据petid到服务器申请资源
    /// </summary>
    /// <param name="petID">宠物ID</param>
    IEnumerator LoadPetAsset(int petID)
    {
        if (petID >= (int)PetItemID.Pet1)
        {
            petID -= (int)PetItemID.Pet1;
        }
        string fileName = GetPetAssetBundleFileName(petID);
        // Marks this download so CancelDownLoadPetAsset stops the right coroutine.
        coroutineId = 1;
        m_PetAssetFromWWW = WWW.LoadFromCacheOrDownload(m_ServerURL + fileName, PetManager.SharedPetManager().GetPetAttribute(petID).m_Config.m_Version);
        yield return m_PetAssetFromWWW;
        LoadModelFromWWW(petID);
    }
    public void InitAllPetPrefabs(LoadModelCallBack callBack)
    {
        Debug.Log("InitAllPetPrefabs");
        m_LoadModelcb = callBack;
        Debug.Log(m_PetPrefabs.Length);
        // Started by name so that CancelDownLoadPetAsset can stop it with StopCoroutine using the
        // same name.
        StartCoroutine("InitAllPetPrefab_Cor");
    }
    IEnumerator InitAllPetPrefab_Cor()
    {

        for (int i = 0; i < m_PetPrefabs.Length; i++)
        {
            // Progress resets at the start of each pass, before the check that skips loaded
            // models.
            if (i == 0)
            {
                loadIndex = 0;
            }

            // Already loaded models are skipped, so loadIndex counts only the downloads done in
            // this pass.
            if (m_PetModels[i] != null)
            {
                continue;
            }

            PetAttribute attr = PetManager.SharedPetManager().GetPetAttribute(i);
            Debug.Log("InitAllPetPrefab_Co");
            coroutineId = 2;
            m_PetAssetFromWWW = WWW.LoadFromCacheOrDownload(m_ServerURL + GetPetAssetBundleFileName(i), attr.m_Config.m_Version);
            yield return m_PetAssetFromWWW;
            loadIndex += 1;
            LoadModelFromWWW(i);
        }
        // The callback runs once after the last pet. It does not run if a cancel stops the
        // coroutine.
        if (m_LoadModelcb != null)
        {
            m_LoadModelcb();
        }
    }
    public int GetLoadIndex()
    {
        return loadIndex;
    }
    public void CancelDownLoadPetAsset()
    {
        // Disposing the request first ends the download. The coroutine that started it is then
        // stopped by its id, and id 0 stops nothing.
        m_PetAssetFromWWW.Dispose();

        Debug.Log("coroutineId  LoadPetAsset  " + coroutineId);
        if (coroutineId == 1)
        {
            Debug.Log("coroutineId  LoadPetAsset  " + coroutineId);
            StopCoroutine("LoadPetAsset");
            coroutineId = 0;

        }
        else if (coroutineId == 2)
        {
            Debug.Log("coroutineId  InitAllPetPrefab_Cor  " + coroutineId);
            
            StopCoroutine("InitAllPetPrefab_Cor");
            coroutineId = 0;
        }
    }

    //是否所有宠物都加载出来
    public bool IsAllPetLoaded()
    {
        // Checks only the UI model slots; game models are not checked.
        for (int i = 0; i < m_PetPrefabs.Length; i++)
        {
            if (m_PetModels[i] == null)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns the number of UI model slots still empty; for example, 10 pets with 3 loaded gives
    /// 7.
    /// </summary>
    public int GetNullModelCount()
    {
        int loadingCount = 0;
        foreach (GameObject n in m_PetModels)
        {
            if (n == null)
            {
                loadingCount++;
            }
        }
        Debug.Log("loadingCount:" + loadingCount);
        return loadingCount;
    }
}
