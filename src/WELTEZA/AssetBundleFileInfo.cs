/*
 * Describes one bundle file by name, hash string and byte size; ApplyUpdate compares size with the
 * downloaded byte count.
 */
using UnityEngine;
using System.Runtime.Serialization;

namespace WELTEZA
{
	[System.Serializable]
	public class AssetBundleFileInfo
	{
		public const int VERSION = 0;
		public string name;
		public string md5; 
		public int size;

		public AssetBundleFileInfo() {}

		/// <summary>
		/// Reads the three keys GetObjectData writes; the "_v" value is written but not read back.
		/// </summary>
		protected AssetBundleFileInfo (SerializationInfo info, StreamingContext context)
		{
			name = info.GetString ("name");
			md5  = info.GetString ("md5");
			size = info.GetInt32 ("size");
		}

		public virtual void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			info.AddValue ("_v", VERSION);
			info.AddValue ("name", name);
			info.AddValue ("md5", md5);
			info.AddValue ("size", size);
		}
	}

}
