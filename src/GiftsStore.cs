/*
 * Keeps a locally saved catalogue of gifts keyed by id, rebuilt from SET_GIFTS_FROM_SERVER only
 * when the version changes. Each gift keeps its price, original price, name, icon and a list of
 * integer pairs read from the payload.
 */
using Norvotor;
using FullSerializer;
using System;
using System.Collections.Generic;

public class GiftConfig
{
	public int id;
	public int price;
	public int originPrice;
	public string name;
	/// <summary>
	/// Each row holds exactly two integers, copied from a two-element list in the payload.
	/// </summary>
	public int[][] items;  
	public string icon;
}

[fsObject]
public class GiftsConfig
{
	public long v = -1;
	public Dictionary<int, GiftConfig> items = new Dictionary<int, GiftConfig>();
}

public class GiftsStore : PlayerPrefsStore<GiftsConfig>
{
	public const string KEY = "Gifts";

	public GiftsStore(Dispatcher d) : base(d, KEY)
	{
		data = new GiftsConfig();
		if(exists) {
			try {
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
		case ActionType.SET_GIFTS_FROM_SERVER:
			Dictionary<string, fsData> dict = (d as fsData).AsDictionary;
			long v = dict[DataKey.v].AsInt64;
			if (v != data.v) {
				data.v = v;
				// Clearing before the rebuild drops gifts that the new payload leaves out.
				data.items.Clear();

				// id, price, originPrice, name, icon and items are all required; a missing key
				// throws.
				List<fsData> list = dict[DataKey.items].AsList;
				foreach (fsData o in list) {
					GiftConfig cfg = new GiftConfig();
					cfg.id = (int)o.AsDictionary[DataKey.id].AsInt64;
					cfg.price = (int)o.AsDictionary[DataKey.price].AsInt64;
					cfg.originPrice = (int)o.AsDictionary[DataKey.originPrice].AsInt64;
					cfg.name = o.AsDictionary[DataKey.name].AsString;
					cfg.icon = o.AsDictionary[DataKey.icon].AsString;
					cfg.price = (int)o.AsDictionary[DataKey.price].AsInt64;
					List<fsData> items = o.AsDictionary[DataKey.items].AsList;
					cfg.items = new int[items.Count][];
					for (int i = 0; i < items.Count; i++) {
						List<fsData> pair = items[i].AsList;
						// Indexes 0 and 1 are read next, so every row must be a two-element list;
						// this invariant states that.
						DevHelpers.Invariant(pair.Count == 2, "GiftsStore.HandleAction(SET_GIFTS_FROM_SERVER): giftsConfig items[a][b] b must = 2");
						cfg.items[i] = new int[2];
						cfg.items[i][0] = (int)pair[0].AsInt64;
						cfg.items[i][1] = (int)pair[1].AsInt64;
					}
					// A duplicate id keeps the last gift.
					data.items[cfg.id] = cfg;
				}
				SetData(data);
			}
			break;
		}
	}
}
