using UnityEngine;

/// <summary>
/// Tells that the pet must evolve before it levels further.
/// </summary>
public class EvolveTipUI : MonoBehaviour
{
    public static string Name = "EvolveTipPanel";

    public UILabel label;

    public static void Show(EvoleType type, int count, int petId, int depth)
    {
        UIManager.instance.ShowPanel(Name, depth);
        UIManager.instance.GetPanel(Name).GetComponent<EvolveTipUI>().label.text =
            PetManager.SharedPetManager().GetPetConfig(petId).m_Name + "需要进化才能继续升级";
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name);
    }
}
