using System.Collections;
using System.Reflection;
using UnityEngine;

namespace WELTEZA.Components
{
	/// <summary>
	/// Scene 0's start: keeps itself across scenes, initializes the asset bundles, then loads the
	/// bundled Login scene. mainAssembly holds the logic assembly that LoginView loads.
	/// </summary>
	public class AssetBundleBoot : MonoBehaviour
	{
		public static Assembly mainAssembly;

		void Start ()
		{
			DontDestroyOnLoad(gameObject);
			StartCoroutine(Boot());
		}

		IEnumerator Boot ()
		{
			yield return AssetBundleManager.Initialize();
			yield return AssetBundleManager.loader.LoadScene("scenes/login", "Login");
		}
	}
}
