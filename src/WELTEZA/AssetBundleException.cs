/*
 * Exception types for bundle loading and downloading, each carrying the name of the bundle
 * involved; every subclass only builds its message from the names it receives.
 */
using System;

namespace WELTEZA
{
	public class AssetBundleException : Exception
	{
		public AssetBundleException (string name, string desc) : base(desc)
		{
			assetBundleName = name;
		}

		public string assetBundleName { get; private set; }
	}

	public class AssetBundleNotFoundException : AssetBundleException
	{
		public AssetBundleNotFoundException (string name) : base(name, string.Format("AssetBundle {0} not found", name))
		{
		}
	}

	public class AssetBundleCorruptException : AssetBundleException
	{
		public AssetBundleCorruptException (string name) : base(name, string.Format("AssetBundle {0} is corrupt", name))
		{
		}
	}

	public class AssetBundleDownloadException : AssetBundleException
	{
		public AssetBundleDownloadException (string name, string error) : base(name, string.Format("AssetBundle {0} download error: {1}", name, error))
		{
		}
	}

	public class AssetNotFoundException : AssetBundleException
	{
		/// <summary>
		/// Format arguments are in bundle, asset order, so {1} is the asset name and {0} the bundle
		/// name.
		/// </summary>
		public AssetNotFoundException (string bundleName, string assetName) : base(bundleName, string.Format("Asset {1} not found in bundle {0}", bundleName, assetName))
		{
			this.assetName = assetName;
		}

		public string assetName { get; private set; }
	}
}
