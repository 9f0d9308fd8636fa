using System;
using Callavik.Center;

namespace WELTEZA
{
	/// <summary>
	/// The update plan (new client info and the files to download) and its progress, which the
	/// downloader advances and the progress bar polls.
	/// </summary>
	public class AssetBundleUpdate
	{
		public ClientInfo clientInfo;
		public AssetBundleFileInfo[] updateList;

		public int currentFileIndex = -1;
		public float currentFileProgress;
		public bool running;
		public bool completed;
		public Exception error;

		public AssetBundleUpdate(ClientInfo clientInfo, AssetBundleFileInfo[] updateList)
		{
			this.clientInfo = clientInfo;
			this.updateList = updateList;
		}

		/// <summary>
		/// Downloaded files replace bundles the running client has already loaded.
		/// </summary>
		public bool shouldRestart
		{
			get { return updateList != null && updateList.Length > 0; }
		}

		public AssetBundleFileInfo Current
		{
			get { return updateList[currentFileIndex]; }
		}

		public bool MoveNext()
		{
			if (currentFileIndex + 1 < updateList.Length)
			{
				currentFileIndex++;
				running = true;
				return true;
			}
			running = false;
			completed = true;
			return false;
		}

		public void Fail(Exception ex)
		{
			error = ex;
			running = false;
		}
	}
}
