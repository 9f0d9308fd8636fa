// Stand-in for the U8SDK channel sign-in bridge: holds the login/logout hooks the game sets and never fires them (no channel SDK here).
using System;
using UnityEngine;

public class U8SDKCallback : MonoBehaviour
{
    static U8SDKCallback instance;

    public static U8SDKCallback InitCallback()
    {
        if (instance == null) instance = new GameObject("U8SDK_callback").AddComponent<U8SDKCallback>();
        return instance;
    }
}

public abstract class U8SDKInterface
{
    static U8SDKInterface instance;
    public static U8SDKInterface Instance => instance ??= new NoChannel();

    public Action<string> OnLoginSuc;
    public Action OnLogout;

    sealed class NoChannel : U8SDKInterface { }
}
