using UnityEngine;

/// <summary>
/// Shown while a pet's bundle loads; its cancel button asks before the download stops.
/// </summary>
public class LoadingPetAssetUI : MonoBehaviour
{
    public static string Name = "LoadingPetAssetPanel";

    public void OnClose()
    {
        UIManager.instance.ShowPanel(CancelLoadPetWarningUI.Name, MaskWndDepth.Depth1000);
    }
}
