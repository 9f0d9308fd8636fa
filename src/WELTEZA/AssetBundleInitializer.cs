/*
 * A component whose Awake does nothing; attaching it adds no behaviour.
 */
using UnityEngine;
using FullSerializer;
using WELTEZA.Json;
using Callavik;
using Callavik.Center;
using Callavik.Promise;
using Callavik.Extensions;

namespace WELTEZA
{
	public class AssetBundleInitializer : MonoBehaviour
	{
		void Awake ()
		{
		
		}
	}
}
