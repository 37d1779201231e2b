/*
 * Writes one label line per food in PetManager's food list, with the item name and the count held,
 * rebuilt each time the panel is enabled.
 */
using UnityEngine;

/// <summary>
/// Lists each pet food with the count held.
/// </summary>
public class PetFoodUI : MonoBehaviour
{
    public static string Name = "PetFoodPanel";

    public UILabel label;

    void OnEnable()
    {
        UpdateFoods();
    }

    public void UpdateFoods()
    {
        // Cleared first so that a repeated call does not append to the old list.
        label.text = "";
        foreach (PetFood food in PetManager.SharedPetManager().m_PetConfigs.m_PetFoodArr)
        {
            Item item = PetManager.SharedPetManager().GetPetFoodItem(food);
            label.text += item.name + " x" + item.Count + "\n";
        }
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name);
    }
}
