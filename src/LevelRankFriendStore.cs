/*
 * Keeps a friend ranking for each level, each saved under its own key. LevelRankFriendsStore holds
 * one LevelRankFriendStore per level, supplied by CreateChildStore. On SET_LEVEL_RANK_FROM_SERVER
 * it rebuilds that level's list when the stored data is null or its version differs. Clear nulls
 * the data for every level in LevelConfigStore, which forces the next payload to rebuild.
 */
using Norvotor;
using FullSerializer;
using System;
using System.Collections.Generic;

public class RankItemConfig : IComparable
{
	public long id;
	public string nickname;
	public string avatar;
	public int score;
	public int stars;

	public RankItemConfig()
	{
	}

	public RankItemConfig(long id, string nickname, string avatar, int score, int stars)
	{
		this.id = id;
		this.nickname = nickname;
		this.avatar = avatar;
		this.score = score;
		this.stars = stars;
	}

	public RankItemConfig(Dictionary<string, fsData> dict)
	{
		if (dict.ContainsKey(DataKey.id))
			id = dict[DataKey.id].AsInt64;
		if (dict.ContainsKey(DataKey.nickname))
			nickname = dict[DataKey.nickname].AsString;
		if (dict.ContainsKey(DataKey.avatar))
			avatar = dict[DataKey.avatar].AsString;
		if (dict.ContainsKey(DataKey.score))
			score = (int)dict[DataKey.score].AsInt64;
		if (dict.ContainsKey (DataKey.stars))
			stars = (int)dict [DataKey.stars].AsInt64;
	}

	/// <summary>
	/// Orders by score descending, then id ascending on ties. Example: scores 500 (id 7), 800 (id
	/// 3) and 500 (id 2) sort as id 3, then 2, then 7.
	/// </summary>
	public int CompareTo(object obj)
	{
		RankItemConfig fc = (RankItemConfig)obj;
		int cmp = fc.score.CompareTo(score);
		if (cmp == 0) {
			cmp = id.CompareTo(fc.id);
		}
		return cmp;
	}
}

[fsObject]
public class RankItemsConfig
{
	public List<RankItemConfig> ranks = new List<RankItemConfig>();
	public long v = -1;
}

public class LevelRankFriendStore : PlayerPrefsStore<RankItemsConfig>
{
	/// <summary>
	/// The level number is appended, so level 5 is stored under "LevelRankFriend2.5".
	/// </summary>
	public const string KEY = "LevelRankFriend2.";

	/// <summary>
	/// This store registers no handler. It changes only when its parent rebuilds or clears it.
	/// </summary>
	public LevelRankFriendStore(Dispatcher d, int level) : base(d, KEY + level.ToString())
	{
		data = new RankItemsConfig();
		if (exists) {
			Load();
		}
	}
}

public class LevelRankFriendsStore : DictionaryStore<int, LevelRankFriendStore>
{
	public LevelRankFriendsStore(Dispatcher d) : base(d)
	{
		Register(HandleAction);
	}

	protected override LevelRankFriendStore CreateChildStore(int level)
	{
		return new LevelRankFriendStore(dispatcher, level);
	}

	void HandleAction(int t, object d)
	{
		switch(t) {
		case ActionType.SET_LEVEL_RANK_FROM_SERVER:{
				Dictionary<string, fsData> dict = (d as fsData).AsDictionary;
				// friendv is read before the level check, so it is required even when no level is
				// sent.
				long friendv = dict[DataKey.friendv].AsInt64;
				if (dict.ContainsKey (DataKey.level)) {
					int level = (int)dict [DataKey.level].AsInt64;
					LevelRankFriendStore store = this [level];
					// Null data, left by Clear, always counts as stale.
					if (store.data == null || store.data.v != friendv) {
						store.data = new RankItemsConfig ();
						store.data.v = friendv;
						// A missing or null friend list still stores the new version, with an
						// empty ranking.
						if (dict.ContainsKey (DataKey.friend) && dict [DataKey.friend] != null && dict [DataKey.friend] != fsData.Null) {
							List<fsData> friends = dict [DataKey.friend].AsList;
							foreach (fsData o in friends) {
								store.data.ranks.Add (new RankItemConfig (o.AsDictionary));
							}
						}
						//设置最新数据
						store.SetData (store.data);
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// Walks every level key in LevelConfigStore and publishes null for each child that still holds
	/// data.
	/// </summary>
	public void Clear()
	{
		LevelConfigStore levelConfig = App.stores[StoreKey.ConfigLevels] as LevelConfigStore;
		foreach (int level in levelConfig.data.Keys) {
			LevelRankFriendStore levelRankStore = this[level];
			if (levelRankStore.data != null) {
				levelRankStore.data = null;
				levelRankStore.SetData(levelRankStore.data);
			}
		}
	}
}
