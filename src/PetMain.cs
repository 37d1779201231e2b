using UnityEngine;

/// <summary>
/// The start: in Unity it sits on an object of the first scene.
/// </summary>
public class PetMain : MonoBehaviour
{
    void Start()
    {
        GameObject managers = new GameObject("PetManagers");
        managers.AddComponent<ItemManager>();
        managers.AddComponent<PetManager>();
        managers.AddComponent<PetModelManager>();
        managers.AddComponent<PetRewardManager>();
        new GameObject("UIRoot").AddComponent<UIManager>();
        PetManager.SharedPetManager().Initialize(new DefaultPetInfImpl());
        UIManager.instance.ShowPanel(PetUI.Name);
    }
}
