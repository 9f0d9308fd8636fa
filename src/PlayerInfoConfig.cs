/*
 * Serializable player record holding account identity, currencies, energy state, daily counters,
 * activity scores and int-keyed maps for items, guides, unlocks and per-level results. The
 * dictionaries start empty, so code reading them needs no null checks on a new instance.
 */
using Norvotor;
using System.Collections.Generic;
using FullSerializer;

[fsObject]
public class PlayerInfoConfig
{
	public long v;
	public string guid;
	public string avatar;
	public long td; //user tz
	public bool survey;
	public long createdAt;
	public long id;
	public string provider;
	public long bindedAt;
	public string username;
	public string nickname;
	public int tz; //服务器时区偏移
	public int crystal;
	public int coin;
	public int energy;
	/// <summary>
	/// EnergyRestoreStore reads a field with this name from its player info as the time the next
	/// energy point falls due.
	/// </summary>
	public long energyRestoredAt;
	public int stars;
	public int completedLevel;
	public int checkinDate;
	public int checkinCount;
	public int claimEnergyDate;
	public int claimEnergyCount;
	public int actDate;
	public int actCount;
	public int actClaimed;
	public int actBest;
	public int actScore;
	public int actBonus;
	public fsData extra;
	public Dictionary<int, int> items = new Dictionary<int, int>();
	public Dictionary<int, bool> itemsSelect = new Dictionary<int, bool>();
	public Dictionary<int, int> crystals = new Dictionary<int, int>();
	public Dictionary<int, int> finishGuide = new Dictionary<int, int>();
	public Dictionary<int, bool> unlock = new Dictionary<int, bool>();
	/// <summary>
	/// Maps a level number to that level's stars, score and completion time.
	/// </summary>
	public Dictionary<int, LevelConfig> levels = new Dictionary<int, LevelConfig>();
}
