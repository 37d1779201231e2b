// Stand-in for NGUI's widgets: they keep what the game sets on them; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = new Color(1f, 1f, 1f, 1f);
}

public class UILabel : UIWidget
{
    public string text;
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
}
