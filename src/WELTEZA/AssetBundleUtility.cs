namespace WELTEZA
{
	public static class AssetBundleUtility
	{
		/// <summary>
		/// The platform folder of the bundles; this client is built for Android.
		/// </summary>
		public static string GetPlatformName()
		{
			return "Android";
		}
	}
}
