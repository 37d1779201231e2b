/*
 * Detail panel for the selected pet. OnEnable rebuilds everything from PetManager: it parents the
 * pet model, fills the level, experience, skill and food labels, records the boat state and age,
 * and subscribes to the model's animation events. OnFeed feeds the pet, then animates the
 * experience bar through the UpdateExp coroutine, using curLevel, curExp, showLevel and
 * isUpdateExp as shared progress state. When food runs out, it opens BuyPetFoodUI. OnClose
 * compares the boat state and age with their values at open, dispatches events for any change, and
 * unsubscribes.
 */
using UnityEngine;
using System.Collections;

using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class CheckPetUI : MonoBehaviour {

	public static string Name = "CheckPetPanel";	
	/// <summary>
	/// Prefix for the per-pet storage key; pet 3 gives "K_n_3".
	/// </summary>
	const string KEY_NOTE = "K_n_";
	
	public UILabel petLevel2;
	public UISprite titleFishSprite;
	public UILabel titleFishNum;
	public UILabel netNum;
	
	public UISprite titleFishSprite2;
	public UILabel titleFishNum2;
	
	public UISprite feedFishSprite;
	public UILabel feedFishNum;
	
	public Transform PetContainer;
	public UILabel petName;
	public UILabel petLevel;
	public UILabel petExp;
	public GameObject feedBtn;
	
	public UISprite boatSprite;
	public UILabel callLabel;

	public GameObject petTalk;
	public UILabel petTalkLabel;
	
	public UISprite expSprite;
	
	public UILabel buffAddLabel;
	public UILabel growLabel;
	
	public PetAttribute petAttribute;
	public Item petItem;
	
	public GameObject petModel;
	
	public PetAnimsCtrl petAnims;
	public PetModelCtrl petModelCtrl;
	public GameObject levelUpParticle;
	
	public UILabel petFtagmentNum;
	public UISprite petFragmentSprite;

	public UISprite spArrow;
	
	private int curLevel;
	private int curExp;
	
	private PetTalkText m_PetTalkText;
	
	/// <summary>
	/// Reassigned on each OnEnable, so it points at the most recently enabled panel.
	/// </summary>
	public static CheckPetUI instance;

	/// <summary>
	/// petFood is the food pack item for the current level and petFood2 for the next level. food2Id
	/// is derived separately from petFood.
	/// </summary>
	private PetFood petFood;		//initial
	private PetFood petFood2;		//next
	private int food2Id;

	/// <summary>
	/// Snapshots taken in OnEnable, which OnClose compares with the current values.
	/// </summary>
	private bool showChangeFlag = false;
	private int startPetAge = 0;

	/// <summary>
	/// Also rerun by Refresh. The talk text is loaded only once, and the previous model is
	/// destroyed before a new one is fetched for the selected pet.
	/// </summary>
	private void OnEnable(){
		instance = this;
		if (null == m_PetTalkText) {
			InitPetTalkText();
		}

		Destroy(petModel);

		PetModelManager petModelManager = PetModelManager.SharedPetModelManager();
		PetManager petManager = PetManager.SharedPetManager();
		int petId = petManager.GetSelectedPetId();
		petAttribute = petManager.GetPetAttribute(petId);
		petModel = petModelManager.GetUIPetModel(petId);
		petItem = petManager.GetPetItem(petId);

		netNum.text = "x" + petManager.GetItemById(ItemID.PetNet).Count;
		
		UpdateFeedBtn();
		UpdateBuffAddLabel();
		UpdateGrowLabel();

		UpdatePetNumLabel ();

		if(petModel){
			petModel.transform.parent = PetContainer;
			petModel.transform.localPosition = Vector3.zero;
			petModel.transform.localRotation = Quaternion.identity;
			petModel.transform.localScale = Vector3.one;
			
			petModel.SendMessage("UpdatePetModel");
			
			int level = petItem.Level;
			petName.text = petItem.name;
			petLevel.text = "LV" + level;
			petLevel2.text = "LV" + level;

			// m_ExpByLevel is indexed by level minus one, so level 1 reads index 0.
			petExp.text = petAttribute.m_Exp + "/" + petAttribute.m_Config.m_ExpByLevel[level - 1];
			curLevel = level;
			curExp = petAttribute.m_Exp;
			// At max level the label shows the requirement over itself and the bar is full.
			if(curLevel == petAttribute.m_Config.m_MaxLevel){
				petExp.text = petAttribute.m_Config.m_ExpByLevel[level - 1] + "/" + petAttribute.m_Config.m_ExpByLevel[level - 1];
				expSprite.fillAmount = 1;
			}else{
				// The bar shows the fraction of this level's requirement; for example, 30 of 120
				// gives 0.25.
				expSprite.fillAmount = (float)petAttribute.m_Exp / petAttribute.m_Config.m_ExpByLevel[level - 1];
			}

			petAnims = petModel.GetComponent<PetAnimsCtrl>();
			petModelCtrl = petModel.GetComponent<PetModelCtrl>();
			
			// The on-boat flag is recomputed from PetManager rather than trusted from the
			// attribute.
			petAttribute.m_IsOnBoat = (PetManager.SharedPetManager().m_OnBoatPetId == PetManager.SharedPetManager().GetSelectedPetId());	
			showChangeFlag = petAttribute.m_IsOnBoat;
			startPetAge = petAttribute.m_Age;
			if(petAttribute.m_IsOnBoat){
				boatSprite.spriteName = "cw_xiachuan";
				callLabel.text = "休息";
			}else{
				callLabel.text = "召唤";
				boatSprite.spriteName = "cw_shangchuan";
			}

			if(this.HaveNoteFeed()){
				this.hideArrow();
			}else{
				this.showArrow();
			}
		}else{
			Debug.LogError("PetModel is Null!!");
		}

		
		// Removed again in OnClose.
		GameEventDispatcher.addListener(PetUIAnimChangeEvent.TAG, OnPetUIAnimChange);
	}

	/**
	 *  刷新界面
	 */
	public void Refresh()
	{
		OnEnable ();
	}

	/// <summary>
	/// Deserializes the PetTalkText XML from the Resources asset data/petTalk.
	/// </summary>
	private void InitPetTalkText(){
		XmlSerializer ser = new XmlSerializer(typeof(PetTalkText));
		
		TextAsset xmldata = Resources.Load("data/petTalk", typeof(TextAsset)) as TextAsset;
		MemoryStream ms = new MemoryStream(xmldata.bytes);
		XmlReader xr = new XmlTextReader(ms);
		
		m_PetTalkText = (PetTalkText)ser.Deserialize(xr);
	}

	private void showArrow()
	{
	}

	private void hideArrow(){
	}

	/// <summary>
	/// Reads the stored value for this pet, decodes it with MD5Code.Decode, and parses it. A
	/// missing key gives the default "0", and an unparsable result leaves havePay at 0, so both
	/// return false.
	/// </summary>
	private bool HaveNoteFeed(){
		int havePay = 0;	
		string key = KEY_NOTE + PetManager.SharedPetManager().GetSelectedPetId();
		string value = PlayerUtils.GetString(key, "0");		
		int.TryParse(MD5Code.Decode(value), out havePay);		
		return havePay > 0;		
	}

	/// <summary>
	/// Stores "1" under the same per-pet key that HaveNoteFeed reads.
	/// </summary>
	private void SaveHaveNoted(){
		string key = KEY_NOTE + PetManager.SharedPetManager().GetSelectedPetId();
		
		PlayerUtils.Save(key, "1");
	}
	
	/// <summary>
	/// Handles only events sent by this panel's model. Each listed animation state picks a talk
	/// array, and other states show nothing.
	/// </summary>
	private void OnPetUIAnimChange(object sender, GameEvent evt){
		PetUIAnimChangeEvent changeEvt = (PetUIAnimChangeEvent)evt;
		if(sender == petModel){
			switch(changeEvt.animState){
			case PetAnimState.UIIdle:
			case PetAnimState.UIIdle1:
			case PetAnimState.UIIdle2:
				ShowPetTalk(m_PetTalkText.idle2);
				break;
			case PetAnimState.Hungry:
				ShowPetTalk(m_PetTalkText.hungry2);
				break;
			case PetAnimState.BeTap1:
			case PetAnimState.BeTap2:
				ShowPetTalk(m_PetTalkText.tap2);
				break;
			case PetAnimState.Feed1:
			case PetAnimState.Feed2:
				ShowPetTalk(m_PetTalkText.feed2);
				break;
			case PetAnimState.OnBoat:
				ShowPetTalk(m_PetTalkText.getOnBoat);
				break;
			case PetAnimState.OutBoat:
				ShowPetTalk(m_PetTalkText.getOutBoat);
				break;
			case PetAnimState.LevelUp:
				ShowPetTalk(m_PetTalkText.levelup);
				break;
			}
		}
	}

	private void UpdateBuffAddLabel()
	{
		// The buff bonus is scaled to a percentage, so 0.15 is shown as 15%.
		buffAddLabel.text = "专属技能 ：" + 
								petAttribute.GetSkillDescription () + 
								" 冷却时间" + petAttribute.GetSkillCD (petAttribute.m_EvoLevel) + "秒\n";
		buffAddLabel.text += "基本属性 ：" + petAttribute.GetBuffDescription () + petAttribute.GetBuffBonus (petAttribute.m_EvoLevel) * 100 + "%";
	}
	
	private void UpdateGrowLabel()
	{
		// Describes the next evolution level, not the current one.
		growLabel.text = PetManager.SharedPetManager ().GetPetEvoDescription (petAttribute.m_Config.m_PetId, petAttribute.m_EvoLevel + 1);
	}
	
	private void UpdatePetNumLabel(){
		petFtagmentNum.text = "X" + ItemManager.instance.GetItem ((ItemID)petAttribute.m_Config.upgradeFragmentId).Count;
		petFragmentSprite.spriteName = ItemManager.instance.GetItem ((ItemID)petAttribute.m_Config.upgradeFragmentId).spriteName;
	}
	
	private void UpdateFeedBtn()
	{
		int level = petItem.Level;
		// The button is hidden at max level, but the food labels below are still refreshed.
		feedBtn.SetActive (level < petAttribute.m_Config.m_MaxLevel);
			FoodPack foodPack = PetManager.SharedPetManager().GetPetFoodPack(
				petAttribute.m_Config.m_PetId, level);
			petFood = foodPack.mFood;
			
			titleFishNum.text = "x" + PetManager.SharedPetManager().GetItemById(petFood.m_ItemId).Count; 
			titleFishSprite.spriteName =  PetManager.SharedPetManager().GetItemById(petFood.m_ItemId).spriteName;

			// Item ids above 74 are kept, and others are moved up by one: 73 gives 74, and 75
			// stays 75.
			food2Id = petFood.m_ItemId > 74 ? petFood.m_ItemId : petFood.m_ItemId+1;
			FoodPack foodPack2 = PetManager.SharedPetManager().GetPetFoodPack(
				petAttribute.m_Config.m_PetId, level+1);
			petFood2 = foodPack2.mFood;

			titleFishNum2.text = "x" + PetManager.SharedPetManager().GetItemById(food2Id).Count;
			titleFishSprite2.spriteName = PetManager.SharedPetManager().GetItemById(food2Id).spriteName;

			// Shows how many of this food one feed uses.
			feedFishNum.text = "x" + foodPack.mCount;
			feedFishSprite.spriteName = PetManager.SharedPetManager().GetItemById(petFood.m_ItemId).spriteName;
	}
	
	public void ShowPetTalk(string[] talks)
	{
		// Coroutines started by name can be stopped by name, so only one bubble timer runs and a
		// new talk restarts the 2.5 second timer.
		StopCoroutine("PetTalk");
		StartCoroutine("PetTalk", talks);
	}
	
	IEnumerator PetTalk(string[] talks){
		petTalk.SetActive(true);
		// Starts the bubble small and replays its scale tween from the beginning.
		petTalk.transform.localScale = Vector3.one * 0.1f;
		petTalk.GetComponent<TweenScale>().ResetToBeginning();
		petTalk.GetComponent<TweenScale>().PlayForward();
		
		// Random.Range with int arguments excludes the maximum, so any index of talks can be
		// picked.
		petTalkLabel.text = talks[Random.Range(0,talks.Length)];
		yield return new WaitForSeconds(2.5f);
		petTalk.SetActive(false);
	}

	public void OnClose()
	{	
		petTalk.SetActive(false);
		
		// Dispatches an event only when the boat state or age differs from the values recorded at
		// open.
		if(showChangeFlag != petAttribute.m_IsOnBoat){
			GameEventDispatcher.dispatcherEvent(this, new ChangeShowPetEvent());
		}
		if(startPetAge != petAttribute.m_Age){
			GameEventDispatcher.dispatcherEvent(this, new PetAgeChangeEvent(PetManager.SharedPetManager().GetSelectedPetId()));
		}
		
		GameEventDispatcher.removeListener(PetUIAnimChangeEvent.TAG, OnPetUIAnimChange);

		// Lets an open PetChoosePanel refresh, if it has a RefreshPet receiver.
		if (GameObject.Find ("PetChoosePanel(Clone)") != null) {
			GameObject.Find("PetChoosePanel(Clone)").SendMessage("RefreshPet", SendMessageOptions.DontRequireReceiver);
		}

		UIManager.instance.HidePanel(Name);
	}

	/// <summary>
	/// Marks the feed hint as seen before feeding. Success animates the experience bar, updates the
	/// model and labels, and plays the feed animation. Running out of food opens BuyPetFoodUI with
	/// the current pack's item id minus the first fish id, the same offset ShowPetFood1 uses.
	/// </summary>
	public void OnFeed()
	{
		hideArrow ();
		this.SaveHaveNoted ();

		FeedResult result = PetManager.SharedPetManager().FeedCurrentPet();
		if(FeedResult.Success == result){
			UpdatePetExp();

			petModelCtrl.UpdatePetModel(false);
			
			petExp.text = petAttribute.m_Exp + "/" + petAttribute.m_Config.m_ExpByLevel[petItem.Level - 1];
			
			UpdateFeedBtn();
			UpdateBuffAddLabel();
			UpdateGrowLabel();

			//call feed ani
			if(petAnims != null){
				petAnims.PlayFeed();
			}
		}else if(FeedResult.ReachToMaxLevel == result){
			Debug.Log("[CheckPetUI.OnFeed] pet reached max level");
		}else if(FeedResult.InsufficientFood == result){
			//food not enough
			UIManager.instance.ShowPanel(BuyPetFoodUI.Name,MaskWndDepth.Depth3000);
			UIManager.instance
				.GetPanel(BuyPetFoodUI.Name)
					.SendMessage ("Init", 
				              		PetManager.SharedPetManager().GetPetFoodPack(petAttribute.m_Config.m_PetId, petItem.Level).mFood.m_ItemId - (int)PetItemID.Fish1);
		}else if(FeedResult.EvoLimited == result){
			Debug.Log("cannot level up due to evo level limit");
			// Shows the normal evolve tip for this pet's config.
			EvolveTipUI.Show(EvoleType.Evolue_Normal, 1, petAttribute.m_Config.m_PetId, MaskWndDepth.Depth1000);
		}
	}

	/// <summary>
	/// m_OnBoatPetId is -1 when no pet is on the boat. If a different pet is on it, a confirmation
	/// panel opens; otherwise the state toggles at once.
	/// </summary>
	public void OnBoat()
	{
		if(PetManager.SharedPetManager().m_OnBoatPetId >= 0
		   && PetManager.SharedPetManager().m_OnBoatPetId != PetManager.SharedPetManager().GetSelectedPetId()){
			UIManager.instance.ShowPanel(ConfirmChangeShowPetUI.Name,MaskWndDepth.Depth3000);
		}else{
			ChangeShowPet();
		}
	}

	public void ShowPetFood()
	{
		UIManager.instance.ShowPanel(PetFoodUI.Name,MaskWndDepth.Depth3000);
	}

	public void ShowPetFood1()
	{
		UIManager.instance.ShowPanel(BuyPetFoodUI.Name,MaskWndDepth.Depth3000);
		UIManager.instance
			.GetPanel(BuyPetFoodUI.Name)
				.SendMessage ("Init", petFood.m_ItemId - (int)PetItemID.Fish1);
	}

	public void ShowPetFood2()
	{
		UIManager.instance.ShowPanel(BuyPetFoodUI.Name,MaskWndDepth.Depth3000);
		UIManager.instance
			.GetPanel(BuyPetFoodUI.Name)
			.SendMessage ("Init", petFood2.m_ItemId - (int)PetItemID.Fish1);
	}
	
	/// <summary>
	/// Flips the on-boat state and keeps the sprite, label, animation and PetManager.m_OnBoatPetId
	/// in step.
	/// </summary>
	public void ChangeShowPet()
	{
		if(petAttribute.m_IsOnBoat){
			boatSprite.spriteName = "cw_shangchuan";
			callLabel.text = "召唤";
			
			petAttribute.m_IsOnBoat = false;
			petAnims.PlayOutBoat();
			PetManager.SharedPetManager().m_OnBoatPetId = -1;
		}else{
			boatSprite.spriteName = "cw_xiachuan";
			callLabel.text = "休息";
			
			petAttribute.m_IsOnBoat = true;
			petAnims.PlayOnBoat();
			PetManager.SharedPetManager().m_OnBoatPetId = PetManager.SharedPetManager().GetSelectedPetId();
		}
	}

	/// <summary>
	/// The target counts whole levels gained plus the fraction reached in the new level. For
	/// example, going from level 2 to level 3 with 30 of 120 exp gives 0.25 + 1 = 1.25. If an
	/// animation is already running, it restarts from showLevel, because curLevel was already
	/// advanced by the earlier feed. curExp and curLevel are updated afterward, whether or not
	/// anything changed.
	/// </summary>
	private void UpdatePetExp(){
		int level = petItem.Level;
		int exp = petAttribute.m_Exp;

		Debug.Log ("exp is ");
		if(level > curLevel || exp > curExp){
			if(!isUpdateExp){
				showLevel = curLevel;
				StartCoroutine("UpdateExp", (float)exp/petAttribute.m_Config.m_ExpByLevel[level - 1] + level - curLevel);
			}else{
				StopCoroutine("UpdateExp");
				StartCoroutine("UpdateExp", (float)exp/petAttribute.m_Config.m_ExpByLevel[level - 1] + level - showLevel);
			}
		}
		
		curExp = exp;
		curLevel = level;
	}

	private float showLevel;
	
	private bool isUpdateExp;
	
	/// <summary>
	/// Each frame raises the fill by 0.01 and shows only its fractional part. temp tracks progress
	/// within the shown level and triggers a level-up display each time it reaches 1. For example,
	/// starting at 0.5 with a target of 1.25, about 50 frames pass before the first level-up, and
	/// the bar ends at 0.25.
	/// </summary>
	IEnumerator UpdateExp(float target){
		isUpdateExp = true;
		float fillAmount = expSprite.fillAmount;
		float temp=fillAmount;
		
		while(fillAmount < target){
			fillAmount = fillAmount+0.01f;
			// The last step stops exactly at the target, and temp takes only the remaining part of
			// that step so the level count stays aligned.
			if(fillAmount > target){
				if(target == 1){
					temp = 1;
				}else{
					temp += (int)target - (fillAmount - 0.01f);
				}
				fillAmount = target;
				
			}else{
				temp += 0.01f;
			}
			expSprite.fillAmount = fillAmount%1;
			Debug.Log ("first temp                                     "+temp+"                    "+fillAmount);
			
			if(temp>=1){//升级了
				temp--;
				
				showLevel ++;
				// showLevel never goes past the pet's real level; at the cap the bar is shown
				// full.
				if(showLevel > petItem.Level){
					showLevel = petItem.Level;
					expSprite.fillAmount = 1;
				}

				petLevel.text = "LV"+showLevel.ToString();
				petLevel2.text = "LV" + petItem.Level.ToString();
				OnPetLevelUp();
				
				// At max level the label shows full experience and the animation ends.
				if(showLevel == petAttribute.m_Config.m_MaxLevel){
					petExp.text = petAttribute.m_Config.m_ExpByLevel[petAttribute.m_Config.m_MaxLevel - 1] + "/" + petAttribute.m_Config.m_ExpByLevel[petAttribute.m_Config.m_MaxLevel - 1];
					expSprite.fillAmount = 1;
					StopCoroutine("UpdateExp");
					break;
				}
				
			}
			Debug.Log ("second temp                                     "+temp+"                    "+fillAmount);
			// Yields for one frame between steps.
			yield return 1;
		}
		
		isUpdateExp = false;
	}
	
	private void OnPetLevelUp(){
		CreateLevelupParticle();
		petAnims.PlayLevelUp();
	}
	
	private void CreateLevelupParticle(){
		GameObject ps = (GameObject)Instantiate(levelUpParticle);
		// Spawns the particle slightly below and in front of this panel.
		ps.transform.position = transform.position + new Vector3(0, -0.09f, -0.5f);
	}

	public void ClickPet(){
		// Does nothing until OnEnable has found an animation controller on the model.
		if (petAnims != null)
			petAnims.PlayTap ();
	}

	public void OnEvolve()
	{
		// Opens the evolve panel, which is responsible for its own content.
		UIManager.instance.ShowPanel (EvolveUI.Name,MaskWndDepth.Depth1000);
	}
}
