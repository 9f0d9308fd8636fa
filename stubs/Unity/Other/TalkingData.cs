// Stand-in for the TalkingData Game Analytics SDK: every call is logged with Debug.Log and kept in TalkingDataGA.events (the last 100).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum AccountType { ANONYMOUS = 0 }

public static class TalkingDataGA
{
    public static readonly List<string> events = new List<string>();

    public static void OnStart(string appID, string channelId) => Log("OnStart " + appID + " " + channelId);
    public static void OnEnd() => Log("OnEnd");
    public static void OnEvent(string actionId, Dictionary<string, object> parameters) =>
        Log("OnEvent " + actionId + (parameters == null ? "" : " " + string.Join(",", parameters.Select(p => p.Key + "=" + p.Value))));

    /// <summary>
    /// Calls are only kept in memory, dropping the oldest past 100, and written to the Unity log;
    /// the real SDK sends them to the TalkingData analytics service.
    /// </summary>
    internal static void Log(string call)
    {
        events.Add(call);
        if (events.Count > 100) events.RemoveAt(0);
        Debug.Log("TalkingData: " + call);
    }
}

public class TDGAAccount
{
    readonly string accountId;
    TDGAAccount(string id) { accountId = id; }

    public static TDGAAccount SetAccount(string accountId)
    {
        TalkingDataGA.Log("SetAccount " + accountId);
        return new TDGAAccount(accountId);
    }

    public void SetAccountName(string accountName) => TalkingDataGA.Log(accountId + " SetAccountName " + accountName);
    public void SetAccountType(AccountType type) => TalkingDataGA.Log(accountId + " SetAccountType " + type);
    public void SetGameServer(string gameServer) => TalkingDataGA.Log(accountId + " SetGameServer " + gameServer);
    public void SetLevel(int level) => TalkingDataGA.Log(accountId + " SetLevel " + level);
}

public static class TDGAMission
{
    public static void OnBegin(string missionId) => TalkingDataGA.Log("Mission OnBegin " + missionId);
    public static void OnCompleted(string missionId) => TalkingDataGA.Log("Mission OnCompleted " + missionId);
    public static void OnFailed(string missionId, string failedCause) => TalkingDataGA.Log("Mission OnFailed " + missionId + " " + failedCause);
}

public static class TDGAItem
{
    public static void OnUse(string item, int itemNumber) => TalkingDataGA.Log("Item OnUse " + item + " " + itemNumber);
}
