/*
 * Invokes optional callbacks so that a null delegate does nothing and any exception it throws is
 * logged to the Unity console instead of reaching the caller.
 */
using System;
using UnityEngine;

namespace Callavik.Extensions
{
    public static class DelegateExtensions
    {
        public static void InvokeIgnoreException<T>(this Action<T> action, T arg)
        {
            if (action != null)
            {
                try
                {
                    action(arg);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }

        public static TResult InvokeIgnoreException<TArg, TResult>(
            this Func<TArg, TResult> func, TResult def, TArg arg)
        {
            if (func != null)
            {
                try
                {
                    return func(arg);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
            // Reached both when func is null and when it threw, so def stands for either case.
            return def;
        }
    }
}
