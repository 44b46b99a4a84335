// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite): the values the game sets and the host prints; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    public Color color = Color.white;
    public int depth;
    public float aspectRatio = 1f;
    [SerializeField] int mWidth = 100;
    [SerializeField] int mHeight = 100;
    [SerializeField] AspectRatioSource mKeep = AspectRatioSource.Free;

    public float alpha { get { return color.a; } set { color.a = value; } }
    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    public int width
    {
        get { return mWidth; }
        set { mWidth = value; if (mKeep == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(value / aspectRatio); }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; if (mKeep == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(value * aspectRatio); }
    }

    // Switching it on keeps the present proportions.
    public AspectRatioSource keepAspectRatio
    {
        get { return mKeep; }
        set { mKeep = value; if (value != AspectRatioSource.Free && mHeight != 0) aspectRatio = (float)mWidth / mHeight; }
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
    }

    // NGUI rebuilds its cached geometry here; the stand-in draws nothing and caches nothing, so there is nothing to rebuild.
    public void Invalidate(bool includeChildren) { }

    protected void SetSize(int w, int h) { mWidth = w; mHeight = h; }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
    public Color gradientTop = Color.white;
    public Color gradientBottom = Color.white;
}

public class UISpriteData
{
    public string name;
    public int width;
    public int height;
}

public class UISprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

    public string spriteName = "";
    public Type type = Type.Simple;
    [SerializeField] float mFillAmount = 1f;

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

    // The atlases are missing: every named sprite has the same size.
    public UISpriteData GetAtlasSprite()
    {
        if (string.IsNullOrEmpty(spriteName)) return null;
        return new UISpriteData { name = spriteName, width = 64, height = 64 };
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sp = GetAtlasSprite();
        if (sp != null && (type == Type.Simple || type == Type.Filled)) SetSize(sp.width, sp.height);
    }
}
