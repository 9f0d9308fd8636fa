/*
 * Drives the client's update check, login and server calls end to end against local center and
 * game servers, which the constructor starts for each test and Dispose shuts down. The servers
 * write each request and reply to a shared log, and Count reads that log so a test can assert how
 * often a request happened. The helpers build on each other. Boot sets up the host and waits for
 * the update check, and Login then presses Start twice. Call and Sync turn callback APIs into
 * blocking waits by running frames through Until.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using FullSerializer;
using Norvotor;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The client's server jobs against the center and game-server stand-ins, started on free loopback
/// ports for each test; the client's sockets and HTTP run in real time, so the tests run frames until
/// a condition holds.
/// </summary>
public class ServerTests : EngineTest
{
	/// <summary>
	/// Paths of the Login screen's start button and the download panel's info label, which most
	/// helpers poll.
	/// </summary>
	const string StartButton = "App/Login/StartButton", Info = "App/Login/Download/Info";
	readonly StandInServers servers;
	/// <summary>
	/// Collects the servers' request log. Server threads write to it only through the synchronized
	/// wrapper set in the constructor.
	/// </summary>
	readonly StringWriter log = new StringWriter();

	public ServerTests()
	{
		// Each test gets its own servers, serving update files from the test folder's "files"
		// directory. The update tests create numbered version folders there before booting.
		servers = StandInServers.Start(Path.Combine(dir, "files"));
		// Count locks on this same synchronized wrapper, so reading the log does not overlap a
		// write from a server thread.
		servers.Log = TextWriter.Synchronized(log);
	}

	public override void Dispose()
	{
		// The servers go down before the base class deletes the folder they serve from.
		servers.Dispose();
		base.Dispose();
	}

	int Count(string text)
	{
		// Regex.Escape makes the text match literally, so patterns such as "1,0 -> 200" or ",push
		// -> 409" are counted as plain substrings.
		lock (servers.Log) return Regex.Matches(log.ToString(), Regex.Escape(text)).Count;
	}

	/// <summary>
	/// Yields null when nothing exists at the path, so Until conditions can poll before the label
	/// has been created.
	/// </summary>
	static string Text(string path) => Find(path)?.GetComponent<UILabel>().text;
	static void Click(string path) => Find(path).SendMessage("OnClick");
	static bool InMain() => SceneManager.GetActiveScene().name == "Main";
	/// <summary>
	/// Passing true includes inactive labels, so a message counts as shown even while a parent is
	/// hidden.
	/// </summary>
	static bool Shown(string text) => GameObject.AllRoots.SelectMany(g => g.GetComponentsInChildren<UILabel>(true)).Any(l => l.text == text);
	static T Store<T>(string key) where T : Store => (T)App.stores[key];
	static PlayerInfoConfig Player => Store<UserdbStore>("userdb").playerInfo;

	/// <summary>
	/// Starts from scene 0 with CLIINFO pointing at the center and waits for the update check.
	/// </summary>
	void Boot(string runDir = null)
	{
		// Restart leaves reachability at NotReachable. Boot switches it to a reachable value so
		// the client contacts the center given to Host.Setup.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Host.Setup(runDir ?? dir, "http://127.0.0.1:" + servers.CenterPort);
		SceneManager.LoadScene(0);
		Checked();
	}

	/// <summary>
	/// Waits until the Login screen that has just started has finished its update check.
	/// </summary>
	void Checked()
	{
		// The expected count is taken before waiting, so the wait is for exactly one new version
		// request on top of those already logged.
		int checks = Count("POST /version") + 1;
		// The check counts as done once that request has been logged and either the start button
		// is shown or the info label has left its initial text. Either case means the check found
		// nothing new or found an update.
		Assert.True(Until(() => Count("POST /version") == checks && (Find(StartButton).activeSelf || Text(Info) != "检查更新")));
	}

	/// <summary>
	/// A new player's start: the first press finds no server list yet (a Tip) and asks for it; once it
	/// has come, the second press logs in.
	/// </summary>
	void Login(string runDir = null)
	{
		Boot(runDir);
		Click(StartButton);
		// First press: with no server list saved yet, a Tip appears while the client fetches the
		// list and initializes the network.
		Assert.True(Until(() => Find("App/Tip") != null && App.network.isInited));
		Click(StartButton);
		// Login counts as complete only when Main is loaded and the friends store's v has moved
		// off -1.
		Assert.True(Until(() => InMain() && Store<FriendsStore>("friends").data.v != -1));
	}

	static (string type, fsData body) Call(Action<ReceiveCallback> call)
	{
		(string, fsData)? reply = null;
		// Only type and body are kept. A later reply would overwrite the tuple, but Until returns
		// as soon as the first one arrives.
		call((sid, type, body) => reply = (type, body));
		Assert.True(Until(() => reply != null));
		return reply.Value;
	}

	static bool Sync()
	{
		bool? done = null;
		// The nullable lets the wait tell "no answer yet" apart from a failed synchronization
		// reported as false.
		App.eventHelper.TrySynchronize(ok => done = ok, "test");
		Assert.True(Until(() => done != null));
		return done.Value;
	}

	[Fact]
	public void AnUpdateIsDownloadedSavedAndRestartsTheLoginScreenWhichSkipsOneCheck()
	{
		// A version folder named 2 holds files the shipped content lacks. After the download, the
		// version label reads 1.0.0.2.
		var files = Path.Combine(dir, "files", "2");
		Directory.CreateDirectory(Path.Combine(files, "prefabs"));
		File.WriteAllText(Path.Combine(files, "notes.txt"), "new notes");
		// 5000 bytes, so the length check below confirms the whole file was saved and not just a
		// first chunk.
		File.WriteAllText(Path.Combine(files, "prefabs", "extra"), new string('x', 5000));
		Boot();
		Assert.Equal("检测到有新资源，立即更新？", Text(Info));
		Assert.False(Find(StartButton).activeSelf);

		var texts = new List<string>();
		Click("App/Login/Download/DownloadStartButton");
		// The info label is sampled every frame to catch transient progress texts such as "[1/2]
		// notes.txt: ", which are overwritten as the download continues.
		Assert.True(Until(() => {
			texts.Add(Text(Info));
			return Text("App/Login/Version") == "1.0.0.2" && Find(StartButton).activeSelf;
		}));
		Assert.Contains(texts, t => t != null && t.StartsWith("[1/2] notes.txt: "));
		Assert.Contains(texts, t => t != null && t.StartsWith("[2/2] prefabs/extra: "));
		Assert.Contains("更新完成", texts);
		var saved = Path.Combine(dir, "persistent", "Android");
		Assert.Equal("new notes", File.ReadAllText(Path.Combine(saved, "notes.txt")));
		Assert.Equal(5000, new FileInfo(Path.Combine(saved, "prefabs", "extra")).Length);
		// The download added no version request: the log still holds only the one from Boot.
		Assert.Equal(1, Count("POST /version"));

		App.Restart();
		// After App.Restart, Checked expects one more version request, and the download panel
		// stays hidden.
		Checked();
		Assert.True(Find(StartButton).activeSelf);
		Assert.False(Find("App/Login/Download").activeSelf);
	}

	[Fact]
	public void CancelShowsStartAndARefusedCheckLeavesStartHidden()
	{
		Directory.CreateDirectory(Path.Combine(dir, "files", "2"));
		File.WriteAllText(Path.Combine(dir, "files", "2", "notes.txt"), "new notes");
		Boot();
		Click("App/Login/Download/DownloadCancelButton");
		Assert.False(Find("App/Login/Download").activeSelf);
		Assert.True(Find(StartButton).activeSelf);
		// GET on a path the center does not serve. The promise rejects with an APIException whose
		// code tests as 404.
		var refused = WELTEZA.AssetBundleManager.api.Get("/nosuch");
		Assert.True(Until(() => refused.rejected));
		Assert.True(((Callavik.Center.APIException)refused.error).TestCode("404"));

		// With the servers stopped, CenterPort now refers to a port with nothing listening. The
		// restarted check cannot connect, so the info label shows the connection-failure text and
		// Start stays hidden.
		servers.Dispose();
		Restart();
		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		Host.Setup(dir, "http://127.0.0.1:" + servers.CenterPort);
		SceneManager.LoadScene(0);
		Assert.True(Until(() => Text(Info) == "无法连接更新服务"));
		Assert.False(Find(StartButton).activeSelf);
	}

	[Fact]
	public void AGuestLogsInThroughTheCenterAndTheGameServerAndReachesMain()
	{
		Boot();
		Click(StartButton);
		Assert.True(Until(() => Find("App/Tip") != null && App.network.isInited));
		// A cached buy made before login is carried into the login. Afterwards items[3] is 2 and
		// the offline event log is empty.
		RPCHelpers.CEbuyItem(3, 2);
		Click(StartButton);
		Assert.True(Until(() => InMain() && Store<FriendsStore>("friends").data.v != -1));

		// Entry 1 of the server list points at this test's game server, which the client connects
		// to after the center's guest and auth calls.
		Assert.Equal("127.0.0.1:" + servers.GamePort, Store<ServersStore>("servers").data.servers[1].addr);
		Assert.Equal(1, Count("POST /guests"));
		Assert.Equal(1, Count("POST /auth"));
		Assert.NotEmpty(Store<AccessTokenStore>("accessToken").data);
		// Counted as one per game-server login across these tests. The restart test expects 2
		// after a second Start, and the sync test expects 2 after a reconnect.
		Assert.Equal(1, Count("1,0 -> 200"));
		Assert.Equal(NetworkState.Online, App.networkState);
		Assert.Equal(10001, Player.id);
		Assert.Equal("guest10001", Player.username);
		Assert.Equal(2, Player.items[3]);
		Assert.False(Store<LogStore>("userEvents").HasData());
		Assert.Equal("欢迎", Store<MailsStore>("mails").data.system.Single().subject);
	}

	[Fact]
	public void AServerUnderMaintenanceShowsTheNoticeInsteadOfLoggingIn()
	{
		// Set before booting so the server list delivered on the first press carries the
		// maintenance status. The second press then shows the notice and never creates a guest.
		servers.Status = "维护";
		Boot();
		Click(StartButton);
		Assert.True(Until(() => Find("App/Tip") != null && App.network.isInited));
		Click(StartButton);
		Assert.True(Until(() => Find("App/Login/MaintenanceNotice")?.activeSelf == true));
		Assert.Equal(0, Count("POST /guests"));
	}

	[Fact]
	public void RestartReturnsToTheLoginScreenAndTheNextStartReusesTheSavedToken()
	{
		Login();
		// App.Restart returns to Login inside the same process. The saved token and server list
		// let a single press log in, and no second guest account is created.
		App.Restart();
		Checked();
		Assert.Equal("Login", SceneManager.GetActiveScene().name);
		Click(StartButton);
		Assert.True(Until(() => InMain() && Count("1,0 -> 200") == 2));
		Assert.Equal(1, Count("POST /guests"));
		Assert.Equal(10001, Player.id);
	}

	[Fact]
	public void SynchronizeReconnectsPushesInBatchesRecoversFromAConflictAndTakesServerPushes()
	{
		Login();
		// Drop cuts the game connection. The buys below are made while the client knows it is
		// offline, so they wait in the event log.
		servers.Drop();
		Assert.True(Until(() => !App.network.isConnected));
		for (int i = 0; i < 120; i++)
			RPCHelpers.CEbuyItem(3, 1);
		Assert.True(Sync());
		// Sync reconnects (the second login line) and sends the 120 events. The three push lines
		// show that they went out in more than one batch.
		Assert.Equal(2, Count("1,0 -> 200"));
		Assert.Equal(3, Count(",push -> push"));
		Assert.False(Store<LogStore>("userEvents").HasData());
		Assert.Equal(120, Player.items[3]);

		// Forcing the local version to 1000 makes the next push conflict with the server (409).
		// Afterwards the local version is below 1000 again and the extra buy is not counted, so
		// items stay at 120.
		SettingActionsCreator.SetPlayerInfoFromServer(Json.Parse("{\"v\":1000}"));
		RPCHelpers.CEbuyItem(3, 1);
		Assert.True(Sync());
		Assert.Equal(1, Count(",push -> 409"));
		Assert.True(Player.v < 1000);
		Assert.Equal(120, Player.items[3]);
		Assert.Empty(Store<MailsStore>("mails").data.system);

		// A server-initiated change. No Sync is called; the client applies the push from the open
		// connection by itself.
		servers.Credit(10001, 30);
		Assert.True(Until(() => Player.crystal == 30));
	}

	[Fact]
	public void CachedEventsWaitInTheOfflineLogAndGoOutWithTheNextPush()
	{
		Login();
		RPCHelpers.CEbuyItem(3, 5);
		var enter = RPCHelpers.CEenterLevel(1, Json.Parse("[3]"));
		RPCHelpers.CEuse(3, 1, enter);
		RPCHelpers.CEwinLevel(1, enter, 500, 7, 10, Json.Parse("[]"));
		RPCHelpers.CEloseLevel(2, "steps");
		RPCHelpers.CEbuyCoin(1);
		RPCHelpers.CEfinishGuide(1, 2);
		// Ten frames with no push line show that cached events only queue in the offline log until
		// the next Sync.
		Engine.Frames(10);
		Assert.True(Store<LogStore>("userEvents").HasData());
		Assert.Equal(0, Count(",push"));

		Assert.True(Sync());
		Assert.Equal(1, Count(",push -> push"));
		Assert.False(Store<LogStore>("userEvents").HasData());
		Assert.Equal(3, Player.items[3]);
		Assert.Equal(1, Player.completedLevel);
		Assert.Equal(500, Player.levels[1].score);
		Assert.Equal(2, Player.finishGuide[1]);

		// An event with a string id is rejected by the server with 400, and the event stays in the
		// log.
		Store<LogStore>("userEvents").Append(Json.Parse("{\"e\":\"buyItem\",\"a\":{\"id\":\"three\",\"n\":1}}"));
		Sync();
		Assert.Equal(1, Count(",push -> 400"));
		Assert.True(Store<LogStore>("userEvents").HasData());
	}

	[Fact]
	public void ImmediateEventsAndQueriesAnswerTheirCallbacksAndTheRepliesLandInTheirStores()
	{
		Login();
		Restart();
		// A second guest in its own run folder adds player 10001 as a friend, which leaves a
		// friend request from 10002 for the first player.
		Login(Path.Combine(dir, "other"));
		Assert.Equal("addFriend", Call(cb => RPCHelpers.RPCaddFriend(10001, cb)).type);

		Restart();
		// Booting again on the first player's folder reuses its saved token and server list, so
		// one press reaches Main.
		Boot();
		Click(StartButton);
		Assert.True(Until(InMain));
		// Gives player 10001 a score of 500 on level 1 for the levelRank entry below.
		RPCHelpers.CEwinLevel(1, "", 500, 7, 10, Json.Parse("[]"));
		var friends = Store<FriendsStore>("friends").data;
		var mails = Store<MailsStore>("mails").data;
		int mail = mails.system.Single().id;
		fsData other = Json.Parse("[10002]"), none = Json.Parse("[]");
		// Each entry holds the expected reply type, the call, an optional store setter fed with
		// the reply, and an optional check polled for up to 2 seconds. Order matters:
		// approveFriend needs the request fetched by friends, addFriend clears the suggestion that
		// suggestFriends made, and rmMail follows the claim and openMail of the same mail.
		var calls = new (string type, Action<ReceiveCallback> call, Action<fsData> land, Func<fsData, bool> check)[] {
			("event", cb => RPCHelpers.NCEredeem("WELCOME", cb), null, b => Player.crystal == 100),
			("event", cb => RPCHelpers.NCEbuyGift(1, 1, cb), null, b => Player.crystal == 40 && Player.items[1] == 3),
			("event", cb => RPCHelpers.NCEcheckin(false, cb), null, b => Player.checkinCount == 1),
			("event", cb => RPCHelpers.NCEclaimMail("system", Json.Parse("[" + mail + "]"), false, cb), null, b => Player.items[1] == 6),
			("event", cb => RPCHelpers.NCEenterAct(none, cb), null, b => Player.actCount == 1),
			("event", cb => RPCHelpers.NCEcompleteAct(300, 10, cb), null, b => Player.actScore == 300),
			("event", cb => RPCHelpers.NCEclaimActDailyBonus(cb), null, b => Player.actClaimed == 1),
			("event", cb => RPCHelpers.NCEclaimActWeekBonus(cb), null, b => Player.actBonus == 1),
			("checkinConf", cb => RPCHelpers.RPCcheckinConf(cb), null, b => b.AsDictionary["days"].AsList.Count == 7),
			("giftShop", cb => RPCHelpers.RPCgiftShop(0, cb), SettingActionsCreator.SetGiftsFromServer,
				b => Store<GiftsStore>("gifts").data.items[1].price == 60),
			("crystalShop", cb => RPCHelpers.RPCcrystalShop(0, cb), SettingActionsCreator.SetCrystalShopFromServer,
				b => Store<CrystalShopStore>("crystalShop").data.items.Count == 3 && Player.crystals.Count == 3),
			("levelRank", cb => RPCHelpers.RPClevelRank(1, 0, 0, cb), SettingActionsCreator.SetLevelRankFromServer,
				b => Store<LevelRankFriendsStore>("levelRankFriends")[1].data.ranks.Single().score == 500
					&& Store<LevelRankWorldsStore>("levelRankWorlds")[1].data.ranks.Single().id == 10001),
			("friends", cb => RPCHelpers.RPCfriends(0, cb), SettingActionsCreator.SetFriendsFromServer, b => friends.requests.Single().id == 10002),
			("approveFriend", cb => RPCHelpers.RPCapproveFriend(other, false, cb), SettingActionsCreator.SetApproveFriendFromServer,
				b => friends.friends.Single().id == 10002 && friends.requests.Count == 0),
			("requestEnergy", cb => RPCHelpers.RPCrequestEnergy(other, false, cb), SettingActionsCreator.SetRequestEnergyFromServer,
				b => friends.friends[0].energyRequestDate > 0),
			("rejectFriend", cb => RPCHelpers.RPCrejectFriend(none, true, cb), SettingActionsCreator.SetRejectFriendFromServer, null),
			("rmFriend", cb => RPCHelpers.RPCrmFriend(other, cb), SettingActionsCreator.SetRmFriendFromServer, b => friends.friends.Count == 0),
			("suggestFriends", cb => RPCHelpers.RPCsuggestFriends(cb), SettingActionsCreator.SetFriendsFromServer,
				b => friends.suggestions.Single().id == 10002),
			("searchFriend", cb => RPCHelpers.RPCsearchFriend(10002, cb), null, b => b.AsDictionary["nickname"].AsString == "玩家#10002"),
			("addFriend", cb => RPCHelpers.RPCaddFriend(10002, cb), SettingActionsCreator.SetAddFriendFromServer, b => friends.suggestions.Count == 0),
			("mails", cb => RPCHelpers.RPCmails(0, cb), SettingActionsCreator.SetMailsFromServer, b => mails.system.Single().doneAt > 0),
			("openMail", cb => RPCHelpers.RPCopenMail(Json.Parse("[" + mail + "]"), cb), SettingActionsCreator.SetOpenMailFromServer, null),
			("approveEnergy", cb => RPCHelpers.RPCapproveEnergy(none, true, cb), SettingActionsCreator.SetApproveEnergyFromServer, null),
			("rmMail", cb => RPCHelpers.RPCrmMail(Json.Parse("[" + mail + "]"), "false", cb), SettingActionsCreator.SetRmMailFromServer,
				b => mails.system.Count == 0),
			("pullActData", cb => RPCHelpers.RPCpullActData(0, cb), SettingActionsCreator.SetPullActDataFromServer,
				b => Store<ActDataStore>("actData").data.config.bonus.Count == 3 && Store<ActDataStore>("actData").data.rank.Single().score == 300),
		};
		foreach (var c in calls)
		{
			var (type, body) = Call(c.call);
			Assert.Equal(c.type, type);
			// The setter receives the reply body the same way a screen handling the reply would.
			c.land?.Invoke(body);
			// On failure the message names the reply type and prints its body.
			Assert.True(c.check == null || Until(() => c.check(body), 2), c.type + " " + Json.Generate(body));
		}
		// Two guest accounts were created and three logins made: first player, second player, then
		// first player again.
		Assert.Equal(2, Count("POST /guests"));
		Assert.Equal(3, Count("1,0 -> 200"));
	}

	[Fact]
	public void FramesSplitOrJoinedAcrossReadsReachTheClientWholeAndASendReportsSuccess()
	{
		// No servers take part here. A TcpListener on port 0 plays the game server so the test
		// writes raw bytes to the client.
		StartGame();
		var peer = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		peer.Start();
		App.network.Init("127.0.0.1", ((System.Net.IPEndPoint)peer.LocalEndpoint).Port);
		App.network.ConnectAsync(null);
		using var conn = peer.AcceptTcpClient();
		var got = new List<string>();
		NetworkClientHelper.Instance.receiveWillHandle += (sid, type, body) => got.Add(sid + "," + type + "," + Json.Generate(body));
		bool? sent = null;
		Assert.True(Until(() => App.network.isConnected));
		// The third callback's ok reports whether the send itself succeeded, which is what this
		// test asserts.
		App.network.AuthorizeAsync("token=t", (sid, type, body) => { }, (ok, sid, type, body) => sent = ok);
		Assert.True(Until(() => sent == true));

		// A frame is a two-byte big-endian length followed by the UTF-8 payload; for example,
		// "0,x,{}" is 6 bytes and becomes 00 06 followed by the text.
		byte[] Frame(string m) { var p = System.Text.Encoding.UTF8.GetBytes(m); return new[] { (byte)(p.Length >> 8), (byte)p.Length }.Concat(p).ToArray(); }
		// The first payload is 18 bytes (字 takes 3), so its frame is 20 bytes. The second frame is
		// 8, for 28 bytes in all.
		var frames = Frame("1,pull,{\"n\":\"字\"}").Concat(Frame("0,x,{}")).ToArray();
		// 17 bytes cut the first frame inside the three bytes of 字. The second write then carries
		// the rest of it joined with the whole second frame.
		conn.GetStream().Write(frames, 0, 17);
		// The pause lets the client read the partial frame on its own before the rest arrives.
		Thread.Sleep(100);
		conn.GetStream().Write(frames, 17, frames.Length - 17);
		Assert.True(Until(() => got.Count == 2));
		Assert.Equal(new[] { "1,pull,{\"n\":\"字\"}", "0,x,{}" }, got);
		peer.Stop();
	}

	[Fact]
	public void ServerErrorsShowTheirMessagesAndAnUnreachableNetworkShowsConnectionFailed()
	{
		Login();
		App.app.uiCamera = new GameObject("UICamera").AddComponent<Camera>();
		// Each Wrong handler receives the reply type from a failed call and puts up its error
		// message, which Shown then finds.
		RPCHelpers.RPCfriendsWrong(Call(cb => RPCHelpers.RPCaddFriend(99999, cb)).type);
		Assert.True(Until(() => Shown("404 : 玩家不存在")));
		var claim = Json.Parse("[" + Store<MailsStore>("mails").data.system.Single().id + "]");
		Assert.Equal("event", Call(cb => RPCHelpers.NCEclaimMail("system", claim, false, cb)).type);
		// Claiming the same mail a second time conflicts (409), while the first claim above
		// succeeded.
		RPCHelpers.RPCmailsWrong(Call(cb => RPCHelpers.NCEclaimMail("system", claim, false, cb)).type);
		Assert.True(Until(() => Shown("409 : 有邮件已经领取过了")));
		RPCHelpers.UnknownWrong(Call(cb => RPCHelpers.NCEredeem("NOPE", cb)).type);
		Assert.True(Until(() => Shown("未知错误: 404")));

		// With the network unreachable, the next server call fails at once. The failure message
		// appears and the app goes Offline.
		Application.internetReachability = NetworkReachability.NotReachable;
		RPCHelpers.RPCgiftShop(0, (sid, type, body) => { });
		Assert.True(Until(() => Shown("连接失败")));
		Assert.Equal(NetworkState.Offline, App.networkState);
	}
}
