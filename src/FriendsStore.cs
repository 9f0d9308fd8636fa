/*
 * Keeps friend, incoming request and suggestion lists, saved locally and updated from server
 * actions. Five friend actions share one path. Each is ignored if its version matches. Otherwise
 * it may clear all lists when marked full, merges each list by id through RefreshFriends, and
 * removes entries flagged _delete. An energy request action only stamps a date on matching
 * friends. Both paths hand the whole config to SetData.
 */
using Norvotor;
using FullSerializer;
using System;
using System.Collections.Generic;

public class FriendConfig
{
	public long id;
	public string nickname;
	public int completedLevel;
	public int stars;
	public string avatar;
	public int energyRequestDate;
	public int requestedAt;
	/// <summary>
	/// Set from the payload. HandleAction removes every flagged entry after merging.
	/// </summary>
	public bool _delete;

	public FriendConfig()
	{
	}

	public FriendConfig(long id, string nickname, int completedLevel, int stars, string avatar, int energyRequestDate, int requestedAt, bool _delete)
	{
		this.id = id;
		this.nickname = nickname;
		this.completedLevel = completedLevel;
		this.stars = stars;
		this.avatar = avatar;
		this.energyRequestDate = energyRequestDate;
		this.requestedAt = requestedAt;
		this._delete = _delete;
	}

	public FriendConfig(Dictionary<string, fsData> dict)
	{
		Update(dict);
	}

	/// <summary>
	/// Only keys that are present overwrite fields, but _delete is reset to false on every call, so
	/// a flag only lasts as long as the payload that sent it.
	/// </summary>
	public void Update(Dictionary<string, fsData> dict)
	{
		if (dict.ContainsKey(DataKey.id))
			id = dict[DataKey.id].AsInt64;
		if (dict.ContainsKey(DataKey.nickname))
			nickname = dict[DataKey.nickname].AsString;
		if (dict.ContainsKey(DataKey.completedLevel))
			completedLevel = (int)dict[DataKey.completedLevel].AsInt64;
		if (dict.ContainsKey(DataKey.stars))
			stars = (int)dict[DataKey.stars].AsInt64;
		if (dict.ContainsKey(DataKey.avatar))
			avatar = dict[DataKey.avatar].AsString;
		if (dict.ContainsKey(DataKey.energyRequestDate))
			energyRequestDate = (int)dict[DataKey.energyRequestDate].AsInt64;
		if (dict.ContainsKey(DataKey.requestedAt))
			requestedAt = (int)dict[DataKey.requestedAt].AsInt64;
		_delete = false;
		if (dict.ContainsKey(DataKey._delete))
			_delete = dict[DataKey._delete].AsBool;
	}

	/// <summary>
	/// Orders by completedLevel descending, then stars descending, then id ascending. Example: A at
	/// level 10 with 20 stars and B at level 10 with 25 stars gives B before A.
	/// </summary>
	public int CompareToFriends(object obj)
	{
		FriendConfig fc = (FriendConfig)obj;
		int cmp = fc.completedLevel.CompareTo(completedLevel);
		if (cmp == 0) {
			cmp = fc.stars.CompareTo(stars);
			if (cmp == 0) {
				cmp = id.CompareTo(fc.id);
			}
		}
		return cmp;
	}

	/// <summary>
	/// Orders by requestedAt descending, so the newest request comes first.
	/// </summary>
	public int CompareToRequests(object obj)
	{
		FriendConfig fc = (FriendConfig)obj;
		return fc.requestedAt.CompareTo(requestedAt);
	}
}

[fsObject]
public class FriendsConfig
{
	public fsData extra = null;
	/// <summary>
	/// Starts at -1 so the first server version is accepted.
	/// </summary>
	public long v = -1;
	public List<FriendConfig> friends = new List<FriendConfig>();
	public List<FriendConfig> requests = new List<FriendConfig>();
	public List<FriendConfig> suggestions = new List<FriendConfig>();
}

public class FriendsStore : PlayerPrefsStore<FriendsConfig>
{
	public const string KEY = "Friends2";

	/// <summary>
	/// A load failure is reported and the empty default config is kept in its place.
	/// </summary>
	public FriendsStore(Dispatcher d) : base(d, KEY)
	{
		data = new FriendsConfig();
		if(exists) {
			try {
				Load();
			} catch (Exception e) {
				//process data failed.
				App.raven.CaptureError(e.ToString());
			}
		}
		Register(HandleAction);
	}

	void HandleAction(int t, object d)
	{
		switch(t) {			
		case ActionType.SET_FRIENDS_FROM_SERVER:
		case ActionType.SET_REJECT_FRIEND_FROM_SERVER:
		case ActionType.SET_APPROVE_FRIEND_FROM_SERVER:
		case ActionType.SET_ADD_FRIEND_FROM_SERVER:
		case ActionType.SET_RM_FRIEND_FROM_SERVER:{
			Dictionary<string, fsData> dict = (d as fsData).AsDictionary;
			long v = dict[DataKey.v].AsInt64;
			// A payload whose version equals the held one is dropped entirely, including its
			// lists.
			if (v != data.v) {
				data.v = v;
				// A full payload clears all three lists, so the lists it sends replace the old
				// ones instead of merging into them.
				if (dict.ContainsKey(DataKey.full) && dict[DataKey.full].AsBool) {
					data.friends.Clear();
					data.requests.Clear();
					data.suggestions.Clear();
				}
				// Removal runs after the merge, so an entry flagged _delete in this payload is
				// first added or updated and then dropped.
				RefreshFriends(dict);
				//删除用户
				data.friends.RemoveAll((FriendConfig obj) => {
					return obj._delete;
				});
				data.requests.RemoveAll((FriendConfig obj) => {
					return obj._delete;
				});
				data.suggestions.RemoveAll((FriendConfig obj) => {
					return obj._delete;
				});
				SetData(data);
			}
		}
			break;
		// This action also bumps the version. It updates only energyRequestDate on friends whose
		// id is listed; ids with no matching friend are skipped.
		case ActionType.SET_REQUEST_ENERGY_FROM_SERVER: {
				Dictionary<string, fsData> dict = (d as fsData).AsDictionary;
				long v = dict[DataKey.v].AsInt64;
				if (v != data.v) {
					data.v = v;
					int date = (int)dict[DataKey.energyRequestDate].AsInt64;
					List<fsData> ids = dict[DataKey.ids].AsList;
					foreach (fsData o in ids) {
						long id = o.AsInt64;
						int idx = data.friends.FindIndex(obj => obj.id == id);
						if (idx != -1) {
							data.friends[idx].energyRequestDate = date;
						}
					}
					SetData(data);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Each list present in the payload is merged by id: a matching entry is updated in place and a
	/// new id is appended. Lists missing from the payload are left unchanged, and an entry without
	/// an id throws.
	/// </summary>
	private void RefreshFriends(Dictionary<string, fsData> dict)
	{
		if (dict.ContainsKey(DataKey.friends)) {
			List<fsData> friends = dict[DataKey.friends].AsList;
			foreach (fsData o in friends) {
				long id = o.AsDictionary[DataKey.id].AsInt64;
				int idx = data.friends.FindIndex(obj => obj.id == id);
				if (idx != -1) {
					data.friends[idx].Update(o.AsDictionary);
				} else {
					data.friends.Add(new FriendConfig(o.AsDictionary));
				}
			}
		}
		if (dict.ContainsKey(DataKey.requests)) {
			List<fsData> requests = dict[DataKey.requests].AsList;
			foreach (fsData o in requests) {
				long id = o.AsDictionary[DataKey.id].AsInt64;
				int idx = data.requests.FindIndex(obj => obj.id == id);
				if (idx != -1) {
					data.requests[idx].Update(o.AsDictionary);
				} else {
					data.requests.Add(new FriendConfig(o.AsDictionary));
				}
			}
		}
		if (dict.ContainsKey(DataKey.suggestions)) {
			List<fsData> suggestions = dict[DataKey.suggestions].AsList;
			foreach (fsData o in suggestions) {
				long id = o.AsDictionary[DataKey.id].AsInt64;
				int idx = data.suggestions.FindIndex(obj => obj.id == id);
				if (idx != -1) {
					data.suggestions[idx].Update(o.AsDictionary);
				} else {
					data.suggestions.Add(new FriendConfig(o.AsDictionary));
				}
			}
		}
	}

	/// <summary>
	/// Replaces the config with a fresh one whose version is -1, so the next server payload is
	/// accepted.
	/// </summary>
	public void Clear()
	{
		data = new FriendsConfig();
		SetData(data);
	}
}
