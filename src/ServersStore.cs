/*
 * Keeps the server list saved in preferences and replaces it whenever the center sends a "servers"
 * array.
 */
using Norvotor;
using FullSerializer;
using System;

public class ServersStore:PlayerPrefsStore<ServersConfig>
{
	public const string KEY = "Servers";
	public ServersStore(Dispatcher d ) : base(d,KEY){
		data = new ServersConfig ();
		// A failed load is reported through App.raven rather than thrown, and the store carries on
		// with whatever data it holds.
		if (exists) {
			try{
			Load ();
			}catch( Exception e){
				App.raven.CaptureError( e.ToString() );
			}
		}
		// Saving here writes the data back even when no entry existed yet.
		Save ();
		Register (HandleAction);
	}

	void HandleAction (int t, object d)
	{
		switch (t) {
		case ActionType.SET_DATA_FROM_CENTER:
			var dict = (d as fsData).AsDictionary;
			if (dict.ContainsKey ("servers")) {
				// The old list is cleared before parsing, so a malformed entry leaves a partly
				// filled list.
				data.servers.Clear();
				var serversList = dict ["servers"].AsList;
				// Servers are keyed by their position from 1, so the third entry is stored under
				// 3.
				var index = 1;
				foreach( var serverData in serversList ){
					var server = new ServerConfig();
					// Every entry must have all nine fields, because a missing key throws.
					server.id = (int)serverData.AsDictionary["id"].AsInt64;
					server.seq = (int)serverData.AsDictionary["seq"].AsInt64;
					server.zone = serverData.AsDictionary["zone"].AsString;
					server.group_name = serverData.AsDictionary["group_name"].AsString;
					server.category = serverData.AsDictionary["category"].AsString;
					server.name = serverData.AsDictionary["name"].AsString;
					server.message = serverData.AsDictionary["message"].AsString;
					server.addr = serverData.AsDictionary["addr"].AsString;
					server.status = serverData.AsDictionary["status"].AsString;
					data.servers[index] = server;
					index++;
				}
				SetData (data);
			}
			break;
		}
	}
}
