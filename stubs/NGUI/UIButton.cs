// Stand-in for NGUI's input widgets (UIButton, UIEventListener, UIInput, UIProgressBar): clicks arrive as the OnClick message.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    [SerializeField] string mNormalSprite;

    // As NGUI: the button's sprite on the same object shows the normal sprite.
    public string normalSprite
    {
        get
        {
            if (mNormalSprite == null) { UISprite sp = GetComponent<UISprite>(); if (sp != null) return sp.spriteName; }
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            UISprite sp = GetComponent<UISprite>();
            if (sp != null) sp.spriteName = value;
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick() { if (onClick != null) onClick(gameObject); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

public class UIInput : MonoBehaviour
{
    public UILabel label;
    [SerializeField] string mValue = "";
    [SerializeField] string mDefaultText = "";

    // The label shows the typed text, or the default text while nothing is typed.
    public string value { get { return mValue; } set { mValue = value ?? ""; UpdateLabel(); } }
    public string defaultText { get { return mDefaultText; } set { mDefaultText = value; UpdateLabel(); } }

    void UpdateLabel() { if (label != null) label.text = mValue.Length > 0 ? mValue : mDefaultText; }
}

public class UIProgressBar : MonoBehaviour
{
    public UIWidget foregroundWidget;
    [SerializeField] float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            mValue = Mathf.Clamp01(value);
            UISprite sp = foregroundWidget as UISprite;
            if (sp != null) sp.fillAmount = mValue;
        }
    }
}
