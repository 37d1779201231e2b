using UnityEngine;

/// <summary>
/// Shows the reward that was got, set in reward before the panel is shown.
/// </summary>
public class GetPetTipUI : MonoBehaviour
{
    public static string Name = "GetPetTipPanel";

    public static Item reward;

    public UILabel label;

    void OnEnable()
    {
        label.text = "获得 " + reward.name;
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name);
    }
}
