// Stand-in for the iTween plug-in: MoveTo along a path over the engine's frames, with its start
// and complete messages.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// iTween.MoveTo adds one of these to the target, which moves it each frame (by Time.deltaTime)
/// along a smooth curve through the points of "path", then removes itself. Keys, any case:
/// path (Vector3[] or Transform[]), time (seconds, default 1) or speed (units a second), delay,
/// easetype (EaseType or its name, default easeOutExpo), looptype ("none" only), movetopath
/// (default true: the curve starts from where the target is), orienttopath and lookahead (the
/// target faces along the curve), onstart / oncomplete (method names sent by SendMessage to
/// onstarttarget / oncompletetarget, default the target, with onstartparams / oncompleteparams).
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeOutExpo }

    const int SamplesPerSection = 16;
    readonly Dictionary<string, object> args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
    readonly List<Vector3> points = new List<Vector3>();
    readonly List<float> lengths = new List<float>();
    EaseType easeType = EaseType.easeOutExpo;
    float duration, elapsed, waited;
    bool running;

    /// <summary>Moves the target along args["path"]; an earlier iTween on the target stops.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        foreach (iTween old in target.GetComponents<iTween>())
        {
            old.enabled = false;
            Destroy(old);
        }
        iTween tween = target.AddComponent<iTween>();
        foreach (DictionaryEntry e in args)
        {
            tween.args[(string)e.Key] = e.Value;
        }
        object ease = tween.Arg("easetype");
        if (ease is EaseType type)
        {
            tween.easeType = type;
        }
        else if (ease != null)
        {
            tween.easeType = (EaseType)Enum.Parse(typeof(EaseType), ease.ToString(), true);
        }
        object loop = tween.Arg("looptype");
        if (loop != null && !string.Equals(loop.ToString(), "none", StringComparison.OrdinalIgnoreCase))
        {
            Debug.LogWarning("iTween stand-in: looptype " + loop + " is played once");
        }
    }

    object Arg(string key)
    {
        object value;
        return args.TryGetValue(key, out value) ? value : null;
    }

    float Number(string key, float fallback)
    {
        object value = Arg(key);
        return value == null ? fallback : Convert.ToSingle(value);
    }

    void Update()
    {
        if (!enabled)
        {
            return;
        }
        if (!running)
        {
            waited += Time.deltaTime;
            if (waited < Number("delay", 0f))
            {
                return;
            }
            Begin();
            return;
        }
        elapsed += Time.deltaTime;
        float p = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        transform.position = PointAt(Ease(p));
        if (Arg("orienttopath") is bool orient && orient && p < 1f)
        {
            Vector3 ahead = PointAt(Ease(Mathf.Min(1f, p + Number("lookahead", 0.05f))));
            if (ahead != transform.position)
            {
                transform.LookAt(ahead);
            }
        }
        if (p >= 1f)
        {
            enabled = false;
            Send("oncomplete");
            Destroy(this);
        }
    }

    /// <summary>Builds the curve from the path as it is now, sends onstart, and starts the clock.</summary>
    void Begin()
    {
        var nodes = new List<Vector3>();
        object path = Arg("path");
        if (path is Vector3[] vectors)
        {
            nodes.AddRange(vectors);
        }
        else if (path is Transform[] transforms)
        {
            foreach (Transform t in transforms)
            {
                nodes.Add(t.position);
            }
        }
        bool moveToPath = !(Arg("movetopath") is bool b) || b;
        if (nodes.Count == 0 || moveToPath && nodes[0] != transform.position)
        {
            nodes.Insert(0, transform.position);
        }
        BuildCurve(nodes);
        float length = lengths[lengths.Count - 1];
        duration = Arg("speed") != null ? length / Number("speed", 1f) : Number("time", 1f);
        running = true;
        Send("onstart");
        if (duration <= 0f)
        {
            Update();
        }
    }

    /// <summary>Samples a Catmull-Rom curve through the nodes, keeping the length run so far at each sample.</summary>
    void BuildCurve(List<Vector3> nodes)
    {
        points.Clear();
        lengths.Clear();
        points.Add(nodes[0]);
        lengths.Add(0f);
        for (int i = 0; i + 1 < nodes.Count; i++)
        {
            Vector3 p0 = i > 0 ? nodes[i - 1] : 2f * nodes[i] - nodes[i + 1];
            Vector3 p3 = i + 2 < nodes.Count ? nodes[i + 2] : 2f * nodes[i + 1] - nodes[i];
            for (int s = 1; s <= SamplesPerSection; s++)
            {
                float t = (float)s / SamplesPerSection;
                Vector3 point = 0.5f * (2f * nodes[i] + (nodes[i + 1] - p0) * t
                    + (2f * p0 - 5f * nodes[i] + 4f * nodes[i + 1] - p3) * (t * t)
                    + (3f * nodes[i] - p0 - 3f * nodes[i + 1] + p3) * (t * t * t));
                lengths.Add(lengths[lengths.Count - 1] + Vector3.Distance(points[points.Count - 1], point));
                points.Add(point);
            }
        }
    }

    /// <summary>The point at this share (0 to 1) of the curve's length.</summary>
    Vector3 PointAt(float share)
    {
        float goal = share * lengths[lengths.Count - 1];
        for (int i = 1; i < points.Count; i++)
        {
            if (lengths[i] >= goal)
            {
                float piece = lengths[i] - lengths[i - 1];
                return Vector3.Lerp(points[i - 1], points[i], piece > 0f ? (goal - lengths[i - 1]) / piece : 1f);
            }
        }
        return points[points.Count - 1];
    }

    float Ease(float p)
    {
        switch (easeType)
        {
            case EaseType.easeInQuad: return p * p;
            case EaseType.easeOutQuad: return p * (2f - p);
            case EaseType.easeInOutQuad: return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
            case EaseType.easeOutExpo: return p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p);
            default: return p;
        }
    }

    void Send(string key)
    {
        object method = Arg(key);
        if (method == null)
        {
            return;
        }
        GameObject target = Arg(key + "target") as GameObject ?? gameObject;
        target.SendMessage(method.ToString(), Arg(key + "params"), SendMessageOptions.DontRequireReceiver);
    }
}
