/*
 * Small helpers in the PrefabEvolution namespace: a wrapper that exposes a GameObject's own active
 * flag as a property, extension methods that set or clear HideFlags bits, and a generic factory
 * alongside a property that reports false.
 */
using UnityEngine;
using System;
using System.Linq.Expressions;

namespace PrefabEvolution
{
    public class GameObjectWrapper
    {
        public GameObject target;
        public GameObjectWrapper(GameObject target)
        {
            this.target = target;
        }

        /// <summary>
        /// Uses activeSelf, not activeInHierarchy, so an object under an inactive parent still
        /// reads true.
        /// </summary>
        public bool m_IsActive
        {
            get { return target.activeSelf; }
            set { target.SetActive(value); }
        }
    }
    
    static class PEHideFlagsUtility
    {
        internal static void HideFlagsSet(this UnityEngine.Object obj, HideFlags flags, bool value)
        {
            if (value)
            {
                AddHideFlags(obj, flags);
            }
            else
            {
                RemoveHideFlags(obj, flags);
            }
        }

        internal static void AddHideFlags(this UnityEngine.Object obj, HideFlags flags)
        {
            // OR adds the given bits and leaves every other flag as it was.
            obj.hideFlags |= flags;
        }

        internal static void RemoveHideFlags(this UnityEngine.Object obj, HideFlags flags)
        {
            // AND with the complement clears only the given bits. Removing HideInHierarchy from
            // HideInHierarchy|DontSave leaves DontSave.
            obj.hideFlags &= ~flags;
        }
    }

    public static class Utils
    {
        public static T Create<T>() where T : class, new()
        {
            return new T();
        }

        public static bool IsBuildingPlayer
        {
            // Returns false in every case.
            get { return false; }
        }
    }
}
