/*
 * Indexes Level objects by their level field. LevelConfig is the per-level stars, score and
 * completion time record that PlayerInfoConfig keys by number.
 */
using Norvotor;
using System.Collections.Generic;
using FullSerializer;

public class LevelConfig
{
	public int stars;
    public int score;
    public long completedAt;
}

public class LevelConfigStore : Store
{
    public readonly Dictionary<int, Level> data = new Dictionary<int, Level>();

    public LevelConfigStore(Level[] arrayStore)
    {
        foreach (Level item in arrayStore) {
            // A duplicate level number keeps the last entry.
            data[item.level] = item;
        }
    }
}
