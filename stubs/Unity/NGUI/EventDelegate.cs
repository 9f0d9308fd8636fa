// Stand-in for NGUI's EventDelegate: a callback, or a method named on a target MonoBehaviour, run on Execute.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;
    [NonSerialized] Callback mCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; target = call?.Target as MonoBehaviour; methodName = call?.Method.Name; }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    public bool Execute()
    {
        if (mCallback != null) { mCallback(); return true; }
        if (target == null || string.IsNullOrEmpty(methodName)) return false;
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            // Only parameterless methods are found here, while NGUI's EventDelegate can also call
            // methods that take parameters.
            var m = t.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m == null) continue;
            m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            return true;
        }
        return false;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; ++i) list[i]?.Execute();
    }
}
