using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the UI root. Panels are made from Resources "UI/" + name under the root the first time
/// they are shown, keeping Unity's "(Clone)" name.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    private Dictionary<string, GameObject> m_Panels = new Dictionary<string, GameObject>();

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The depth is kept as the panel's local z: the deeper panel is in front.
    /// </summary>
    public void ShowPanel(string name, int depth = 0)
    {
        GameObject panel = GetPanel(name);
        if (panel == null)
        {
            panel = Instantiate(Resources.Load("UI/" + name, typeof(GameObject))) as GameObject;
            panel.transform.parent = transform;
            m_Panels[name] = panel;
        }
        panel.SetActive(true);
        panel.transform.localPosition = new Vector3(0, 0, -depth);
    }

    /// <summary>
    /// The panel made under that name, shown or hidden; null when there is none.
    /// </summary>
    public GameObject GetPanel(string name)
    {
        GameObject panel;
        m_Panels.TryGetValue(name, out panel);
        return panel;
    }

    public void HidePanel(string name, bool destroy = true)
    {
        GameObject panel = GetPanel(name);
        if (panel == null)
        {
            return;
        }
        if (destroy)
        {
            m_Panels.Remove(name);
            Destroy(panel);
        }
        else
        {
            panel.SetActive(false);
        }
    }

    /// <summary>
    /// There is no renderer here, so the tip goes to the log.
    /// </summary>
    public void showAlertTip(string text)
    {
        Debug.Log("[Tip] " + text);
    }
}
