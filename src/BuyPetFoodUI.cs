/*
 * Shows a purchase panel with two quantity options for one pet food, and carries out the purchase.
 * Init must run first: it looks up the food, splits its two price strings into amounts and pay
 * configs, and fills in the sprites, price labels and owned count. BuyFood1 and BuyFood2 pass
 * their option to BuyFood. BuyFood tries to spend coin or diamond items, and otherwise starts a
 * payment whose callback either refreshes the panel or retries the purchase. Each completed
 * purchase refreshes the owned count and tells the CheckPetUI panel to update its feed button.
 */
using UnityEngine;

public class BuyPetFoodUI : MonoBehaviour {

	public static string Name = "BuyPetFoodPanel";


	public UISprite food1Sprite;
	public UILabel food1Label;
	public UISprite food2Sprite;
	public UILabel food2Label;
	public UILabel labPrice1;
	public UILabel labPrice2;
	private const int REQUEST_LESS = 110;	
	private const int REQUEST_MORE = 111;
	
	private PayConfigItem payConfigLess;
	private PayConfigItem payConfigMore;
	private int food1Num = 10;
	private int food2Num = 50;
	public UILabel foodNum;
	
	private PetFood food;

	public UILabel labFootNums;
	public UISprite price1Sprite;
	public UISprite price2Sprite;
	
	/// <summary>
	/// Called through SendMessage with the food's item id minus the first fish item id.
	/// GetBuyFoodCount must run before the price blocks, because they read both pay configs.
	/// </summary>
	public void Init(int foodId){
		food = PetManager.SharedPetManager().GetPetFoodByFoodId(foodId);
		GetBuyFoodCount ();
		food1Sprite.spriteName = PetManager.SharedPetManager().GetItemById(food.m_ItemId).spriteName;
		food2Sprite.spriteName = PetManager.SharedPetManager().GetItemById(food.m_ItemId).spriteName;

		// Each price label uses the first positive price in the order coin, diamond, money. A
		// money price hides the currency sprite and shows the amount with a yuan suffix. If all
		// three prices are zero, the label keeps its previous text.
		if (payConfigLess.priceInCoin > 0) {
			price1Sprite.gameObject.SetActive(true);
			price1Sprite.spriteName = ItemManager.instance.GetItem(ItemID.VaribleItemId_YingBi).spriteName;
			labPrice1.text = payConfigLess.priceInCoin.ToString();
		} else if (payConfigLess.priceInDiamond > 0) {
			price1Sprite.gameObject.SetActive(true);
			price1Sprite.spriteName = ItemManager.instance.GetItem(ItemID.VaribleItemId_Jinbi).spriteName;
			labPrice1.text = payConfigLess.priceInDiamond.ToString();

		} else if (payConfigLess.priceInMoney > 0) {
			price1Sprite.gameObject.SetActive(false);
			labPrice1.text = payConfigLess.priceInMoney + "元";

		}
		
		if (payConfigMore.priceInCoin > 0) {
			price2Sprite.gameObject.SetActive(true);
			price2Sprite.spriteName = ItemManager.instance.GetItem(ItemID.VaribleItemId_YingBi).spriteName;
			labPrice2.text = payConfigMore.priceInCoin.ToString();
		} else if (payConfigMore.priceInDiamond > 0) {
			price2Sprite.gameObject.SetActive(true);
			price2Sprite.spriteName = ItemManager.instance.GetItem(ItemID.VaribleItemId_Jinbi).spriteName;
			labPrice2.text = payConfigMore.priceInDiamond.ToString();
			
		} else if (payConfigMore.priceInMoney > 0) {
			price2Sprite.gameObject.SetActive(false);
			labPrice2.text = payConfigMore.priceInMoney + "元";
			
		}
		
		food1Label.text = "x" + food1Num;
		food2Label.text = "x" + food2Num;

		setFoodNums();
	}

	/// <summary>
	/// Each price string holds an amount and a pay config id joined by an underscore. For example,
	/// "10_5" gives an amount of 10 and the pay config with id 5.
	/// </summary>
	private void GetBuyFoodCount(){
		string[] 	petFoodLess = food.m_priceLess.Split ('_');
		string[] 	petFoodMore = food.m_priceMore.Split ('_');
		
		food1Num = int.Parse (petFoodLess [0]);
		payConfigLess = PayConfigManager.getPayConfig(int.Parse(petFoodLess[1]));
		
		food2Num = int.Parse (petFoodMore [0]);
		payConfigMore = PayConfigManager.getPayConfig(int.Parse(petFoodMore[1]));

	}

	/// <summary>
	/// Shows a count of 0 when the item lookup returns null, and writes nothing while food is
	/// unset.
	/// </summary>
	private void setFoodNums(){
		if (food != null) {
			Item foodItem = PetManager.SharedPetManager().GetItemById(food.m_ItemId);
			if(foodItem != null){
				labFootNums.text = "现拥有 ： " + foodItem.Count;
			}else{
				labFootNums.text = "现拥有 ： 0";
			}
		
		}
	}

	public void OnClose()
	{
		UIManager.instance.HidePanel (Name);
		// Lets an open PetFoodUI panel refresh its food list. The message is ignored if that panel
		// has no UpdateFoods receiver.
		if (UIManager.instance.GetPanel (PetFoodUI.Name) != null) {
			UIManager.instance.GetPanel (PetFoodUI.Name).SendMessage ("UpdateFoods", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Coin takes precedence over diamond. A successful currency spend finishes at once through
	/// onPayEnd. Otherwise a money price buys the food itself, with payByMoney as the callback. A
	/// currency price that could not be spent instead buys priceInLess of that currency item, with
	/// payBuyItem as the callback.
	/// </summary>
	private void BuyFood(PayConfigItem config, int nums, 
	                     CallBack_Void_BII payByMoney, CallBack_Void_BII payBuyItem)
	{
		ItemID itemId = ItemID.None;
		int itemCount = 0;
		
		if (config.priceInCoin > 0) {
			itemId = ItemID.VaribleItemId_YingBi;
			itemCount = config.priceInCoin;
		} else if (config.priceInDiamond > 0) {
			itemId = ItemID.VaribleItemId_Jinbi;
			itemCount = config.priceInDiamond;
		}
		
		if (itemId > 0) {
			if (ItemManager.instance.UseItem(itemId, itemCount)) {
				onPayEnd (nums);
				return;
			}
		}
		if (config.priceInMoney > 0) {
			PaymentManager.instance.StartBuyItem(-1, food.m_ItemId, nums, payByMoney);
		} else {
			PaymentManager.instance.StartBuyItem(-1, (int)itemId, config.priceInLess, payBuyItem);
		}
	}
	
	public void BuyFood1()
	{
		BuyFood (payConfigLess, food1Num, new CallBack_Void_BII (OnPayCallback1), new CallBack_Void_BII(OnAddFood1));
	}
	
	public void BuyFood2()
	{
		BuyFood (payConfigMore, food2Num, new CallBack_Void_BII (OnPayCallback2), new CallBack_Void_BII(OnAddFood2));
	}

	/// <summary>
	/// Callback after buying the currency item: on success it runs the first option's whole
	/// purchase again, which retries the spend.
	/// </summary>
	public void OnAddFood1(bool result, int param1, int param2)
	{
		if (result) {
			BuyFood1 ();
		}
	}
	
	public void OnAddFood2(bool result, int param1, int param2)
	{
		if (result) {
			BuyFood2 ();
		}
	}

	/// <summary>
	/// Payment callback for the first option. It refreshes the owned count, asks CheckPetUI to run
	/// UpdateFeedBtn (SendMessage also reaches private methods), and shows a tip with food1Num.
	/// </summary>
	public void OnPayCallback1(
		bool result, int param1, int param2)
	{
		setFoodNums();
		UIManager.instance.GetPanel (CheckPetUI.Name).SendMessage ("UpdateFeedBtn");
		Item item = PetManager.SharedPetManager ().GetItemById (food.m_ItemId);
		UIManager.instance.showAlertTip ("获得 " + food1Num + " " + item.name);
	}
	
	public void OnPayCallback2(
		bool result, int param1, int param2)
	{
		setFoodNums();
		UIManager.instance.GetPanel (CheckPetUI.Name).SendMessage ("UpdateFeedBtn");
		Item item = PetManager.SharedPetManager ().GetItemById (food.m_ItemId);
		UIManager.instance.showAlertTip ("获得 " + food2Num + " " + item.name);
	}
	
	/// <summary>
	/// Adds the food to the inventory directly, then does the same refresh and tip as the payment
	/// callbacks.
	/// </summary>
	private void onPayEnd(int nums){	
		PetManager.SharedPetManager().AddItem(food.m_ItemId, nums);
		setFoodNums();
		UIManager.instance.GetPanel(CheckPetUI.Name).SendMessage("UpdateFeedBtn");
		Item item = PetManager.SharedPetManager().GetItemById(food.m_ItemId);
		UIManager.instance.showAlertTip("获得 " + nums + " " + item.name);
	}

}
