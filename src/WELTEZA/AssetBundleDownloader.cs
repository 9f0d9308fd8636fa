/*
 * Keeps the client's stored version record and an API client for the center service, asks that
 * service which bundle files have changed, and downloads them into local storage. Initialize must
 * run first: it loads the record from storage and builds the API client, and CheckForUpdate
 * dereferences both. CheckForUpdate yields an AssetBundleUpdate holding an updated copy of the
 * record plus the file list. ApplyUpdate then downloads each listed file, persists that copy and
 * makes it current. Each promise-returning method starts a coroutine on this component and returns
 * the promise that coroutine settles.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using FullSerializer;
using WELTEZA.Json;
using Callavik;
using Callavik.Center;
using Callavik.Promise;

namespace WELTEZA
{
	public class AssetBundleDownloader : MonoBehaviour
	{
		public const string CLIENT_INFO_BUNDLE_NAME = "CLIINFO";

		private ClientInfo _clientInfo = null;
		private AssetBundleStorage _storage = null;
		private Callavik.Center.API _api = null;
		private readonly BinaryFormatter _formatter = new BinaryFormatter();

		/// <summary>
		/// Same test ApplyUpdate makes before downloading; a null or empty list means only the
		/// record can change.
		/// </summary>
		public bool isUpdatable(AssetBundleUpdate update)
		{
			return update.updateList != null &&
				   update.updateList.Length > 0;
		}

		public Callavik.Center.API api
		{
			get { return _api; }
		}

		public ClientInfo clientInfo
		{
			get { return _clientInfo; }
		}

		public bool initialized
		{
			get { return _clientInfo != null && _api != null; }		
		}

		public IEnumerator Initialize()
		{
			if (_storage == null)
			{
				_storage = new AssetBundleStorage();
			}

			// Looks in the download directory first and falls back to the packaged copy. If the
			// read is rejected or the bytes do not deserialize to a ClientInfo, both fields stay
			// null and initialized stays false; an exception from Deserialize is not caught here.
			var readPromise = _storage.ReadBytes(CLIENT_INFO_BUNDLE_NAME);
            yield return readPromise;

			if (readPromise.resolved)
			{
				var info = _formatter.Deserialize(new MemoryStream(readPromise.result)) as ClientInfo;
				if (info != null)
				{
					_clientInfo = info;
					_api = new Callavik.Center.API(_clientInfo.centerAddress, _clientInfo.centerApiKey);
				}
			}
		}

		public IPromise<AssetBundleUpdate> CheckForUpdate(Action<float> progress = null)
		{
			var promise = new Promise<AssetBundleUpdate>();
			StartCoroutine(CheckForUpdate(promise, progress));
			return promise;
		}

		public IEnumerator CheckForUpdate(Promise<AssetBundleUpdate> promise, Action<float> progress = null)
		{
			// Doubled braces are literal braces, so version 1.2.3 with release 4 and notice 5
			// yields {"major":1,"minor":2,"patch":3,"release":4,"notice":5}; each value is
			// inserted unquoted.
			var req = string.Format("{{\"major\":{0},\"minor\":{1},\"patch\":{2},\"release\":{3},\"notice\":{4}}}",
				clientInfo.major,
				clientInfo.minor,
				clientInfo.patch,
				clientInfo.release,
				clientInfo.noticeVersion);

			var respPromise = _api.Post("/version", req, progress);
			yield return respPromise;
			if (respPromise.rejected)
			{
				promise.Reject(respPromise.error);
				yield break;
			}

			// The response is written into the object Clone returns, not into clientInfo, so
			// info.serversVersion can be compared with the stored value below.
			var info = (ClientInfo)clientInfo.Clone();
			AssetBundleFileInfo[] updateList;

			// Parse or mapping failures reject the promise instead of escaping the coroutine.
			try
			{
				var data = fsJsonParser.Parse(respPromise.result.text);
				JsonTools.AssignClientInfo(info, data);
				updateList = JsonTools.GetUpdateList(data);
			}
			catch (Exception ex)
			{
				promise.Reject(ex);
				yield break;
			}

			var update = new AssetBundleUpdate(info, updateList);

			// The server list is fetched only when the response reports a servers version
			// different from the stored one.
			if (info.serversVersion != clientInfo.serversVersion)
			{
				respPromise = _api.Get("/servers");
				yield return respPromise;
				if (respPromise.rejected)
				{
					promise.Reject(respPromise.error);
					yield break;
				}

				try
				{
					JsonTools.AssignServers(info, fsJsonParser.Parse(respPromise.result.text));
				}
				catch (Exception ex)
				{
					promise.Reject(ex);
					yield break;
				}
			}

			promise.Resolve(update);
		}
		
		public IPromise ApplyUpdate(AssetBundleUpdate update)
		{
			var promise = new Promise();
			StartCoroutine(ApplyUpdate(promise, update));
			return promise;
		}
		
		public IEnumerator ApplyUpdate(Promise promise, AssetBundleUpdate update)
		{
			if (update.updateList != null && update.updateList.Length > 0)
			{
				var prefix = update.clientInfo.PickDownloadUrl() + "/" + AssetBundleUtility.GetPlatformName().ToLower() + "/" + update.clientInfo.release;

				while (update.MoveNext())
				{
                    AssetBundleFileInfo currentFile = update.Current;

                    string url = prefix + "/" + currentFile.name;

                    // Reset for each file and updated every frame while its request runs.
                    update.currentFileProgress = 0f;
                    var www = new WWW(url);
                    while (!www.isDone)
                    {
                        update.currentFileProgress = www.progress;
                        yield return null;
                    }

                    if (www.error != null)
                    {
                        var error = new AssetBundleDownloadException(currentFile.name, www.error);
                        www.Dispose();
                        update.Fail(error);
                        promise.Reject(error);
                        yield break;
                    }

                    // Compares the downloaded byte count with the listed size; any difference
                    // fails the whole update with the message shown.
                    if (www.bytesDownloaded != currentFile.size)
                    {
                        var error = new AssetBundleDownloadException(currentFile.name, "checksum unmatch");
                        www.Dispose();
                        update.Fail(error);
                        promise.Reject(error);
                        yield break;
                    }

					// Files written before a failure stay in the download directory, and later
					// files in the list are not fetched.
					try
					{
						_storage.Write(currentFile.name, www.bytes);
						www.Dispose();
					}
					catch (Exception ex)
					{
						www.Dispose();
						update.Fail(ex);
						promise.Reject(ex);
						yield break;
					}
				}
			}

			try
			{
				// The record is written last, so the stored version changes only after every
				// listed file has been written; _clientInfo is swapped only once that write
				// succeeds.
				if (update.clientInfo.Changed(_clientInfo))
				{
					var stream = new MemoryStream();
					_formatter.Serialize(stream, update.clientInfo);
					_storage.Write(CLIENT_INFO_BUNDLE_NAME, stream.ToArray());
					_clientInfo = update.clientInfo;
				}
			}
			catch (Exception ex)
			{
				promise.Reject(ex);
				update.Fail(ex);
				yield break;
			}

			promise.Resolve();
		}
	}
}
