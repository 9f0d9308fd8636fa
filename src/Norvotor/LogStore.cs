/*
 * Keeps an append-only log of records in a file under the persistent data path, one
 * XXTEA-encrypted Base64 line per JSON record. Append writes and flushes each line under a lock;
 * ProcessAndDestroy closes the writer, replays the readable lines to a callback, then reopens the
 * file. All writer access shares the _forFile lock.
 */
using UnityEngine;
using System.IO;
using FullSerializer;
using Xxtea;

namespace Norvotor
{
	public class LogStore<T> : Store
	{
		private string _path;
		private StreamWriter _writer;

		public T data;
		private object _forFile = new object();

		public LogStore(Dispatcher d, string filename) : base(d)
		{
			// The filename setter fills _path, so it must run before the writer opens that path.
			this.filename = filename;

			_writer = new StreamWriter( _path, true );

		}

		public bool exists { get{ return File.Exists( _path ); } }

		public string filename {
			get { return Path.GetFileName( _path ); }
			private set { _path = Path.Combine( Application.persistentDataPath, value ); }
		}

		public void Append(T data)
		{
			var json = Json.Generate<T>( data );

			lock ( _forFile )
			{
				string line = XXTEA.EncryptToBase64String( json, App.GetDataKey() );
				_writer.WriteLine( line );
				_writer.Flush();
			}

		}
		public void ProcessAndDestroy(System.Func<T, bool> onEach)
		{
			string key = App.GetDataKey();
			lock ( _forFile )
			{
				_writer.Flush();
				// The writer is closed so the file can be opened for reading; the finally block
				// recreates it.
				_writer.Close();

				bool completed = true;
				try {
					using ( var stream = new StreamReader( _path ) ) {
						string s;
						while ( ( s = stream.ReadLine() ) != null )
						{

							// Lines that are not Base64, or that fail to decrypt with the current
							// key, are skipped rather than stopping the replay.
							if ( XXTEA.IsBase64Character( s ) && XXTEA.DecryptBase64String( s, key ) != null )
							{
								var json = XXTEA.DecryptBase64StringToString( s, key );
								var data = Json.Parse<T>( json );
								if ( !onEach( data ) ) { completed = false; break; }
							}
						}
					}
				} catch {
					completed = false;
					throw;
				} finally {
					// After a full replay the file is reopened empty. After an early stop or an
					// exception it is reopened for append, so every line is kept, processed or not.
					_writer = new StreamWriter( _path, !completed );
				}
			}
		}

		public bool HasData()
		{
			lock (_forFile) {
				return _writer.BaseStream.Length > 0 ;
			}
		}

		public void Flush()
		{
			lock (_forFile) {
				_writer.Flush();
			}

		}
		public void Close()
		{
			lock ( _forFile ) {
				_writer.Close();
			}

		}

		public void Clear()
		{
			lock (_forFile) {
				_writer.BaseStream.SetLength(0);
				_writer.Flush();
			}
		}
	}

	public class LogStore : LogStore<fsData>
	{
		public LogStore(Dispatcher d, string filename):base(d, filename)
		{
		}
	}


}
