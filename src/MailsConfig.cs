/*
 * Describes mail entries and the saved mail container. MailConfig is filled from payload
 * dictionaries and merged by id. MailsConfig keeps a version and separate system, energy and
 * energy request lists.
 */
using Norvotor;
using FullSerializer;
using System;
using System.Collections.Generic;

public class MailConfig
{
	public int id;
	public string subject;
	public string body;
	public int[] items;
	public string from;
	public long fromId;
	public string avatar;
	public int sentAt;
	public int expireAt;
	public int doneAt;
	/// <summary>
	/// MailsStore removes entries with this flag set after each merge.
	/// </summary>
	public bool _delete;

	public MailConfig()
	{
	}

	public MailConfig(Dictionary<string, fsData> dict)
	{
		Update(dict);
	}

	/// <summary>
	/// Only keys that are present overwrite fields. Unlike FriendConfig, _delete changes only when
	/// its key is sent.
	/// </summary>
	public void Update(Dictionary<string, fsData> dict)
	{
		if (dict.ContainsKey(DataKey.id))
			id = (int)dict[DataKey.id].AsInt64;
		if (dict.ContainsKey(DataKey.subject))
			subject = dict[DataKey.subject].AsString;
		if (dict.ContainsKey(DataKey.body))
			body = dict[DataKey.body].AsString;
		// When present, the item list replaces the old array as a whole instead of merging with
		// it.
		if (dict.ContainsKey(DataKey.items)) {
			List<fsData> vs = dict[DataKey.items].AsList;
			items = new int[vs.Count];
			for (int i = 0; i < vs.Count; ++i) {
				items[i] = (int)vs[i].AsInt64;
			}
		}
		if (dict.ContainsKey(DataKey.from))
			from = dict[DataKey.from].AsString;
		if (dict.ContainsKey(DataKey.fromId))
			fromId = dict[DataKey.fromId].AsInt64;
		if (dict.ContainsKey(DataKey.avatar))
			avatar = dict[DataKey.avatar].AsString;
		if (dict.ContainsKey(DataKey.sentAt))
			sentAt = (int)dict[DataKey.sentAt].AsInt64;
		if (dict.ContainsKey(DataKey.expireAt))
			expireAt = (int)dict[DataKey.expireAt].AsInt64;
		if (dict.ContainsKey(DataKey.doneAt))
			doneAt = (int)dict[DataKey.doneAt].AsInt64;
		if (dict.ContainsKey(DataKey._delete))
			_delete = dict[DataKey._delete].AsBool;
	}

	/// <summary>
	/// Orders by sentAt descending, so the newest mail comes first.
	/// </summary>
	public int CompareTo(object obj)
	{
		MailConfig mc = (MailConfig)obj;
		return mc.sentAt.CompareTo(sentAt);
	}
}

[fsObject]
public class MailsConfig
{
	public fsData extra = null;
	/// <summary>
	/// Starts at -1 so the first server version is accepted.
	/// </summary>
	public long v = -1;
	public List<MailConfig> system = new List<MailConfig>();
	public List<MailConfig> energy = new List<MailConfig>();
	public List<MailConfig> energyRequest = new List<MailConfig>();
}
