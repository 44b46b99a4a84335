// Stand-in for NGUI's tweens (UITweener, TweenPosition/Scale/Rotation/Alpha) and UISpriteAnimation: run on Update by real frame time (unless ignoreTimeScale is off); Once tweens disable themselves at the end.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    [NonSerialized] bool mStarted;
    [NonSerialized] bool mForward = true;
    [NonSerialized] float mWait;
    [NonSerialized] float mFactor;

    void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!mStarted) { mStarted = true; mWait = delay; }
        if (mWait > 0f) { mWait -= dt; if (mWait > 0f) return; dt = -mWait; }
        // The factor is used as is; NGUI first passes it through the tween's animationCurve and
        // easing method.
        float step = duration > 0f ? dt / duration : 1f;
        mFactor += mForward ? step : -step;
        if (style == Style.Loop) mFactor -= Mathf.Floor(mFactor);
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mForward = !mForward;
        }
        else if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
        {
            // Stopping here runs no onFinished callbacks, which NGUI calls when a tween ends.
            Sample(Mathf.Clamp01(mFactor));
            enabled = false;
            return;
        }
        Sample(mFactor);
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mForward ? 0f : 1f;
        Sample(mFactor);
    }

    public void Play(bool forward)
    {
        mForward = forward;
        enabled = true;
    }

    public void PlayForward() { Play(true); }

    protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

    protected override void Sample(float f) { value = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void Sample(float f) { value = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

    protected override void Sample(float f) { value = Quaternion.Euler(Vector3.Lerp(from, to, f)); }
}

// Fades the widget, or the panel, on the same object.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get { UIWidget w = GetComponent<UIWidget>(); if (w != null) return w.alpha; UIPanel p = GetComponent<UIPanel>(); return p != null ? p.alpha : 1f; }
        set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; UIPanel p = GetComponent<UIPanel>(); if (p != null) p.alpha = value; }
    }

    protected override void Sample(float f) { value = Mathf.Lerp(from, to, f); }
}

// Steps the sprite on the same object through namePrefix + frame number.
public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public string namePrefix = "";
    public bool loop = true;
    public int frameCount = 1; // the atlas that listed the frames is missing: the view says how many there are
    [NonSerialized] bool mActive = true;
    [NonSerialized] float mDelta;
    [NonSerialized] int mIndex;

    public bool isPlaying { get { return enabled && mActive; } }

    public void ResetToBeginning()
    {
        mActive = true;
        mIndex = 0;
        mDelta = 0f;
        SetSprite();
    }

    void Update()
    {
        if (!mActive || framesPerSecond <= 0) return;
        mDelta += Time.unscaledDeltaTime;
        float rate = 1f / framesPerSecond;
        while (mActive && mDelta >= rate)
        {
            mDelta -= rate;
            if (++mIndex < frameCount) continue;
            if (loop) mIndex = 0;
            else { mIndex = frameCount - 1; mActive = false; }
        }
        SetSprite();
    }

    void SetSprite()
    {
        UISprite sp = GetComponent<UISprite>();
        // Frames are named prefix plus 0, 1, 2 and so on, where NGUI takes the atlas sprites whose
        // names start with the prefix, in sorted order.
        if (sp != null) sp.spriteName = namePrefix + mIndex;
    }
}
