/*
 * Confirms cancelling pet asset downloads: it hides this warning and both loading panels, stops
 * the download, then asks PetUI, if it exists, to recheck pet status.
 */
using UnityEngine;

public class CancelLoadPetWarningUI : MonoBehaviour {

	public static string Name = "CancelLoadPetWarningPanel";

	public void OnConfirm()
	{
		UIManager.instance.HidePanel (Name);
		UIManager.instance.HidePanel("LoadingAllPetAssetPanel");
		PetModelManager.SharedPetModelManager().CancelDownLoadPetAsset();
		UIManager.instance.HidePanel (LoadingPetAssetUI.Name);

		GameObject petUI=UIManager.instance.GetPanel (PetUI.Name);
		if (petUI != null) {
			petUI.SendMessage ("checkPetStatus");
		}
	}

	public void OnClose()
	{
		UIManager.instance.HidePanel (Name);

	}
}
