using Norvotor;
using System;
using FullSerializer;

/// <summary>
/// The persisted long is the time of the next energy point. A positive value means restoring is in
/// progress; a negative value means energy was full, and its magnitude is the time it became full.
/// </summary>
public class EnergyRestoreStore : PlayerPrefsStore<long>
{
    public const string KEY = "EnergyRestore";

	public int MAX_ENERGY;
	public int ENERGY_RESTORE_SECONDS;
	private int _energy;
	private int _scheduler;
	private UserdbStore _userdb;

	/// <summary>
	/// ConstantConfigStore must already be registered, since its limits are copied here.
	/// </summary>
	public EnergyRestoreStore(Dispatcher d, UserdbStore userdb) : base(d, KEY)
	{
		var constants = App.stores[StoreKey.ConfigConstant] as ConstantConfigStore;
		_userdb = userdb;
		MAX_ENERGY = constants.data.MAX_ENERGY;
		ENERGY_RESTORE_SECONDS = constants.data.ENERGY_RESTORE_SECONDS;
		if (exists) {
			Load();
		}
	}

    public void SetEnergy(int e)
    {
        energy = e;
    }

	/// <summary>
	/// Setting energy either stops restoring when at or above MAX_ENERGY, or reschedules the next
	/// restore tick.
	/// </summary>
	public int energy {
		get {
			return _energy;
		}
		set {
			_energy = value;
			if (_energy >= MAX_ENERGY) {
				OnEnergyFull();
			} else {
				//重新计算直接调用Restore
				Restore();
			}
		}
	}

	public void CancelScheduler()
	{
		if (_scheduler > 0) {
			App.globalScheduler.Cancel(_scheduler);
			_scheduler = 0;
		}
	}

	public void Restore()
	{
		CancelScheduler();
		long current = _userdb.GetEffectiveTime();
		int delay = 0;
		int restored = 0;
		// Catch up on points that fell due while not running. Example with 300 seconds per point and
		// the next point due 700 seconds ago: points fell due at -700, -400 and -100, so restored is
		// 3, delay becomes 200, and the stored time moves forward 900 seconds.
		if (data > 0) {
			data = _userdb.playerInfo.energyRestoredAt;
			delay = (int)(data - current);
			if (delay <= 0) {
				restored = -delay / ENERGY_RESTORE_SECONDS + 1;
				delay += restored * ENERGY_RESTORE_SECONDS;
				data += restored * ENERGY_RESTORE_SECONDS;
			}
		} else {
			// Starting from full or no stored time, the first point comes one full interval from
			// now.
			data = current + ENERGY_RESTORE_SECONDS;
			delay = ENERGY_RESTORE_SECONDS;
		}

		Save();
		// Reported on every pass, so userdb always holds the next point's time and the energy
		// counted here.
		_energy += restored;
		Trigger (_energy);
		if (_energy >= MAX_ENERGY) {
			OnEnergyFull();
		} else {
			_scheduler = App.globalScheduler.Schedule(delay, OnScheduler);
		}
	}

	private void OnScheduler()
	{
		// Cleared first so CancelScheduler inside Restore does not cancel an id that has already
		// fired. The point comes from the catch-up in Restore, once the clock has reached it.
		_scheduler = 0;
		Restore ();
	}

	private void OnEnergyFull()
	{
		CancelScheduler();
		long current = _userdb.GetEffectiveTime();
		// Stored negative to mark energy as full, keeping the later of the previous time and now.
		data = -Math.Max(Math.Abs(data), current);
	}
}
