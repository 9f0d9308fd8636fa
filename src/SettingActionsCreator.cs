/*
 * Sends dispatcher actions for the music and sound switches, stored tokens, local player data, the
 * client version, and results returned by the server: player info, gifts, shop, friends, energy,
 * mail, level rank, time difference and activity data. Every method is static and keeps no state;
 * App.dispatcher is the only thing they share. Nothing is returned, so a caller learns the outcome
 * only through whatever listens for the action.
 */
using FullSerializer;
using Norvotor;

/// <summary>
/// Pass-throughs for settings, tokens and server responses. Each method only tags props with its
/// ActionType code and forwards them as given. A null props is forwarded as null, and any parsing or
/// checking is left to whatever handles the action.
/// </summary>
public static class SettingActionsCreator
{
    /// <summary>
    /// Music and sound have separate action codes, so each can be switched without touching the
    /// other.
    /// </summary>
    public static void MusicSwitch(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.MUSIC_SWITCH, props);
    }

    public static void SoundSwitch(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.SOUND_SWITCH, props);
    }

    /// <summary>
    /// Each method name matches its ActionType member, so adding an action means adding both the
    /// ActionType constant and a method with the matching name.
    /// </summary>
    public static void SetDataFromCenter(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.SET_DATA_FROM_CENTER, props);
    }

    public static void SetAccessToken(fsData props)
    {
        // The access token and the refresh token are sent as separate actions, so setting one
        // through this class does not send the other.
        App.dispatcher.Dispatch(ActionType.SET_ACCESS_TOKEN, props);
    }

    public static void SetAccessRefreshToken(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.SET_ACCESS_REFRESH_TOKEN, props);
    }

    /// <summary>
    /// Methods ending in FromServer each forward one server result. The suffix is only a naming
    /// group; this class treats them no differently from the other methods.
    /// </summary>
    public static void SetPlayerInfoFromServer(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.SET_PLAYER_INFO_FROM_SERVER, props);
    }

    public static void SetGiftsFromServer(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.SET_GIFTS_FROM_SERVER, props);
    }

    /// <summary>
    /// Has its own action code, apart from SetPlayerInfoFromServer, so a handler can tell locally
    /// supplied player info from server results.
    /// </summary>
    public static void SetLocalPlayerInfo(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.SET_LOCAL_PLAYER_INFO, props);
    }

    public static void SetCrystalShopFromServer(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.SET_CRYSTAL_SHOP_FROM_SERVER, props);
    }

    public static void SetFriendsFromServer(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.SET_FRIENDS_FROM_SERVER, props);
    }

    public static void SetRejectFriendFromServer(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.SET_REJECT_FRIEND_FROM_SERVER, props);
    }

    public static void SetApproveFriendFromServer(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.SET_APPROVE_FRIEND_FROM_SERVER, props);
    }

    public static void SetRequestEnergyFromServer(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.SET_REQUEST_ENERGY_FROM_SERVER, props);
    }

    public static void SetAddFriendFromServer(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.SET_ADD_FRIEND_FROM_SERVER, props);
    }

    public static void SetRmFriendFromServer(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.SET_RM_FRIEND_FROM_SERVER, props);
    }

    public static void SetMailsFromServer(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.SET_MAIL_FROM_SERVER, props);
    }

    public static void SetOpenMailFromServer(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.SET_OPEN_MAIL_FROM_SERVER, props);
    }

    public static void SetClaimMailFromServer(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.SET_CLAIM_MAIL_FROM_SERVER, props);
    }

    public static void SetApproveEnergyFromServer(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.SET_APPROVE_ENERGY_FROM_SERVER, props);
    }

    public static void SetRmMailFromServer(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.SET_RM_MAIL_FROM_SERVER, props);
    }

    public static void SetLevelRankFromServer(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.SET_LEVEL_RANK_FROM_SERVER, props);
    }

    public static void SetTimeDiffFromServer(fsData props)
    {
        // No time arithmetic happens here; the difference reaches the handler exactly as the props
        // carry it.
        App.dispatcher.Dispatch(ActionType.SET_TIME_DIFF_FROM_SERVER, props);
    }

    public static void SetClientVersion(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.SET_CLIENT_VERSION, props);
    }

    public static void SetPullActDataFromServer(fsData props)
    {
        App.dispatcher.Dispatch(ActionType.SET_PULL_ACT_DATA_FROM_SERVER, props);
    }
}
