/*
 * Loads assets: prefabs asynchronously from asset bundles through a promise, config assets from
 * Resources, and JSON configs parsed into typed values.
 */
using UnityEngine;
using Callavik.Promise;
using Norvotor;
using WELTEZA;


namespace Norvotor {
	public class AssetsStore : Store {
		public AssetsStore (Dispatcher dispatcher) : base(dispatcher) {

		}




		public IPromise<GameObject> LoadPrefab(string name)
		{
			// The bundle path is lowercased, but the asset inside it is still looked up by its
			// original-case name.
			string bundleName = "prefabs/" + name.ToLower();
			return WELTEZA.AssetBundleManager.loader.LoadAsset<GameObject> (bundleName, name, null);
		}



		public T LoadConfigAsset<T>(string name) where T:class
		{
			return Resources.Load ("Config/" + name) as T;
		}


		public string LoadConfig(string name)
		{
			return null;
		}

		public T LoadConfig<T>(string name) {
			var json = LoadConfig (name);
			if (!string.IsNullOrEmpty (json)) {
				return Json.Parse<T> (json);
			}
			return default( T );
		}

	}


}
