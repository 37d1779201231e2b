using UnityEngine;

/// <summary>
/// Asks before another pet takes the boat.
/// </summary>
public class ConfirmChangeShowPetUI : MonoBehaviour
{
    public static string Name = "ConfirmChangeShowPetPanel";

    public void OnConfirm()
    {
        UIManager.instance.HidePanel(Name);
        CheckPetUI.instance.ChangeShowPet();
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name);
    }
}
