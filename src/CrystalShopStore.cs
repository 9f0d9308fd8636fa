/*
 * Keeps a locally saved crystal shop catalogue keyed by item id. The constructor loads any saved
 * copy, saves it and registers for SET_CRYSTAL_SHOP_FROM_SERVER. That action rebuilds every item
 * only when the version differs from the one held.
 */
using Norvotor;
using FullSerializer;
using System;
using System.Collections.Generic;

public class CrystalItemConfig
{
	public int id;
	public int price;
	public int amount;
	public int bonus;
	public int firstGain;
	public bool totalAmount;
}

[fsObject]
public class CrystalShopConfig
{
	/// <summary>
	/// Starts at -1, so the first server version is taken.
	/// </summary>
	public long v = -1;
	public Dictionary<int, CrystalItemConfig> items = new Dictionary<int, CrystalItemConfig>();
}

public class CrystalShopStore : PlayerPrefsStore<CrystalShopConfig>
{
	public const string KEY = "CrystalShop";

	public CrystalShopStore(Dispatcher d) : base(d, KEY)
	{
		data = new CrystalShopConfig();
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
		case ActionType.SET_CRYSTAL_SHOP_FROM_SERVER:
			Dictionary<string, fsData> dict = (d as fsData).AsDictionary;
			long v = dict[DataKey.v].AsInt64;
			if (v != data.v) {
				data.v = v;
				// Items are cleared and rebuilt, so items left out of the payload disappear.
				data.items.Clear();
				List<fsData> list = dict[DataKey.items].AsList;
				foreach (fsData o in list) {
					CrystalItemConfig cfg = new CrystalItemConfig();
					// id, price, amount, bonus and firstGain are required; a missing key throws.
					cfg.id = (int)o.AsDictionary[DataKey.id].AsInt64;
					cfg.price = (int)o.AsDictionary[DataKey.price].AsInt64;
					cfg.amount = (int)o.AsDictionary[DataKey.amount].AsInt64;
					cfg.bonus = (int)o.AsDictionary[DataKey.bonus].AsInt64;
					cfg.firstGain = (int)o.AsDictionary[DataKey.firstGain].AsInt64;
					// totalAmount is optional and stays false when absent.
					if (o.AsDictionary.ContainsKey(DataKey.totalAmount)) {
						cfg.totalAmount = o.AsDictionary[DataKey.totalAmount].AsBool;
					}
					// A duplicate id keeps the last entry.
					data.items[cfg.id] = cfg;
				}
				SetData(data);
			}
			break;
		}
	}
}
