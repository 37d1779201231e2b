/*
 * Evolves the selected pet in normal mode; on success the panel closes and the pet panel
 * refreshes, and otherwise it stays open and shows a tip.
 */
using UnityEngine;

/// <summary>
/// Evolves the selected pet with its fragments.
/// </summary>
public class EvolveUI : MonoBehaviour
{
    public static string Name = "EvolvePanel";

    public void OnEvolve()
    {
        EvoResult result = PetManager.SharedPetManager().PetEvolve(PetManager.SharedPetManager().GetSelectedPetId(), EvoMode.Normal);
        if (EvoResult.Success == result)
        {
            UIManager.instance.HidePanel(Name);
            CheckPetUI.instance.Refresh();
        }
        else if (EvoResult.InsufficientPet == result)
        {
            UIManager.instance.showAlertTip("进化碎片不足");
        }
        else
        {
            // Any result other than Success or InsufficientPet lands here and is shown as too low
            // a level.
            UIManager.instance.showAlertTip("等级不足，无法进化");
        }
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name);
    }
}
