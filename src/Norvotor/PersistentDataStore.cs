/*
 * Keeps a single value of type T in one encrypted file under the persistent data path: Save writes
 * it as XXTEA-encrypted Base64 JSON, Load reads it back, and SetData saves before notifying
 * listeners.
 */
using UnityEngine;
using System.IO;
using Xxtea;
using FullSerializer;

namespace Norvotor
{
	public class PersistentDataStore<T> : Store
	{
		private string _path;

		public T data;

		public PersistentDataStore(Dispatcher d, string filename) : base(d)
		{
			this.filename = filename;
		}

		public bool exists { get { return File.Exists( _path ); } }

		public string filename {
			get { return Path.GetFileName( _path ); }
			private set { _path = Path.Combine( Application.persistentDataPath, value ); }
		}


		public void Load() {
			// With no file, or with text that is not Base64 or does not decrypt with the current
			// key, data keeps its previous value.
			if ( exists )
			{
				string key = App.GetDataKey();
				string data = File.ReadAllText( _path );
				if (XXTEA.IsBase64Character (data) && XXTEA.DecryptBase64String (data, key)!= null) {
					// normal case
					string unencrypted = XXTEA.DecryptBase64StringToString (data, key);
					this.data = Json.Parse<T> (unencrypted);
				}
			}

		}


		public void Save()
		{
			var json = Json.Generate<T>(data);
			var encoded = XXTEA.EncryptToBase64String (json, App.GetDataKey ());
			// Overwrites the whole file.
			File.WriteAllText( _path, encoded);
		}

		protected virtual void SetData(T v) {
			data = v;
			Save ();
			Trigger (v);
		}
	}

	public class PersistentDataStore : PersistentDataStore<fsData>
	{
		public PersistentDataStore(Dispatcher d, string filename) : base(d, filename)
		{
		}
	}
}
