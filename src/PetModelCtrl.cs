/*
 * Shows one of a pet's level models and scales the pet to match its evolution level. Each update
 * method reads PetManager for the pet's attributes, turns on the matching level child, and then
 * either sets the scale at once or sets a target that Update grows toward each frame. AutoFit
 * fills the level array from the hierarchy before the first update.
 */
using UnityEngine;
public class PetModelCtrl : MonoBehaviour
{
    public static int MaxPetLevel = 5;
    public int petID;
    PetManager petManager;
    private PetAttribute petAttr;
    public GameObject[] LevelModels;
    /// <summary>
    /// Current and target uniform scale; while update is set, Update moves curScale toward
    /// destScale.
    /// </summary>
    private float curScale = 0f;
    private float destScale = 0f;
    /// <summary>
    /// A rate, not a duration: scale units added per second, so growing from 0.55 to 0.7 takes 0.3
    /// s.
    /// </summary>
    private float growTime = 0.5f;
    private bool update = false;
    private Transform mTrans;
    private void Awake()
    {
        mTrans = transform;
    }
    private void OnEnable()
    {
        
    }
    public void UpdatePetModel()
    {
        UpdatePetModel(true);
    }
    public bool isShowNext = false;
    public void ShowNextModel()
    {
        isShowNext = true;
        UpdatePetModelNext(true);
    }
    /// <summary>
    /// Activates only the model at index m_EvoLevel - 1 and uses scale 1 - (4 - level) * 0.15:
    /// level 1 gives 0.55, level 4 gives 1.0, level 5 gives 1.15. quick applies the scale now;
    /// otherwise Update grows toward it.
    /// </summary>
    public void UpdatePetModel(bool quick)
    {
        petManager = PetManager.SharedPetManager();
        if (petManager!=null)
        {
            petAttr = petManager.GetPetAttribute(petID);
            for (int i = 0; i < LevelModels.Length; i++)
            {
                LevelModels[i].active = i == petAttr.m_EvoLevel - 1;
            }
            for (int i = 0; i < LevelModels.Length; i++)
            {
                if (i == petAttr.m_EvoLevel - 1)
                {
                    LevelModels[i].active = true;
                }
            }
        }
        if (!quick)
        {
            destScale = 1f - (4 - petAttr.m_EvoLevel) * 0.15f;
            update = true;
        }
        else
        {
            curScale = 1f - (4 - petAttr.m_EvoLevel) * 0.15f;
            mTrans.localScale = Vector3.one * curScale;
        }
    }
   /// <summary>
   /// Activates the model one index past the current level, which is the next evolution's model.
   /// </summary>
   public void UpdatePetModelNext(bool quick)
    {
        petManager = PetManager.SharedPetManager();
        if (petManager != null)
        {
            petAttr = petManager.GetPetAttribute(petID);
            for (int i = 0; i < LevelModels.Length; i++)
            {
                LevelModels[i].active = i == petAttr.m_EvoLevel ;
            }
            for (int i = 0; i < LevelModels.Length; i++)
            {
                if (i == petAttr.m_EvoLevel)
                {
                    LevelModels[i].active = true;
                }
            }
        }
        if (!quick)
        {
            // One level ahead, so the base is 3: level 1 gives 1 - (3 - 1) * 0.15 = 0.7.
            destScale = 1f - (3 - petAttr.m_EvoLevel) * 0.15f;
            update = true;
        }
        else
        {
            curScale = 1f - (3 - petAttr.m_EvoLevel) * 0.15f;
            mTrans.localScale = Vector3.one * curScale;
        }
    }
    /// <summary>
    /// 切换等级显示
    /// </summary>
    public void UpdateToLevel(int level, bool quick)
    {
        // Uses the given level rather than m_EvoLevel; petAttr is refreshed but not read here.
        Debug.Log("UpdateToLevel");
        petManager = PetManager.SharedPetManager();
        if (petManager != null)
        {
            petAttr = petManager.GetPetAttribute(petID);
            for (int i = 0; i < LevelModels.Length; i++)
            {
                LevelModels[i].active = i == level - 1;
            }
        }
        if (!quick)
        {
            destScale = 1f - (4 - level) * 0.15f;
            update = true;
        }
        else
        {
            curScale = 1f - (4 - level) * 0.15f;
            mTrans.localScale = Vector3.one * curScale;
        }
    }
    void Update()
    {
        if (update)
        {
            // Growth only adds to curScale, so a target below the current scale is overshot on the
            // first frame and clamped to it at once.
            if (curScale != destScale)
            {
                curScale += Time.deltaTime * growTime;
                if (curScale > destScale)
                {
                    curScale = destScale;
                    update = false;
                }
                mTrans.localScale = Vector3.one * curScale;
            }
        }
    }

    /// <summary>
    /// 自动分级
    /// </summary>
    public void AutoFit()
    {
        Transform modelTrans = transform.GetChild(0); 
        // Keeps an array that already has MaxPetLevel slots, fills it from pet/level1..level5
        // under the first child, then snaps to the current level.
        if(LevelModels == null || LevelModels.Length < MaxPetLevel)
        LevelModels = new GameObject[MaxPetLevel];
        for (int i = 0; i < MaxPetLevel; ++i)
        {
            LevelModels[i] = modelTrans.Find("pet/level" + (i + 1)).gameObject;
        }
        UpdatePetModel();
    }
}
