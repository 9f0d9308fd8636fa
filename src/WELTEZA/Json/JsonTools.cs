/*
 * Copies fixed keys out of fsData dictionaries into the updater's model. A missing key throws from
 * the dictionary indexer rather than leaving a default. Numbers are read as Int64 and cast to int,
 * which in the default unchecked context truncates a value that does not fit instead of rejecting
 * it.
 */
using System.Collections.Generic;
using FullSerializer;
using Callavik.Center;

namespace WELTEZA.Json
{
	/// <summary>
	/// Fills the updater's model from the center's /version and /servers answers; the JSON fields
	/// are named as ClientInfo, AssetBundleFileInfo and ServerInfo name theirs.
	/// </summary>
	public static class JsonTools
	{
		public static void AssignClientInfo(ClientInfo info, fsData data)
		{
			var dict = data.AsDictionary;
			info.major = (int)dict["major"].AsInt64;
			info.minor = (int)dict["minor"].AsInt64;
			info.patch = (int)dict["patch"].AsInt64;
			info.release = (int)dict["release"].AsInt64;
			info.noticeVersion = (int)dict["noticeVersion"].AsInt64;
			info.notice = dict["notice"].AsString;
			info.serversVersion = (int)dict["serversVersion"].AsInt64;
		}

		public static AssetBundleFileInfo[] GetUpdateList(fsData data)
		{
			var list = new List<AssetBundleFileInfo>();
			// The answer must contain updateList. An empty list gives an empty array, for which
			// AssetBundleUpdate.shouldRestart is false.
			foreach (var file in data.AsDictionary["updateList"].AsList)
			{
				var dict = file.AsDictionary;
				list.Add(new AssetBundleFileInfo
				{
					name = dict["name"].AsString,
					md5 = dict["md5"].AsString,
					size = (int)dict["size"].AsInt64
				});
			}
			return list.ToArray();
		}

		public static void AssignServers(ClientInfo info, fsData data)
		{
			var list = new List<ServerInfo>();
			foreach (var server in data.AsList)
			{
				var dict = server.AsDictionary;
				list.Add(new ServerInfo((int)dict["id"].AsInt64, dict["addr"].AsString, dict["status"].AsString));
			}
			// Replaces the whole server array; the main server is determined only after the new
			// list is in place.
			info.servers = list.ToArray();
			info.DetermineMainServer();
		}
	}
}
