/*
 * Covers the game's own plumbing: data from the center split into the profile and server stores,
 * analytics event envelopes, and logged messages and exceptions sent to the error reporter, with a
 * quit prompt for real exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using Norvotor;
using UnityEngine;
using Xunit;

public class OwnCodeTests : EngineTest
{
	[Fact]
	public void ProfileAndServerListFromTheCenterLandInTheirStores()
	{
		StartGame();
		PressStart();
		SettingActionsCreator.SetDataFromCenter(Json.Parse("{\"servers\":[{\"id\":5,\"seq\":1,\"zone\":\"z\",\"group_name\":\"g\",\"category\":\"c\",\"name\":\"s5\",\"message\":\"\",\"addr\":\"127.0.0.1:9000\",\"status\":\"ok\"}]}"));
		// An empty nickname is replaced with a default built from the id, and a later update
		// carrying only a nickname leaves it unchanged.
		SettingActionsCreator.SetDataFromCenter(Json.Parse("{\"id\":9,\"username\":\"u9\",\"nickname\":\"\"}"));
		var player = ((UserdbStore)App.stores["userdb"]).playerInfo;
		Assert.Equal((9L, "u9", "玩家#9"), (player.id, player.username, player.nickname));
		SettingActionsCreator.SetDataFromCenter(Json.Parse("{\"nickname\":\"User#9\"}"));
		Assert.Equal("玩家#9", player.nickname);

		var servers = ((ServersStore)App.stores["servers"]).data.servers;
		// Servers are keyed by seq, not by id, so server 5 with seq 1 sits under key 1.
		Assert.Equal(new[] { 1 }, servers.Keys);
		Assert.Equal((5, "127.0.0.1:9000"), (servers[1].id, servers[1].addr));
	}

	[Fact]
	public void EachEventEnvelopeGetsAFreshObjectId()
	{
		StartGame();
		var args = new Dictionary<string, fsData> { { "level", new fsData(3) } };
		fsData first = App.eventHelper.CreateEvent("levelWin", args), second = App.eventHelper.CreateEvent("levelWin", args);
		// Each envelope gets a new 24-character lowercase hex id, and the arguments are nested
		// under its a key.
		Assert.Matches("^[0-9a-f]{24}$", App.eventHelper.GetEventId(first));
		Assert.NotEqual(App.eventHelper.GetEventId(first), App.eventHelper.GetEventId(second));
		Assert.Equal("levelWin", App.eventHelper.GetEventType(first));
		Assert.Equal(3, first.AsDictionary["a"].AsDictionary["level"].AsInt64);
	}

	[Fact]
	public void ALoggedExceptionReachesRavenWithTheTagsAndAsksToQuit()
	{
		StartGame();
		var events = new List<Raven.Event>();
		App.raven.onEvent += events.Add;
		Debug.Log("plain");
		// While AI-test capture is on, a logged exception opens no quit confirmation; once it is
		// off, the exception carries the current activity and an empty channel as tags and opens
		// the prompt.
		App.captureAITestLog = true;
		Debug.LogException(new Exception("ai"));
		Engine.Frames(30);
		Assert.Null(Find("App/QuitAppConfirm"));

		App.captureAITestLog = false;
		Debug.LogException(new InvalidOperationException("boom"));
		Engine.Frames(30);
		Assert.Contains(events, e => e.message == "plain" && e.level == LogType.Log);
		var ev = events.Last(e => e.level == LogType.Exception);
		Assert.Contains("boom", ev.message);
		Assert.Equal(("Login", ""), (ev.tags["activity"], ev.tags["channel"]));
		Assert.NotNull(Find("App/QuitAppConfirm"));
	}
}
