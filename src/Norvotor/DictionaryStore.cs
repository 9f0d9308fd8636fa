/*
 * Maps keys to child stores, building each one on first read through CreateChildStore and caching
 * it so later reads return the same store.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Norvotor
{
	public class DictionaryStore<TKey, TStore> : Store where TStore: Store
	{
		private Dictionary<TKey, TStore> _data = new Dictionary<TKey, TStore>();

		public DictionaryStore(Dispatcher d) : base(d)
		{
		}

		public TStore this[TKey key]
		{
			get {
				TStore store;
				if (_data.TryGetValue (key, out store))
					return store;

				_data [key] = store = CreateChildStore (key);
				return store;
			}
			set {
				_data [key] = value;
			}
		}

		/// <summary>
		/// Subclasses override this; the base returns null, and the getter caches that null as
		/// well.
		/// </summary>
		protected virtual TStore CreateChildStore(TKey key)
		{
			return null;
		}
	}

}
