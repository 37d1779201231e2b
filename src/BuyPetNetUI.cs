/*
 * Sells a pet net for diamonds and then opens the selected pet's egg; if the diamonds can't be
 * spent, it starts a payment that calls OnBuy again.
 */
using UnityEngine;

public class BuyPetNetUI : MonoBehaviour {

	public static string Name = "BuyPetNetPanel";
	private const int REQUEST_CODE = 100;

	public void OnClose()
	{
		UIManager.instance.HidePanel (Name);
	}


	/// <summary>
	/// Spends 20 Diamond items. On success, PetUI updates its net count and records the purchase
	/// for the selected pet. If OpenEgg returns false, the loading panel is shown, and
	/// OpenEggCallback hides it later.
	/// </summary>
	public void OnBuy(){
		LogSender.SaveIntentPayInfo (PayReason.USE_ITEM, (int)ItemID.PetNet, 1, -1, PayPos.USE_ITEM, "");
		bool isPaid = PetManager.SharedPetManager().UseItem(ItemID.Diamond, 20);
		if (isPaid) {
			UIManager.instance.GetPanel(PetUI.Name).SendMessage("UpdateNetNum");
			UIManager.instance.GetPanel(PetUI.Name).SendMessage("SaveHavePayNetForPet",PetManager.SharedPetManager().GetSelectedPetId());
			bool isEggExist = PetRewardManager.SharedPetRewardManager().OpenEgg(PetManager.SharedPetManager().GetSelectedPetId(), OpenEggCallback);
			if(!isEggExist){
				UIManager.instance.ShowPanel(LoadingPetAssetUI.Name);
			}
			OnClose();
		} else {
			PetManager.SharedPetManager().mPetInf.StartPay(PetPayReason.Buy_Pet_Net, 
			                                               1, 70, new CallBack_Void(OnBuy));
		}
	}

	private void onPayEnd (bool result, int moneyCount, int requestCode)
	{
		Debug.Log("pet net onPayEnd");
		// Acts only on this panel's request code, and shows a failure tip.
		if (REQUEST_CODE == requestCode) {
			if (!result) {
				UIManager.instance.showAlertTip("支付失败");			
			}

		}
	}


	public void OpenEggCallback(){
		UIManager.instance.HidePanel(LoadingPetAssetUI.Name);
		UIManager.instance.GetPanel(PetUI.Name).SendMessage("continueOpenEgg");
	}

}
