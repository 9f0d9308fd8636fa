/*
 * Indexes an array of ItemsConfig entries by id so callers can look up an item's price, currency
 * and shop visibility directly.
 */
using Norvotor;
using System.Collections.Generic;
using FullSerializer;

[fsObject]
public class ItemsConfig
{
    public int id;
    public int price;
    public string name;
    public string description;
    public ItemsCurrency currency;
	public bool showInShop;
	public fsData extra;
}

public class ItemsConfigStore : Store
{
    public readonly Dictionary<int, ItemsConfig> data = new Dictionary<int, ItemsConfig>();

    public ItemsConfigStore(ItemsConfig[] arrayStore)
    {
        foreach (ItemsConfig item in arrayStore) {
            // A later entry with the same id replaces an earlier one.
            data[item.id] = item;
        }
    }
}
