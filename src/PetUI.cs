/*
 * Drives the pet panel, where each pet sits under a child of pets named Pet1, Pet2 and so on,
 * found by petId + 1. Enabling the panel rebuilds every pet model and registers for show-pet and
 * age-change events, which OnClose unregisters. Clicking an egg pays with a net unless a payment
 * is already recorded, then asks PetRewardManager to open it. That call's callback PlayOpenAnim
 * starts the OpenEgg coroutine, which swaps the egg for the pet model and shows the reward panel.
 */
using System.Collections;
using UnityEngine;

public class PetUI : MonoBehaviour
{
    public static string Name = "PetPanel";

    public Transform pets;



    /// <summary>
    /// 宠物道具面板
    /// </summary>
    public GameObject petToolkit;
    /// <summary>
    /// 宠物开蛋特效
    /// </summary>
    public GameObject openEggParticle;
    /// <summary>
    /// 宠物开蛋背景闪光
    /// </summary>
    public GameObject openEggBacksprite;

    /// <summary>
    /// 宠物模型
    /// </summary>
    public GameObject[] petModels;
    /// <summary>
    /// 当前选中的宠物
    /// </summary>
    public GameObject curClickedPet;

    public UISprite isShowSprite;

    public UILabel netNum;

    public PetManager petMgr;

    /// <summary>
    /// Index of the last clicked pet, set by ClickPet and continueOpenEgg and read by PlayOpenAnim
    /// and the parameterless checkPetStatus.
    /// </summary>
    private int petId;

    GameObject curArrowObj;
    /// <summary>
    /// Pet the arrow was last shown for; hideArrow sets it to -1 when it clears a visible arrow.
    /// </summary>
    int preArrowPetId;
    /// <summary>
    /// Egg clicked while no net was available, kept for continueOpenEgg to recover its pet id.
    /// </summary>
    GameObject objBeforeClick;

    void OnEnable()
    {
        petMgr = PetManager.SharedPetManager();
        //宠物数量
        int petCount = petMgr.m_PetConfigs.m_TotalPetCount;
        //初始化每一个宠物模型;
        if (petModels != null)
        {
            // Models from an earlier enable are destroyed and the array is resized to the
            // configured pet count, so each enable starts from fresh objects.
            for (int i = 0; i < petModels.Length; i++)
            {
                Destroy(petModels[i]);
            }
        }
        petModels = null;
        petModels = new GameObject[petCount];
        // InitPetModel also sets each pet's hatch button and shadow, including pets the player
        // does not own.
        for (int i = 0; i < petCount; i++)
        {
            InitPetModel(i);
        }
        petToolkit.SetActive(false);
        //标记该出战宠物
        UpdateIsShowSprite();
        //渔网数量
        UpdateNetNum();

        //Listen
        GameEventDispatcher.addListener("CHANGE_SHOW_PET_EVT", OnShowPetChange);
        GameEventDispatcher.addListener("PET_AGE_CHANGE_EVT", OnPetAgeChange);
    }

    void OnDisable()
    {
        hideArrow();
    }


    public void UpdateNetNum()
    {
        netNum.text = "x" + PetManager.SharedPetManager().GetItemById(ItemID.PetNet).Count;
    }

    public void showArrow(int petId)
    {
        if (curArrowObj != null) { curArrowObj.SetActive(false); }
        preArrowPetId = petId;
        Transform t = pets.FindChild("Pet" + (petId + 1));
    }


    /// <summary>
    /// 隐藏箭头
    /// </summary>
    public void hideArrow()
    {
        if (curArrowObj != null)
        {
            curArrowObj.SetActive(false);
            curArrowObj = null;
            preArrowPetId = -1;
        }
    }

    public void checkPetStatus()
    {
        checkPetStatus(petId);
    }

    public void checkPetStatus(int petId)
    {
        // An owned pet loses its shadow and shows the hatch button only while its age is 0; an
        // unowned pet shows the shadow and no button. The Pet node and its OpenEgg/Label children
        // must exist, or the next FindChild call throws.
        if (PetManager.SharedPetManager().GetPetItem(petId).Count > 0)
        {
            Transform t = pets.FindChild("Pet" + (petId + 1));
         

            int age = petMgr.GetPetAttribute(petId).m_Age;
            // here the pet is egg
            Debug.Log("age " + age);
            ShowOpenEggBtn(petId, age == 0);
            if (age == 0)
            {
                UILabel labelClass = t.FindChild("OpenEgg").FindChild("Label").gameObject.GetComponent<UILabel>();
                //  here if the pet is egg, check whether the user has already paid.
                if (HaveAlreadyPayForPet(petId))
                {
                    labelClass.text = "继续";
                }
                else
                {
                    labelClass.text = "孵化";
                }
            }

            Transform egg = t.FindChild("PetEgg");
            // The egg node is destroyed once hatched, so this idle animation plays only for
            // unopened eggs.
            if (egg != null)
            {
                egg.GetComponentInChildren<Animation>().Play("idle");
            }



            ShowShadowSprite(petId, false);
        } 
        else
        {
            ShowOpenEggBtn(petId, false);
            ShowShadowSprite(petId, true);
        }
    }
    /// <summary>
    /// 改变前台形象
    /// </summary>
    void OnShowPetChange(object sender, GameEvent evt)
    {
        Debug.Log("PetUI  --> OnShowPetChange");
        UpdateIsShowSprite();
    }

    void OnPetAgeChange(object sender, GameEvent evt)
    {
        Debug.Log("PetUI  --> OnPetAgeChange");

        // The cast throws if another GameEvent type is sent under this event name.
        PetAgeChangeEvent ageEvent = (PetAgeChangeEvent)evt;
        UpdatePetModel(ageEvent.petID);
    }

    /// <summary>
    /// 是否宠物出战标记
    /// </summary>
    public void UpdateIsShowSprite()
    {
        int onBoatPetId = petMgr.m_OnBoatPetId;

        // A negative id means no pet is on the boat; otherwise the marker is moved under that
        // pet's node at a fixed local offset.
        if (onBoatPetId >= 0)
        {
            isShowSprite.gameObject.SetActive(true);
            isShowSprite.transform.parent = pets.FindChild("Pet" + (petMgr.m_OnBoatPetId + 1));
            isShowSprite.transform.localPosition = new Vector3(90, 180, 200);
        }
        else
        {
            isShowSprite.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 是否显示孵化按钮
    /// </summary>
    public void ShowOpenEggBtn(int eggId, bool isShow)
    {
        Transform t = pets.FindChild("Pet" + (eggId + 1));
        t.FindChild("OpenEgg").gameObject.SetActive(isShow);
    }
    /// <summary>
    /// 是否显示阴影
    /// </summary>
    public void ShowShadowSprite(int eggId, bool isShow)
    {
        Transform t = pets.FindChild("Pet" + (eggId + 1));
        t.FindChild("shadow").gameObject.SetActive(isShow);
    }

    public void OnClose()
    {
        //Close.

        GameEventDispatcher.removeListener("CHANGE_SHOW_PET_EVT", OnShowPetChange);
        GameEventDispatcher.removeListener("PET_AGE_CHANGE_EVT", OnPetAgeChange);
        UIManager.instance.HidePanel(Name, false);
    }

    /// <summary>
    /// 点击宠物
    /// </summary>
    void ClickPet(GameObject obj)
    {
        // The pet id comes from the parent's name: "Pet4" gives Substring(3) = "4", minus 1 = 3. A
        // parent name in any other form throws.
        petId = int.Parse(obj.transform.parent.name.Substring(3)) - 1;

        petMgr.SetSelectedPetId(petId);
        int age = petMgr.GetPetAttribute(petId).m_Age;
        if (petId != preArrowPetId) 
        {
            hideArrow();
        }
        // Clicks do nothing for unowned pets or for pets whose model slot is empty.
        if (PetManager.SharedPetManager().GetPetItem(petId).Count > 0 && petModels[petId] != null)
        {
            if (age == 0)
            {
                //if its egg

                // here we should judge whether we have pay for it.
                if (HaveAlreadyPayForPet(petId) || PetManager.SharedPetManager().UseItem((int)ItemID.PetNet, 1))
                {
                    SaveHavePayNetForPet(petId);
                    // False means the model is still loading, and the loading panel stays up until
                    // the OpenEgg coroutine hides it. True means PlayOpenAnim has already run
                    // through the callback.
                    if (!PetRewardManager.SharedPetRewardManager().OpenEgg(petId, PlayOpenAnim))
                        UIManager.instance.ShowPanel(LoadingPetAssetUI.Name, 500);
                    UpdateNetNum();
                }
                else
                {
                    objBeforeClick = obj;
                    UIManager.instance.ShowPanel(BuyPetNetUI.Name, 1000);
                }
            }
            else
            {
                // Hatched pets open the check panel; a negative age does nothing.
                if (age > 0)
                {
                    CheckPet(petId);
                }
            }
        }

    }

    /// <summary>
    /// here we save it
    /// </summary>
    /// <param name="petId"></param>
    private void SaveHavePayNetForPet(int petId)
    {
        PlayerUtils.Save("p_n_" + petId, "1");
    }

    /// <summary>
    /// here we can judge whether the user has pay for it.
    /// </summary>
    /// <param name="petId"></param>
    /// <returns></returns>
    private bool HaveAlreadyPayForPet(int petId)
    {
        // True only when the stored string, after MD5Code.Decode, parses to a positive integer; an
        // unparsable value leaves r at 0.
        int r = 0;
        string eggString = PlayerUtils.GetString("p_n_" + petId, "0");
        int.TryParse(MD5Code.Decode(eggString), out r);
        return r > 0;
    }

    /// <summary>
    /// 花钱后准备开彩蛋
    /// </summary>
    void continueOpenEgg()
    {
        if (objBeforeClick != null)
        {
            // Recovers the pet id the same way ClickPet does, then goes straight to the animation
            // without calling PetRewardManager.OpenEgg.
            petId = int.Parse(objBeforeClick.transform.parent.name.Substring(3)) - 1;

            PlayOpenAnim();
            UpdateNetNum();
        }

    }

    public void PlayOpenAnim()
    {
        Transform egg = pets.FindChild("Pet" + (petId + 1)).FindChild("OpenEgg");
        egg.gameObject.SetActive(false);
        //last to open egg
        StartCoroutine("OpenEgg", pets.FindChild("Pet" + (petId + 1)).FindChild("PetEgg"));
    }

    /// <summary>
    /// 开蛋动画
    /// </summary>
    IEnumerator OpenEgg(Transform egg)
    {
        // Taken at the start, so a click on another pet during the waits leaves this hatch alone.
        int petId = this.petId;
        // Closes the loading panel that ClickPet may have opened while the model asset loaded.
        UIManager.instance.HidePanel(LoadingPetAssetUI.Name, false);

        SaveHavePayNetForPet(petId);
        // The target is this panel's position shifted by -1 on world z, converted into the egg
        // parent's local space for the tween.
        Vector3 pos = egg.parent.InverseTransformPoint(gameObject.transform.position + new Vector3(0, 0, -1));
        TweenPosition.Begin(egg.gameObject, 0.5f, pos).method = UITweener.Method.EaseInOut;
        openEggBacksprite.SetActive(true);
        TweenAlpha.Begin(openEggBacksprite, 0.5f, 0.9f);

        // Timeline: the 0.5 s move and fade run first, the Open animation and particle start at
        // 0.8 s, the glow hides at 1.1 s, and the particle is destroyed at 2.1 s.
        yield return new WaitForSeconds(0.8f);
        egg.GetComponentInChildren<Animation>().Play("Open");
        //特效
        GameObject particle = (GameObject)Instantiate(openEggParticle);
        particle.transform.parent = egg;
        particle.transform.localPosition = new Vector3(0, 0, 1.4f);
        particle.transform.localScale = Vector3.one;

        yield return new WaitForSeconds(0.3f);
        //background sprite
        egg.FindChild("kaidan_glow").gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);
        Destroy(particle);

        //弹出宠物
        GameObject model = PetModelManager.SharedPetModelManager().GetUIPetModel(petId);
        // If GetUIPetModel returns null, the egg is still destroyed and the old model slot is
        // kept.
        if (model != null)
        {
            model.transform.parent = egg.parent;
            model.transform.localPosition = Vector3.zero;
            model.transform.localRotation = Quaternion.identity;
            model.transform.localScale = Vector3.one;
            if (petModels[petId] != null)
                Destroy(petModels[petId]);
            petModels[petId] = model;
            petModels[petId].GetComponent<PetModelCtrl>().UpdatePetModel();
        }
        Destroy(egg.gameObject);

        // Alpha is reset to 0 before hiding, so the next hatch starts its fade from transparent.
        Color c = openEggBacksprite.GetComponent<UISprite>().color;
        openEggBacksprite.GetComponent<UISprite>().color = new Color(c.r, c.g, c.b, 0f);
        openEggBacksprite.SetActive(false);

        // Shows the item recorded by the last PetRewardManager.OpenEgg call.
        ShowOpenPet(PetRewardManager.SharedPetRewardManager().GetMostRecentRewardItem());

        showArrow(petId);
        // The check uses the id taken from the click that started this hatch.
        checkPetStatus(petId);
        yield return 1;
    }

    /// <summary>
    /// 显示获得宠物
    /// </summary>
    /// <param name="petItem"></param>
    public void ShowOpenPet(Item petItem)
    {
        // The reward is passed on through a static field that is set before the panel opens.
        GetPetTipUI.reward = petItem;
        UIManager.instance.ShowPanel(GetPetTipUI.Name, 1000);
    }


    //显示宠物模型
    /// <summary>
    /// use in setting page.
    /// </summary>
    /// <param name="petId"></param>
    public void UpdatePetModel(int petId)
    {
        // An existing model is refreshed in place; a missing one is built by InitPetModel, which
        // also updates the hatch button and shadow.
        if (petModels[petId] != null)
        {
            PetModelCtrl model = petModels[petId].GetComponent<PetModelCtrl>();
            if (model != null)
                model.UpdatePetModel();
        }
        else
        {
            InitPetModel(petId);
        }

    }

    /// <summary>
    /// 初始化宠物模型
    /// </summary>
    /// <param name="petId"></param>
    void InitPetModel(int petId)
    {
        int count = PetManager.SharedPetManager().GetPetItem(petId).Count;

        // Only owned pets get a model: any old one is destroyed and a fresh one is placed under
        // the pet's node with an identity local transform. A missing node leaves the model
        // unparented; a missing model leaves the slot null.
        if (count > 0)
        {
            if(petModels[petId] != null) 
                Destroy(petModels[petId]);
            Transform t = pets.FindChild("Pet" + (petId + 1));
            GameObject model = PetModelManager.SharedPetModelManager().GetUIPetModel(petId);
            if (t != null && model != null)
            {
                model.transform.parent = t;
                model.transform.localPosition = Vector3.zero;
                model.transform.localRotation = Quaternion.identity;
                model.transform.localScale = Vector3.one;
            }
            petModels[petId] = model;
            if (petModels[petId] != null)
                petModels[petId].SendMessage("UpdatePetModel", SendMessageOptions.DontRequireReceiver);
        }
        // Runs for every pet, owned or not, so the button and shadow always match ownership.
        checkPetStatus(petId);
    }



    public void CheckPet(int petId)
    {
        petToolkit.SetActive(false);
        UIManager.instance.ShowPanel(CheckPetUI.Name);
		//hide the arrow we have change pet.
		if(curArrowObj != null){
			if(petId == preArrowPetId){
				hideArrow();
			}
		}
    }
    /// <summary>
    /// 喂食
    /// </summary>
    public void FeedPet()
    {
        petToolkit.SetActive(false);
    }
    /// <summary>
    /// 点击空白处
    /// </summary>
    public void OnClickBlank()
    {
        petToolkit.SetActive(false);
    }

    public void OnGetPet()
    {

    }
}
