/*
 * Holds one named config value of type T, either given directly or loaded from App.assets as name
 * plus ".json" and then announced to listeners through Trigger.
 */
using UnityEngine;
using FullSerializer;

namespace Norvotor
{
	public class ConfigStore<T> : Store
	{
		public ConfigStore(Dispatcher d, string name) : base(d)
		{
			this.name = name;
			LoadFrom( App.assets );
		}

		public ConfigStore(Dispatcher d, string name, T data) : base(d)
		{
			this.name = name;
			this.data = data;
		}

		public T data { get; private set; }

		public string name { get; private set; }

		void LoadFrom( AssetsStore assets )
		{
			data = assets.LoadConfig<T>( name + ".json" );
			Trigger (data);
		}
	}

	/// <summary>
	/// The non-generic form keeps the config as raw fsData.
	/// </summary>
	public class ConfigStore : ConfigStore<fsData>
	{
		public ConfigStore(Dispatcher d, string name) : base(d, name)
		{
		}
	}
}
