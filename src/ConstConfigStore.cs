/*
 * Holds one ConstantConfig of integer and float tuning values, stored as given for other code to
 * read. EnergyRestoreStore, for one, takes MAX_ENERGY and ENERGY_RESTORE_SECONDS from it when it
 * is built.
 */
using Norvotor;
using FullSerializer;

[fsObject]
public class ConstantConfig
{
    public int ENTER_ENERGY;
    /// <summary>
    /// EnergyRestoreStore stops scheduling restores once energy reaches this value.
    /// </summary>
    public int MAX_ENERGY;
    /// <summary>
    /// EnergyRestoreStore uses this as the number of seconds per energy point and divides by it, so
    /// zero would make that division throw.
    /// </summary>
    public int ENERGY_RESTORE_SECONDS;

    public int BASIC_SCORE;
    public int SPECIAL_ELEMENT_SCORE;
    public int COMBO_INCREASE_SCORE;
    public int STEP_REPLACE_SCORE;

    public int MAX_CLAIM_ENERGY_COUNT;
    public int MAX_LEVEL_RANK_COUNT;

    public float MERGE_MOVE_TIME;
    public float MERGE_MERGE_TIME;
    public float MERGE_SCALE_TIME;

    public float SPAWN_INTERVAL;
    public float REPLACE_DURATION;
    public float DESTROY_DURATION;

    public float DESTROY_INTERVAL;

    public float SWAP_DURATION;
    public float SWAP_EXTRA_DURATION;

    public float TWIST_DURATION;

    public float COMBINE_SWAP_DURATION;

    public float COMBINE_REVERSE_CENTER_DURATION;
    public float COMBINE_REVERSE_SUB_DURATION;

    public float ACTICATE_PLUGS_INTERVAL;

    public float COMBO_RESET_TIME;

    public float MOVE_SPEED;
    public float SLIP_SPEED;
    public float MOVE_ACC;
    public float SLIP_ACC;


    public int MOVE_END_BOUNCE_COUNT;
    public float MOVE_END_BOUNCE_TIME;
    public float MOVE_END_BOUNCE_HEIGHT;

    public float MOVE_END_SCALE_TIME;
    public float MOVE_END_SCALE_POW_X;
    public float MOVE_END_SCALE_POW_Y;

    public float CAMERA_MOVE_SPEED;
}

public class ConstantConfigStore : Store
{
	public ConstantConfig data;

	public ConstantConfigStore(ConstantConfig data)
	{
		// The reference is kept as passed, with no checks.
		this.data = data;
	}
}
