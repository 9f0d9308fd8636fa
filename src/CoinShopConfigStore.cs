/*
 * Indexes an array of CoinShopConfig entries by their id so callers can look up a coin package
 * directly.
 */
using Norvotor;
using System.Collections.Generic;
using FullSerializer;

[fsObject]
public class CoinShopConfig
{
	public int id;
	public int price;
	public int amount;
	public int bonus;
	public fsData extra;
}

public class CoinShopConfigStore : Store
{
    public readonly Dictionary<int, CoinShopConfig> data = new Dictionary<int, CoinShopConfig>();

    public CoinShopConfigStore(CoinShopConfig[] arrayStore)
    {
        foreach (CoinShopConfig item in arrayStore) {
            // A later entry with the same id replaces an earlier one.
            data[item.id] = item;
        }
    }
}
