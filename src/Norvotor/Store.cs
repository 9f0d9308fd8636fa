/*
 * Stores hold state and tell listeners through DidChange, optionally registering one callback with
 * a Dispatcher and keeping the token to unregister it. PlayerPrefsStore<T> adds a data value kept
 * in PlayerPrefs under a key, loaded and saved as JSON, and SetData saves and then notifies.
 * StoreRegistrar maps any key object to a Store and binds or unbinds DidChange handlers by that
 * key.
 */
using System;
using System.Collections.Generic;

namespace Norvotor
{
	public class PlayerPrefsStore<T> : Store
	{
		public T data;
		public string key { get; private set; }
		public bool exists { get { return UnityEngine.PlayerPrefs.HasKey(key); } }

		public PlayerPrefsStore(Dispatcher d, string key)
			: base(d)
		{
			this.key = key;
		}

		public void Load()
		{
			// Binds to Load(out T) for every T; an empty or missing string gives default(T), and
			// anything else goes through Json.Parse.
			Load(out data);
		}
		
		public void Load(T defaultValue)
		{
			Load(out data, defaultValue);
		}
		
		public void Save()
		{
			// Binds to Save(T) for every T, so int, float and string data are also written as JSON
			// text with SetString.
			Save(data);
		}
		
		public virtual void SetData(T v)
		{
			// Order matters: listeners are told only after the value is assigned and written to
			// PlayerPrefs.
			data = v;
			Save();
			Trigger(v);
		}

		void Save(int v) { UnityEngine.PlayerPrefs.SetInt(key, v); }
		void Save(float v) { UnityEngine.PlayerPrefs.SetFloat(key, v); }
		void Save(string v) { UnityEngine.PlayerPrefs.SetString(key, v); }
		void Save(FullSerializer.fsData v) { UnityEngine.PlayerPrefs.SetString(key, Json.Generate(v)); }
		void Save(T v) { UnityEngine.PlayerPrefs.SetString(key, Json.Generate(v)); }
		
		void Load(out int v) { v = UnityEngine.PlayerPrefs.GetInt(key, 0); }
		void Load(out float v) { v = UnityEngine.PlayerPrefs.GetFloat(key, 0); }
		void Load(out string v) { v = UnityEngine.PlayerPrefs.GetString(key, string.Empty); }

		void Load(out T v)
		{
			var str = UnityEngine.PlayerPrefs.GetString(key);
			v = string.IsNullOrEmpty(str) ? default(T) : Json.Parse<T>(str);
		}
		
		void Load(out T v, T defaultValue)
		{
			var str = UnityEngine.PlayerPrefs.GetString(key);
			v = (string.IsNullOrEmpty(str)) ? defaultValue : Json.Parse<T>(str);
		}
	}
	
	// Store uses fsData by default
	public class PlayerPrefsStore : PlayerPrefsStore<FullSerializer.fsData>
	{
		public PlayerPrefsStore(Dispatcher d, string key)
			: base(d, key)
		{
		}
	}
	
	public class IntPlayerPrefsStore : PlayerPrefsStore<int>
	{
		public IntPlayerPrefsStore(Dispatcher d, string key)
			: base(d, key)
		{
		}
	}
	
	public class FloatPlayerPrefsStore : PlayerPrefsStore<float>
	{
		public FloatPlayerPrefsStore(Dispatcher d, string key)
			: base(d, key)
		{
		}
	}
	
	public class StringPlayerPrefsStore : PlayerPrefsStore<string>
	{
		public StringPlayerPrefsStore(Dispatcher d, string key)
			: base(d, key)
		{
		}
	}
	
	public class Store : IDisposable
	{
		public event Action<object> DidChange;
		Dispatcher _dispatcher;
		public Dispatcher dispatcher
		{
			get { return _dispatcher; }
			set
			{
				// A token belongs to the old dispatcher, so it is dropped there before the field
				// changes.
				Unregister();
				_dispatcher = value;
			}
		}
		public int dispatchToken { get; private set; }

		public Store()
		{
		}
		
		public Store(Dispatcher d)
		{
			dispatcher = d;
		}

		public void Trigger(object data)
		{
			if (DidChange != null)
			{
				DidChange(data);
			}
		}
		
		public void Trigger()
		{
			if (DidChange != null)
			{
				DidChange(null);
			}
		}

		public void Register(DispatchCallback callback)
		{
			// Each store holds one callback: a previous registration is removed first, and a
			// missing dispatcher fails the invariant.
			Unregister();
			DevHelpers.Invariant(dispatcher != null, "Store.Register: dispatcher is not set");
			dispatchToken = dispatcher.Register(callback);
		}

		public void Unregister()
		{
			// A token of 0 means nothing is registered, and resetting it to 0 makes repeated calls
			// do nothing.
			if (dispatchToken != 0 && dispatcher != null)
			{
				dispatcher.Unregister(dispatchToken);
				dispatchToken = 0;
			}
		}

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Unregister();
            }
        }
	}
	
	public class StoreRegistrar
	{
		readonly Dictionary<object, Store> _registry = new Dictionary<object, Store>();
		
		public StoreRegistrar()
		{
		}
		
		public bool TryGetStore(object name, out Store store)
		{
			return _registry.TryGetValue(name, out store);
		}
		
		public Store this[object name]
		{
			get
			{
				Store store;
				// The getter checks registration through DevHelpers.Invariant, while the setter
				// adds or replaces a store without checks.
				DevHelpers.Invariant(_registry.TryGetValue(name, out store), "Store[name]: Store with name " + name + " is not registered");
				return store;
			}
			set { _registry[name] = value; }
		}

		public Action<object> DidChange(object name, Action<object> callback)
		{
			// Returns the same callback so the caller can pass it to UnbindDidChange later.
			this[name].DidChange += callback;
			return callback;
		}
		
		public void UnbindDidChange(object name, Action<object> callback)
		{
			var store = this[name];
			store.DidChange -= callback;
		}
	}
}
