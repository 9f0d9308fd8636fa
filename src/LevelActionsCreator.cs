/*
 * Turns level, item, guide, check-in and activity events into dispatcher actions, one static
 * method per ActionType. Lose is the only method that builds its payload; all the others hand on
 * what they are given.
 */
using FullSerializer;
using Norvotor;

/// <summary>
/// Each method hands one level or activity event to App.dispatcher, tagged with its ActionType code;
/// props go through unchanged.
/// </summary>
public static class LevelActionsCreator
{
    /// <summary>
    /// The payload is the bare level number rather than an fsData object, so the LEVEL_START
    /// handler receives an int.
    /// </summary>
    public static void Start(int level)
    {
        App.dispatcher.Dispatch(ActionType.LEVEL_START, level);
    }

    public static void Win(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.LEVEL_WIN, props);
    }

    public static void Lose(int level, string reason)
    {
        // Builds an object with keys "level" and "reason". Level 12 with reason "moves" becomes
        // {"level":12,"reason":"moves"}.
        fsData props = fsData.CreateDictionary();
        var fields = props.AsDictionary;
        fields["level"] = new fsData(level);
        fields["reason"] = new fsData(reason);
        App.dispatcher.Dispatch(ActionType.LEVEL_LOSE, props);
    }

    public static void ItemSelect(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.ITEM_SELECT, props);
    }
    public static void ItemSelectCancel(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.ITEM_SELECT_CANCEL, props);
    }

    public static void FinishGuide(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.FINISH_GUIDE, props);
    }

    public static void ItemUse(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.ITEM_USE, props);
    }
    public static void CheckInFinish(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.CHECKIN_FINISH, props);
    }


    public static void EnterAct()
    {
        // Sends no payload, so Enter_Act handlers receive null as props.
        App.dispatcher.Dispatch(ActionType.Enter_Act, null);
    }

    public static void CompleteAct(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.Complete_Act, props);
    }

    public static void ClaimActDailyBonus(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.Claim_Act_Daily_Bonus, props);
    }

    public static void ClaimActWeekBonus(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.Claim_Act_Week_Bonus, props);
    }
}
