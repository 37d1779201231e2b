// Stand-in for NGUI's tweens: nothing is drawn, so a tween sets its end value when it plays and
// its start value when it is reset.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut
    }

    /// <summary>
    /// Kept but never read in this stub; NGUI shapes the tween's curve with it.
    /// </summary>
    public Method method;

    public void ResetToBeginning() { Sample(false); }

    public void PlayForward() { Sample(true); }

    protected abstract void Sample(bool atEnd);

    protected static T Begin<T>(GameObject go) where T : UITweener
    {
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(bool atEnd) { transform.localScale = atEnd ? to : from; }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(bool atEnd) { transform.localPosition = atEnd ? to : from; }

    /// <summary>
    /// In this stub duration is ignored and the object moves to pos at once, where NGUI moves it
    /// over duration seconds.
    /// </summary>
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = Begin<TweenPosition>(go);
        tween.from = go.transform.localPosition;
        tween.to = pos;
        tween.PlayForward();
        return tween;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Sample(bool atEnd)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget == null) return;
        Color c = widget.color;
        widget.color = new Color(c.r, c.g, c.b, atEnd ? to : from);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go);
        tween.from = go.GetComponent<UIWidget>() != null ? go.GetComponent<UIWidget>().color.a : 1f;
        tween.to = alpha;
        tween.PlayForward();
        return tween;
    }
}
