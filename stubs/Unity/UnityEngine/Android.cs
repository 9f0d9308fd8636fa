// Stand-in for Unity's Android JNI bridge, playing the device: currentActivity answers getChannel, getPhoneModel and
// getAndroidVersion from UNITY_ANDROID_CHANNEL (default ""), UNITY_PHONE_MODEL ("stand-in") and
// UNITY_ANDROID_VERSION ("10"); every other call does nothing and returns the default value.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal AndroidJavaObject() { }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            var value = methodName switch
            {
                "getChannel" => Env("UNITY_ANDROID_CHANNEL", ""),
                "getPhoneModel" => Env("UNITY_PHONE_MODEL", "stand-in"),
                "getAndroidVersion" => Env("UNITY_ANDROID_VERSION", "10"),
                _ => null
            };
            return value is ReturnType r ? r : default;
        }

        public void Call(string methodName, params object[] args) { }

        public FieldType GetStatic<FieldType>(string fieldName) =>
            fieldName == "currentActivity" && new AndroidJavaObject() is FieldType activity ? activity : default;

        static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
