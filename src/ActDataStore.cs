/*
 * Keeps a locally saved copy of activity data sent by the server: a version number, an ActConfig
 * and a list of rank entries. The constructor loads any saved copy, saves once and then listens on
 * the dispatcher. A server push replaces the config and all ranks only when its version differs
 * from the one held, then passes the result to SetData.
 */
using Norvotor;
using FullSerializer;
using System;
using System.Collections.Generic;

public class ActRank
{
	public int id;
	public int score;

	public ActRank()
	{
	}

	public ActRank(Dictionary<string, fsData> dict)
	{
		Update(dict);
	}

	/// <summary>
	/// Only keys that are present are copied, so a missing key leaves the field as it was (0 on a
	/// new object).
	/// </summary>
	public void Update(Dictionary<string, fsData> dict)
	{
		if (dict.ContainsKey(DataKey.id))
			id = (int)dict[DataKey.id].AsInt64;
		if (dict.ContainsKey(DataKey.score))
			score = (int)dict[DataKey.score].AsInt64;
	}
}
	
[fsObject]
public class ActDataConfig
{
	public fsData extra = null;
	/// <summary>
	/// Starts at -1, so the first server version is accepted unless it is also -1.
	/// </summary>
	public int v = -1;
	public ActConfig config = new ActConfig();
	public List<ActRank> rank = new List<ActRank>();
}

public class ActDataStore : PlayerPrefsStore<ActDataConfig>
{
	public const string KEY = "ActData";

	public ActDataStore(Dispatcher d) : base(d, KEY)
	{
		data = new ActDataConfig();
		if(exists) {
			try {
				// A failed load is reported and construction carries on to Save and Register.
				Load();
			} catch (Exception e) {
				//process data failed.
				App.raven.CaptureError(e.ToString());
			}
		}
		Save();
		Register(HandleAction);
	}

	void HandleAction(int t, object d)
	{
		switch(t) {
		case ActionType.SET_PULL_ACT_DATA_FROM_SERVER:
		{
			Dictionary<string, fsData> dict = (d as fsData).AsDictionary;
			// The version key is read without a check, so a payload without it throws.
			int v = (int)dict[DataKey.v].AsInt64;
			if (v != data.v) {
				data.v = v;
				if (dict.ContainsKey(DataKey.config)) {
					Dictionary<string, fsData> configDict = dict[DataKey.config].AsDictionary;
					data.config = new ActConfig(configDict);
				} else {
					data.config = new ActConfig();
				}
				// Ranks are rebuilt from scratch, so a payload without a rank list leaves the list
				// empty.
				data.rank.Clear();
				if (dict.ContainsKey(DataKey.rank)) {
					List<fsData> ranks = dict[DataKey.rank].AsList;
					foreach (fsData o in ranks) {
						data.rank.Add(new ActRank(o.AsDictionary));
					}
				}
				SetData(data);
			}
		}
			break;
		}
	}
}
