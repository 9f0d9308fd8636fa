/*
 * A settable global flag; when set, LoadAsset<T> leaves .json names unchanged.
 */
using UnityEngine;

namespace WELTEZA
{
    public static class AssetBundleSimulationMode
    {
        private const string PREFS_KEY = "WELTEZA.AssetBundleSimulateMode";

        public static bool enabled { get; set; }
    }
}
