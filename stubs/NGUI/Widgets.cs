// Stand-in for the NGUI interface kit (not NGUI): widgets that hold what they show. Nothing is drawn;
// the host prints the active widgets as "the screen".
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    Color mColor = Color.white;

    public Color color { get { return mColor; } set { mColor = value; } }

    public float alpha { get { return mColor.a; } set { mColor.a = value; } }

    /// <summary>The stand-in has no atlas or texture sizes, so the widget keeps its scale.</summary>
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    string mText = string.Empty;

    public string text { get { return mText; } set { mText = value ?? string.Empty; } }
}

public class UISprite : UIWidget
{
    string mSpriteName = string.Empty;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

    /// <summary>The sprite's size in its atlas; without an atlas every sprite is one unit square.</summary>
    public Vector2 SpriteSize() { return Vector2.one; }
}

public class UITexture : UIWidget
{
    Texture mTexture;

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

/// <summary>An alpha that animations set; it is applied to the widgets under its object.</summary>
public class AnimatedAlpha : MonoBehaviour
{
    public float alpha = 1f;

    void LateUpdate()
    {
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true)) w.alpha = alpha;
    }
}
