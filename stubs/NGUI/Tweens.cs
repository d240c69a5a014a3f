// Stand-in for the NGUI interface kit (not NGUI): tweens move a value over a time in game time.
using UnityEngine;

public class TweenAlpha : MonoBehaviour
{
    float from;
    float to;
    float duration;
    float elapsed;

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
        tween.from = widgets.Length > 0 ? widgets[0].alpha : 1f;
        tween.to = alpha;
        tween.duration = duration;
        tween.elapsed = 0f;
        if (duration <= 0f)
        {
            tween.Apply(alpha);
            tween.enabled = false;
        }
        else
        {
            tween.enabled = true;
        }
        return tween;
    }

    void Apply(float value)
    {
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true)) w.alpha = value;
    }

    void Update()
    {
        // The tween steps by Time.deltaTime, so it follows the game's time scale; NGUI's tweens
        // ignore the time scale by default and step in real time.
        elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(elapsed / duration);
        Apply(Mathf.Lerp(from, to, t));
        if (t >= 1f) enabled = false;
    }
}

public class TweenScale : MonoBehaviour
{
    Vector3 from;
    Vector3 to;
    float duration;
    float elapsed;

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = go.GetComponent<TweenScale>() ?? go.AddComponent<TweenScale>();
        tween.from = go.transform.localScale;
        tween.to = scale;
        tween.duration = duration;
        tween.elapsed = 0f;
        if (duration <= 0f)
        {
            go.transform.localScale = scale;
            tween.enabled = false;
        }
        else
        {
            tween.enabled = true;
        }
        return tween;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(elapsed / duration);
        transform.localScale = Vector3.Lerp(from, to, t);
        if (t >= 1f) enabled = false;
    }
}
