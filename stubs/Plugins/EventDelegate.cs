// Stand-in for NGUI's EventDelegate: a callback given in code, or a script's method named in a
// view (target and methodName).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>
/// Calls either the callback it was made with, or the method named methodName (public or not,
/// without parameters) on target. A view can only name target's object, so when target's own
/// script lacks the method, the object's other scripts are tried.
/// </summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;
    [NonSerialized] Callback callback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    /// <summary>Runs the callback or the named method; says whether something was called.</summary>
    public bool Execute()
    {
        if (callback != null)
        {
            callback();
            return true;
        }
        if (target == null || string.IsNullOrEmpty(methodName))
        {
            return false;
        }
        var scripts = new List<MonoBehaviour> { target };
        scripts.AddRange(target.GetComponents<MonoBehaviour>());
        foreach (MonoBehaviour script in scripts)
        {
            MethodInfo method = Find(script.GetType(), methodName);
            if (method == null)
            {
                continue;
            }
            try
            {
                method.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
            }
            return true;
        }
        Debug.LogError("EventDelegate: " + target.name + " has no method " + methodName + "()");
        return false;
    }

    static MethodInfo Find(Type type, string name)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
            if (m != null)
            {
                return m;
            }
        }
        return null;
    }

    /// <summary>Runs each delegate of the list, in order; the list may change meanwhile.</summary>
    internal static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate d in list.ToArray())
        {
            d?.Execute();
        }
    }
}
