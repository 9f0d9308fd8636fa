/*
 * Keeps one saved rank list per level, each under its own preferences key made from KEY plus the
 * level number. LevelRankWorldsStore builds a child store for a level through CreateChildStore and
 * fills it from server rank data. A level's list is rebuilt only when the server's version number
 * differs from the stored one.
 */
using Norvotor;
using System.Collections.Generic;
using FullSerializer;

public class LevelRankWorldStore : PlayerPrefsStore<RankItemsConfig>
{
	public const string KEY = "LevelRankWorld2.";
	/// <summary>
	/// The level number is appended to the key, so level 5 is stored under "LevelRankWorld2.5".
	/// </summary>
	public LevelRankWorldStore( Dispatcher d , int level ) : base( d ,LevelRankWorldStore.KEY + level ){
		data = new RankItemsConfig ();
		if (exists) {
			Load ();
		}
	}
}

public class LevelRankWorldsStore:DictionaryStore<int,LevelRankWorldStore>
{
	public LevelRankWorldsStore( Dispatcher d) : base(d)
	{
		Register (HandleAction);
	}
	protected override LevelRankWorldStore CreateChildStore( int level )
	{
		return new LevelRankWorldStore (dispatcher,level);
	}
	void HandleAction (int t, object d)
	{
		switch (t) {
		case ActionType.SET_LEVEL_RANK_FROM_SERVER:
			Dictionary<string,fsData> dict = (d as fsData).AsDictionary;
			// "worldv" is read before anything else, so a payload without it throws.
			long worldv = dict["worldv"].AsInt64;
			// A payload without "level" is ignored.
			if (dict.ContainsKey ("level")) {
				int level = (int)dict ["level"].AsInt64;
				var store = this [level];
				// If the versions match, the stored ranks are kept and nothing is written.
				if (store.data == null || store.data.v != worldv) {
					store.data = new RankItemsConfig ();
					store.data.v = worldv;
					// A missing or null "world" still saves an empty rank list under the new
					// version.
					if (dict.ContainsKey ("world") && dict ["world"] != null && dict["world"] != fsData.Null) {
						var list = dict ["world"].AsList;
						foreach (var e in list) {
							store.data.ranks.Add(new RankItemConfig(e.AsDictionary));
						}
					} 
					store.SetData (store.data);
				}
			}
			break;
		}
	}
}
