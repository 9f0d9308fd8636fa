using FullSerializer;
using Norvotor;

/// <summary>
/// Pass-throughs for settings, tokens and server responses. Each method only casts its ActionType
/// to int and forwards props as given. A null props is forwarded as null, and any parsing or
/// checking is left to whatever handles the action.
/// </summary>
public static class SettingActionsCreator
{
    public static void MusicSwitch(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.MusicSwitch, props);
    }

    public static void SoundSwitch(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.SoundSwitch, props);
    }

    /// <summary>
    /// Each method name matches its ActionType member, so adding an action means adding both the
    /// enum member and a method with the same name.
    /// </summary>
    public static void SetDataFromCenter(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.SetDataFromCenter, props);
    }

    public static void SetAccessToken(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.SetAccessToken, props);
    }

    /// <summary>
    /// Access token and refresh token use separate action types, so each reaches its own handler.
    /// </summary>
    public static void SetAccessRefreshToken(fsData props)
    {
        App.dispatcher.Dispatch((int) ActionType.SetAccessRefreshToken, props);
    }

    public static void SetPlayerInfoFromServer(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.SetPlayerInfoFromServer, props);
    }

    public static void SetGiftsFromServer(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.SetGiftsFromServer, props);
    }

    public static void SetLocalPlayerInfo(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.SetLocalPlayerInfo, props);
    }

    public static void SetCrystalShopFromServer(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.SetCrystalShopFromServer, props);
    }

    public static void SetFriendsFromServer(fsData props)
    {
        App.dispatcher.Dispatch((int) ActionType.SetFriendsFromServer, props);
    }

    public static void SetRejectFriendFromServer(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.SetRejectFriendFromServer, props);
    }

    public static void SetApproveFriendFromServer(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.SetApproveFriendFromServer, props);
    }

    public static void SetRequestEnergyFromServer(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.SetRequestEnergyFromServer, props);
    }

    public static void SetAddFriendFromServer(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.SetAddFriendFromServer, props);
    }

    public static void SetRmFriendFromServer(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.SetRmFriendFromServer, props);
    }

    public static void SetMailsFromServer(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.SetMailsFromServer, props);
    }

    public static void SetOpenMailFromServer(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.SetOpenMailFromServer, props);
    }

    public static void SetClaimMailFromServer(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.SetClaimMailFromServer, props);
    }

    public static void SetApproveEnergyFromServer(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.SetApproveEnergyFromServer, props);
    }

    public static void SetRmMailFromServer(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.SetRmMailFromServer, props);
    }

    public static void SetLevelRankFromServer(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.SetLevelRankFromServer, props);
    }

    public static void SetTimeDiffFromServer(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.SetTimeDiffFromServer, props);
    }

    public static void SetClientVersion(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.SetClientVersion, props);
    }

    public static void SetPullActDataFromServer(fsData props)
    {
        App.dispatcher.Dispatch((int)ActionType.SetPullActDataFromServer, props);
    }
}
