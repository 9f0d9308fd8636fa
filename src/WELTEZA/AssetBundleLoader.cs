/*
 * Loads asset bundles from AssetBundleStorage with reference counting, using the platform manifest
 * to pull in dependencies, and loads assets and scenes from them. Initialize must succeed first,
 * since LoadAssetBundle reads dependency lists from _manifest. LoadAsset and LoadScene go through
 * LoadAssetBundle, which starts the bundle and all its dependencies via
 * LoadAssetBundleWithoutDependencies. That method keeps one entry per name in _refs, so repeat
 * loads raise a count instead of reading again. UnloadAssetBundle queues releases that
 * PerformUnloadRequests applies to those counts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Callavik;
using Callavik.Promise;
using Callavik.Extensions;
using UnityEngine.SceneManagement;

namespace WELTEZA
{
	public class AssetBundleLoader : MonoBehaviour
	{
		/// <summary>
		/// Shared entry per bundle name: the read promise, how many loads hold it, the dependency
		/// list saved when it was loaded as a main bundle, and a flag folded into the final Unload
		/// call.
		/// </summary>
		private class AssetBundleRef
		{
			public IPromise<AssetBundle> promise;
			public string[] dependencies;
			public int count = 1;
			public bool unloadAllLoadedObjects = true;
		}

		private class UnloadRequest
		{
			public string name;
			public bool unloadAllLoadedObjects;
		}

		private AssetBundleStorage _storage = null;
		private AssetBundleManifest _manifest = null;
		private Dictionary<string, AssetBundleRef> _refs = new Dictionary<string, AssetBundleRef>();
		private Queue<UnloadRequest> _unloadRequests = new Queue<UnloadRequest>();
		
		public bool enableDebug = false;

		public AssetBundleStorage storage
		{
			get { return _storage; }
		}

		public bool initialized
		{
			get { return _manifest && _storage != null; }
		}

		// Use this for initialization
		public IEnumerator Initialize ()
		{
			if (_storage == null)
			{
				_storage = new AssetBundleStorage();
			}

            var platformName = AssetBundleUtility.GetPlatformName();
			var manifestPromise = _storage.Read(platformName);

			yield return manifestPromise;

			if (manifestPromise.rejected)
			{
				Debug.LogException(manifestPromise.error);
				yield break;
			}

			// The manifest bundle is named after the platform; once the manifest asset is loaded
			// the bundle is unloaded with false, so the loaded manifest object stays usable.
			var manifestReq = manifestPromise.result.LoadAssetAsync("AssetBundleManifest", typeof (AssetBundleManifest));

			yield return manifestReq;
			var manifest = manifestReq.asset as AssetBundleManifest;
			manifestPromise.result.Unload(false);

			// On any failure _manifest stays null, so initialized remains false.
			if (manifest == null)
			{
				Debug.LogError("Cannot load AssetBundleManifest from asset bundle");
				yield break;
			}

			_manifest = manifest;
		}

		public IEnumerator Reset()
		{
			// Stops in-flight coroutines on this component and waits a frame before dropping every
			// entry and queued unload; bundles whose reads had resolved are unloaded along with
			// their objects, then the manifest is read again.
			StopAllCoroutines();

			yield return null;
		
			var refs = _refs;
			_refs = new Dictionary<string, AssetBundleRef>();
			_unloadRequests = new Queue<UnloadRequest>();

			foreach (var ab in refs.Values)
			{
				if (ab.promise != null && ab.promise.resolved)
				{
					ab.promise.result.Unload(true);
				}
			}

			yield return Initialize();
		}

		public IPromise<T> LoadAsset<T> (string bundleName, string assetName, Action<float> progress = null) where T : class
		{
			// Outside simulation mode a name such as "config.json" becomes "config.json.txt"; only
			// this generic overload does this.
			if (!AssetBundleSimulationMode.enabled && assetName.EndsWith(".json"))
			{
				assetName += ".txt";
			}

			var promise = new Promise<T> ();

			StartCoroutine(LoadAsset(promise, bundleName, assetName, progress));

			return promise;
		}

		public IPromise<UnityEngine.Object> LoadAsset (string bundleName, string assetName, Type type, Action<float> progress = null)
		{
			var promise = new Promise<UnityEngine.Object> ();

			StartCoroutine(LoadAsset (promise, bundleName, assetName, type, progress));

			return promise;
		}

		public IPromise<UnityEngine.Object> LoadAsset (string bundleName, string assetName, Action<float> progress = null)
		{
			return LoadAsset (bundleName, assetName, null, progress);
		}

		public IEnumerator LoadAsset<T> (Promise<T> promise, string bundleName, string assetName, Action<float> progress = null) where T : class
		{
			var bundlePromise = new Promise<AssetBundle> ();

			yield return LoadAssetBundle (bundlePromise, bundleName, progress);

			if (bundlePromise.resolved)
			{
				var bundle = bundlePromise.result;

				// The asset is requested by type T; a null result, or one that is not a T, rejects
				// with AssetNotFoundException.
				var req = bundle.LoadAssetAsync(assetName, typeof(T));

				yield return req;

				var asset = req.asset as T;

				if (asset != null)
				{
					promise.Resolve(asset);
				}
				else
				{
					promise.Reject(new AssetNotFoundException(bundleName, assetName));
				}

			}
			else
			{
				promise.Reject(bundlePromise.error);
			}
		}

		public IEnumerator LoadAsset (Promise<UnityEngine.Object> promise, string bundleName, string assetName, Type type, Action<float> progress = null)
		{
			var bundlePromise = new Promise<AssetBundle> ();

			yield return LoadAssetBundle (bundlePromise, bundleName, progress);

			if (bundlePromise.resolved)
			{
				var bundle = bundlePromise.result;

				// A null type loads the asset by name alone.
				var req = type == null ? bundle.LoadAssetAsync(assetName) : bundle.LoadAssetAsync(assetName, type);

				yield return req;

				var asset = req.asset;

				if (asset != null)
				{
					promise.Resolve(asset);
				}
				else
				{
					promise.Reject(new AssetNotFoundException(bundleName, assetName));
				}
			}
			else
			{
				promise.Reject(bundlePromise.error);
			}
		}

		public IPromise LoadScene (string bundleName, string sceneName, LoadSceneMode mode = LoadSceneMode.Single, Action<float> progress = null)
		{
			Promise promise = new Promise ();

			StartCoroutine(LoadScene(promise, bundleName, sceneName, mode, progress));

			return promise;
		}

		public IEnumerator LoadScene(Promise promise, string bundleName, string sceneName, LoadSceneMode mode, Action<float> progress = null)
		{
			var bundlePromise = new Promise<AssetBundle>();
			yield return LoadAssetBundle(bundlePromise, bundleName, progress);
			if (bundlePromise.resolved)
			{
				var req = SceneManager.LoadSceneAsync(sceneName, mode);
				yield return req;
				// After the scene finishes loading, an unload of its bundle is queued to release
				// the count LoadAssetBundle took; the promise resolves with the finished
				// AsyncOperation.
				UnloadAssetBundle(bundleName, true);
				promise.Resolve(req);
			}
			else
			{
				promise.Reject(bundlePromise.error);
			}
		}

		public IPromise<AssetBundle> LoadAssetBundle (string name, Action<float> progress = null)
		{
			var promise = new Promise<AssetBundle> ();
			StartCoroutine(this.LoadAssetBundle(promise, name, progress));
			return promise;
		}

		public IEnumerator LoadAssetBundle(Promise<AssetBundle> promise, string name, Action<float> progress = null)
		{
			if (enableDebug)
			{
				Debug.Log("[WELTEZA] Load Bundle " + name);
			}

			// Each load adds one count to the bundle and one to each dependency, which matches
			// PerformUnloadRequest releasing the bundle and each saved dependency.
			var dependencies = _manifest.GetAllDependencies(name);
			var totalBundleCount = 1 + dependencies.Length;
			AssetBundleProgressAggregator progressAggregator = null;
			if (progress != null)
			{
				// With two dependencies totalBundleCount is 3, and each bundle's progress counts
				// for a third of the reported total.
				progressAggregator = new AssetBundleProgressAggregator(totalBundleCount, progress);
			}

			var promiseArray = new IPromise<AssetBundle>[1 + dependencies.Length];
			// Only the main bundle saves its dependency list; dependencies are started with null
			// so their own saved lists stay as they are. All reads start before any is awaited, so
			// they run concurrently.
			promiseArray[0] = LoadAssetBundleWithoutDependencies(name, dependencies, progressAggregator != null ? progressAggregator[0] : null);
			for (var i = 1; i < totalBundleCount; i++)
			{
				promiseArray[i] = LoadAssetBundleWithoutDependencies(dependencies[i - 1], null,
				                                                     progressAggregator != null ? progressAggregator[i] : null);
			}

			// Promises are awaited in order, and the first rejection rejects the whole load.
			for (var i = 0; i < promiseArray.Length; i++)
			{
				var currPromise = promiseArray[i];
				yield return currPromise;
				if (currPromise.rejected)
				{
					promise.Reject(currPromise.error);
					yield break;
				}
			}

			// Resolves with the main bundle; the dependencies only need to be loaded.
			promise.Resolve(promiseArray[0].result);
		}

		public void UnloadAssetBundle(string bundleName, bool unloadAllLoadedObjects)
		{
			if (enableDebug)
			{
				Debug.Log("[WELTEZA] Unload Bundle " + bundleName);
			}

			// Only records the request; no count changes until PerformUnloadRequests handles the
			// queue.
			_unloadRequests.Enqueue(new UnloadRequest {
				name = bundleName,
				unloadAllLoadedObjects = unloadAllLoadedObjects
			});
		}

		private IEnumerator PerformUnloadRequests()
		{
			// The queue is replaced first, so requests added while these run wait for a later
			// pass.
			var q = _unloadRequests;
			_unloadRequests = new Queue<UnloadRequest>();
			foreach (var req in q)
			{
				yield return PerformUnloadRequest(req.name, req.unloadAllLoadedObjects);
			}
		}
		
		private IEnumerator PerformUnloadRequest(string bundleName, bool unloadAllLoadedObjects, bool includingDependencies = true)
		{
			AssetBundleRef abRef;
			if (_refs.TryGetValue(bundleName, out abRef))
			{
				// Waits for the read to settle before touching the count.
				yield return abRef.promise;
				
				// Releasing more often than loaded is logged and ignored, and no dependency is
				// released in that case.
				if (abRef.count <= 0)
				{
					Debug.LogError("Unload a not loaded bundle: " + bundleName);
					yield break;
				}
				
				abRef.count--;
				
				if (enableDebug)
				{
					Debug.Log(string.Format("[WELTEZA] --> Bundle {0} -1 => {1}", bundleName, abRef.count));
				}
				
				if (abRef.count == 0)
				{
					// At zero the bundle is unloaded with its objects only if this request and the
					// stored flag both ask for it, and the entry is removed so a later load reads
					// it again; otherwise the stored flag is ORed with the request.
					abRef.promise.result.Unload(unloadAllLoadedObjects && abRef.unloadAllLoadedObjects);
					_refs.Remove(bundleName);
					if (enableDebug)
					{
						Debug.Log(string.Format("[WELTEZA] --> Bundle {0} unloaded", bundleName));
					}
				}
				else
				{
					abRef.unloadAllLoadedObjects |= unloadAllLoadedObjects;
				}
				
				// Dependencies are released even when the main count stays above zero, because
				// each load counted them too. They go one level deep with includingDependencies
				// false, since GetAllDependencies already listed every indirect dependency.
				var dependencies = abRef.dependencies;
				if (includingDependencies && dependencies != null)
				{
					for (var i = 0; i < dependencies.Length; i++)
					{
						yield return PerformUnloadRequest(dependencies[i], unloadAllLoadedObjects, false);
					}				
				}
			}
			else
			{
				Debug.LogError("Unload a not loaded bundle: " + bundleName);
			}
		}

		private IPromise<AssetBundle> LoadAssetBundleWithoutDependencies (string bundleName, string[] saveDependencies, Action<float> progress)
		{
			AssetBundleRef abRef;

			// An existing entry is reused unless its read was rejected, and a rejected one is
			// replaced by a fresh read with count 1. Reuse reports progress 1 at once, since no
			// read is needed.
			if (_refs.TryGetValue(bundleName, out abRef) && !abRef.promise.rejected)
			{
				abRef.count += 1;
				if (enableDebug)
				{
					Debug.Log(string.Format("[WELTEZA] --> Bundle {0} +1 => {1}", bundleName, abRef.count));
				}

				if (saveDependencies != null)
				{
					// A bundle first loaded as a dependency gets its list recorded here when later
					// loaded directly; the array is cloned so later changes to the caller's array
					// do not reach the entry.
					abRef.dependencies = saveDependencies.Clone() as string[];
				}

				progress.InvokeIgnoreException(1);
			}
			else
			{
				if (enableDebug)
				{
					Debug.Log(string.Format("[WELTEZA] --> Bundle {0} loaded, with{1} depedencies {2}", bundleName, saveDependencies == null ? "out" : string.Empty, saveDependencies != null ? string.Join(", ", saveDependencies) : string.Empty));
				}

				abRef = new AssetBundleRef 
				{
					promise = _storage.Read(bundleName, progress),
					count = 1,
					dependencies = saveDependencies != null ? saveDependencies.Clone() as string[] : null
				};

				_refs[bundleName] = abRef;
			}

			return abRef.promise;
		}

		public IEnumerator LoadArea(int id, Action<GameObject> onLoaded, Action<string> onError = null, Action<float> progress = null)
		{
			// For id 7 this downloads prefabs/area7 from <download
			// url>/<platform>/<release>/prefabs/area7, stores it under that name, then loads asset
			// "Area7" from bundle "prefabs/area7".
			var abName = "prefabs/area" + id;
			var clientInfo = AssetBundleManager.downloader.clientInfo;
			var url = clientInfo.PickDownloadUrl() + "/" + AssetBundleUtility.GetPlatformName().ToLower() + "/" + clientInfo.release + "/" + abName;

			var www = new WWW(url);
			// Download progress is scaled to 0.95, leaving the rest for the asset load; 1 is
			// reported just before onLoaded.
			while (!www.isDone)
			{
				if (progress != null)
				{
					progress(www.progress * 0.95f);
				}
				yield return null;
			}

			if (!string.IsNullOrEmpty(www.error))
			{
				if (onError != null)
				{
					onError(www.error);
				}
				www.Dispose();
				yield break;
			}

			// Goes through the manager's loader and downloader rather than this instance, so
			// AssetBundleManager must be initialized; the written file is preferred over any
			// packaged copy on later storage reads.
			AssetBundleManager.loader.storage.Write(abName, www.bytes);
			www.Dispose();
			if (progress != null)
			{
				progress(0.95f);
			}

			var assetName = "Area" + id;
			var bundleName = "prefabs/" + assetName.ToLower();
			var promise = AssetBundleManager.loader.LoadAsset<GameObject>(bundleName, assetName);

			yield return promise;

			if (promise.resolved)
			{
				var go = promise.result;
				if (go != null)
				{
					if (progress != null)
					{
						progress(1f);
					}
					// onLoaded is called without a null check, so callers must pass it; errors
					// reach onError only when one is given.
					onLoaded(go);
				}
				else if (onError != null)
				{
					onError("Cannot load area from asset bundle");
				}
			}
			else if (onError != null)
			{
				onError("Cannot load area from asset bundle");
			}
		}
	}
}
