/*
 * Forwards push-related calls to the current Android activity of the Unity player. Each method
 * looks up com.unity3d.player.UnityPlayer, reads its static currentActivity and calls a Java
 * method by name, passing its arguments through. The two getters return the Java result.
 * AndroidJavaClass needs an Android player, and the activity must define each named method.
 */
using UnityEngine;

namespace Norvotor
{
	public static class PushHelper
	{
		public static void StopPush ()
		{
			// A new class handle and activity reference are fetched on each call; nothing is kept
			// between calls.
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			jo.Call ("stopPush");
		}

		public static void ResumePush ()
		{
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			jo.Call ("resumePush");
		}

		public static void LocalNotification (string localNotificationList)
		{
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			jo.Call ("localNotification", localNotificationList);
		}

		public static void SetTag (string tag)
		{
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			jo.Call ("setTag", tag);
		}

		public static void SetAlias (string alias)
		{
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			jo.Call ("setAlias", alias);
		}

		public static void SetSilenceTime (int startHour, int startMinute, int endHour, int endMinute)
		{
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			jo.Call ("setSilenceTime", startHour, startMinute, endHour, endMinute);
		}

		public static bool GetConnectionState ()
		{
			bool pushState = false;
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			// The false initial value is replaced by the Java method's result.
			pushState = jo.Call<bool> ("getConnectionState");
			return pushState;
		}

		public static string GetRegistrationID ()
		{
			string id = string.Empty;
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			// The empty initial value is replaced by whatever the Java method returns.
			id = jo.Call<string> ("getRegistrationID");
			return id;
		}
	}
}
