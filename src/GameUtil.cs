using UnityEngine;

public static class GameUtil
{
    /// <summary>
    /// Sets the layer of the object and of everything below it.
    /// </summary>
    public static void SetGameObjectLayer(GameObject obj, int layer)
    {
        obj.layer = layer;
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            SetGameObjectLayer(obj.transform.GetChild(i).gameObject, layer);
        }
    }
}
