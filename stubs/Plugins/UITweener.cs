// Stand-in for NGUI's UITweener: the base of the tweens (TweenPosition, TweenScale,
// TweenRotation, TweenAlpha), which run over the engine's frames.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a value from "from" to "to" over duration seconds, after delay seconds, while enabled.
/// Once plays a single time, then disables itself and calls onFinished; Loop starts over;
/// PingPong turns back at each end. It advances by Time.unscaledDeltaTime while ignoreTimeScale
/// is set, else by Time.deltaTime. An enabled tween in a view plays forward from its start.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public float duration = 1f;
    public float delay;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float factor;
    bool forward = true;
    bool started;
    float startTime;

    /// <summary>How far the tween is, 0 (from) to 1 (to).</summary>
    public float tweenFactor
    {
        get { return factor; }
        set { factor = Mathf.Clamp01(value); }
    }

    /// <summary>Gets or adds a T on the object, puts it at its start and plays it once forward.</summary>
    public static T Begin<T>(GameObject go, float duration, float delay = 0f) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.started = false;
        comp.factor = 0f;
        comp.forward = true;
        comp.style = Style.Once;
        comp.duration = duration;
        comp.delay = delay;
        comp.enabled = true;
        return comp;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>Plays on from where the tween is, toward "to" or back toward "from".</summary>
    public void Play(bool forward)
    {
        this.forward = forward;
        enabled = true;
    }

    /// <summary>Puts the tween back at the start of its direction (from, or to when reversed), delay included.</summary>
    public void ResetToBeginning()
    {
        started = false;
        factor = forward ? 0f : 1f;
        OnUpdate(factor, false);
    }

    public void AddOnFinished(EventDelegate del)
    {
        onFinished.Add(del);
    }

    public void AddOnFinished(EventDelegate.Callback callback)
    {
        onFinished.Add(new EventDelegate(callback));
    }

    public void SetOnFinished(EventDelegate del)
    {
        onFinished.Clear();
        onFinished.Add(del);
    }

    public void SetOnFinished(EventDelegate.Callback callback)
    {
        SetOnFinished(new EventDelegate(callback));
    }

    void Update()
    {
        if (!enabled)
        {
            return;
        }
        float now = ignoreTimeScale ? Time.unscaledTime : Time.time;
        if (!started)
        {
            started = true;
            startTime = now + delay;
        }
        if (now < startTime)
        {
            return;
        }
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float step = duration > 0f ? delta / duration : 1f;
        factor += forward ? step : -step;
        if (style == Style.Loop && (factor > 1f || factor < 0f))
        {
            factor -= Mathf.Floor(factor);
        }
        else if (style == Style.PingPong && (factor > 1f || factor < 0f))
        {
            factor = factor > 1f ? 2f - factor : -factor;
            factor = Mathf.Clamp01(factor);
            forward = !forward;
        }
        if (style == Style.Once && (forward ? factor >= 1f : factor <= 0f))
        {
            factor = forward ? 1f : 0f;
            OnUpdate(factor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
            return;
        }
        OnUpdate(factor, false);
    }

    /// <summary>Sets the tweened value at this factor (0 to 1).</summary>
    protected abstract void OnUpdate(float factor, bool isFinished);
}
