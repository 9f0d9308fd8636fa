// Stand-in for NGUI's UITweener and TweenAlpha/Position/Rotation/Scale: each frame moves a value from `from` to `to` over `duration` seconds of Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    /// <summary>
    /// NGUI's Method also has BounceIn and BounceOut, which are left out here.
    /// </summary>
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
    public enum Style { Once, Loop, PingPong }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public AnimationCurve animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor, mDirection = 1f, mStartTime;
    bool mStarted;

    public float tweenFactor { get => mFactor; set => mFactor = Mathf.Clamp01(value); }

    /// <summary>
    /// Uses scaled Time.time and Time.deltaTime only; NGUI's UITweener has an ignoreTimeScale flag,
    /// on by default, that runs it on real time instead.
    /// </summary>
    protected void Update()
    {
        if (!mStarted) { mStarted = true; mStartTime = Time.time + delay; }
        if (Time.time < mStartTime) return;
        mFactor += mDirection * (duration > 0f ? Time.deltaTime / duration : 1f);
        if (style == Style.Once)
        {
            if (mFactor >= 1f || mFactor <= 0f)
            {
                mFactor = Mathf.Clamp01(mFactor);
                Sample(mFactor, true);
                enabled = false;
                EventDelegate.Execute(onFinished);
                return;
            }
        }
        else if (mFactor > 1f || mFactor < 0f)
        {
            float over = mFactor > 1f ? mFactor - 1f : -mFactor;
            over -= Mathf.FloorToInt(over);
            if (style == Style.Loop) mFactor = mDirection > 0f ? over : 1f - over;
            else { mFactor = mDirection > 0f ? 1f - over : over; mDirection = -mDirection; }
        }
        Sample(mFactor, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        float v = Mathf.Clamp01(factor);
        if (method == Method.EaseIn) v = 1f - Mathf.Cos(0.5f * Mathf.PI * v);
        else if (method == Method.EaseOut) v = Mathf.Sin(0.5f * Mathf.PI * v);
        else if (method == Method.EaseInOut) v = 0.5f - 0.5f * Mathf.Cos(Mathf.PI * v);
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(v) : v, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>
    /// In NGUI, Play ends by calling Update, so the first step is sampled in the same frame; here
    /// it only sets the direction and waits for the next Update.
    /// </summary>
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        if (!enabled) { enabled = true; mStarted = false; }
    }

    public void PlayForward() => Play(true);
    public void PlayReverse() => Play(false);

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        var comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        comp.onFinished.Clear();
        comp.enabled = true;
        return comp;
    }

    protected static T Finish<T>(T comp) where T : UITweener
    {
        if (comp.duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }

    protected static Vector3 Lerp(Vector3 a, Vector3 b, float f) => a * (1f - f) + b * f;
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    UIRect rect { get { var r = GetComponent<UIRect>(); return r != null ? r : GetComponentInChildren<UIRect>(); } }
    public float value
    {
        get { var r = rect; return r != null ? r.alpha : 1f; }
        set { var r = rect; if (r != null) r.alpha = value; }
    }

    protected override void OnUpdate(float f, bool isFinished) => value = from + (to - from) * f;

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        var comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        return Finish(comp);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    public Vector3 value { get => transform.localPosition; set => transform.localPosition = value; }

    protected override void OnUpdate(float f, bool isFinished) => value = Lerp(from, to, f);

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        var comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        return Finish(comp);
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float f, bool isFinished) => transform.localRotation = Quaternion.Euler(Lerp(from, to, f));
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    public Vector3 value { get => transform.localScale; set => transform.localScale = value; }

    protected override void OnUpdate(float f, bool isFinished) => value = Lerp(from, to, f);

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        var comp = Begin<TweenScale>(go, duration);
        comp.from = comp.value;
        comp.to = scale;
        return Finish(comp);
    }
}
