/*
 * Static entry point that places one AssetBundleLoader and one AssetBundleDownloader on a
 * GameObject kept across scene loads, and exposes them along with the downloader's record and API
 * client. Initialize must finish before the other properties are read, since they dereference
 * those components. Calling Initialize again after success resets the loader instead of creating a
 * second object.
 */
using System;
using UnityEngine;
using System.Collections;
using FullSerializer;
using WELTEZA.Json;
using Callavik;
using Callavik.Center;
using Callavik.Promise;
using Callavik.Extensions;

namespace WELTEZA
{
	public static class AssetBundleManager
	{
		public static AssetBundleLoader loader { get; private set; }
		public static AssetBundleDownloader downloader { get; private set; }

		public static bool initialized
		{
			get { return loader && downloader && loader.initialized && downloader.initialized; }
		}

		public static ClientInfo clientInfo
		{
			get { return downloader.clientInfo; }
		}

		public static ServerInfo mainServer
		{
			get { return downloader.clientInfo.mainServer; }
		}

		public static int mainServerId
		{
			// Falls back to server id 1 when the record has no main server.
			get { return mainServer != null ? mainServer.id : 1; }
		}

		public static API api
		{
			get { return downloader.api; }
		}

		public static IEnumerator Initialize ()
		{
			if (initialized)
			{
				yield return Reset();
			}
			else
			{
				yield return Initialize(new GameObject("WELTEZA"));
			}
		}

		public static IEnumerator Initialize (GameObject go)
		{
			if (initialized)
			{
				yield return Reset();
				yield break;
			}

			UnityEngine.Object.DontDestroyOnLoad(go);

			 loader = go.GetComponent<AssetBundleLoader>();
			if (loader == null)
			{
				loader = go.AddComponent<AssetBundleLoader>();
			}
			downloader = go.GetComponent<AssetBundleDownloader>();
			if (downloader == null)
			{
				downloader = go.AddComponent<AssetBundleDownloader>();
			}


			// Both initializations run concurrently and are then awaited in turn.
			var loaderInitPromise = CoroutineScheduler.Run(loader.Initialize());

			var downloaderInitPromise = CoroutineScheduler.Run(downloader.Initialize());

			yield return loaderInitPromise;

			yield return downloaderInitPromise;
		}

		public static IEnumerator Reset()
		{
			// Only the loader is reset; the downloader keeps its record and API client.
			yield return loader.Reset();
		}

		public static IEnumerator Restart() {
			yield return loader.Reset();

			// Finds the object by name, destroys it, and loads the first scene in the build.
			var abBoot = GameObject.Find("AssetBundleBoot");
			UnityEngine.Object.Destroy (abBoot);

			UnityEngine.SceneManagement.SceneManager.LoadScene(0);
		}
	}
}
