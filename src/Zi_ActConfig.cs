/*
 * Builds an activity configuration from an fsData dictionary: bonus entries keyed by their id,
 * plus daily and weekly integer arrays. Each key is optional, and a missing key leaves that field
 * as it was.
 */
using System.Collections.Generic;
using FullSerializer;

public class ActBonus
{
    public int[] items;

    public ActBonus() {}

    public ActBonus(Dictionary<string, fsData> dict) {
        Update(dict);
    }

    /// <summary>
    /// Replaces items with a new array. Each int64 is cast to int, which keeps only the low 32
    /// bits.
    /// </summary>
    public void Update(Dictionary<string, fsData> dict) {
        if (dict.ContainsKey("items")) {
			List<fsData> items = dict["items"].AsList;
			this.items = new int[items.Count];
			for (int j = 0; j < items.Count; j++) {
				this.items[j] = (int)items[j].AsInt64;
			}
		}
	}
}

public class ActConfig
{
	public Dictionary<int, ActBonus> bonus = new Dictionary<int, ActBonus>();
	public int[] daily;
    public int[] weekly;

    public ActConfig() {}

    public ActConfig(Dictionary<string, fsData> dict) {
        Update(dict);
    }

    /// <summary>
    /// bonus is added to and never cleared, so an id that is already present throws
    /// ArgumentException from Dictionary.Add. Entries without an id are skipped, and each entry's
    /// own items are read by ActBonus.
    /// </summary>
    public void Update(Dictionary<string, fsData> dict) {
        if (dict.ContainsKey("bonus")) {
            List<fsData> items = dict["bonus"].AsList;
            for (int i = 0; i < items.Count; i++) {
                Dictionary<string, fsData> item = items[i].AsDictionary;
                if (item.ContainsKey("id")) {
                    int id = (int)item["id"].AsInt64;
                    bonus.Add(id, new ActBonus(item));
                }
            }
        }

        if (dict.ContainsKey("daily")) {
            List<fsData> items = dict["daily"].AsList;
            daily = new int[items.Count];
            for (int i = 0; i < items.Count; i++) {
                daily[i] = (int)items[i].AsInt64;
            }
        }

        if (dict.ContainsKey("weekly")) {
            List<fsData> items = dict["weekly"].AsList;
            weekly = new int[items.Count];
            for (int i = 0; i < items.Count; i++) {
                weekly[i] = (int)items[i].AsInt64;
            }
        }
	}
}
