/*
 * Sends the player record through the level, shop, check-in, activity and settings action creators
 * and checks the numbers that come out, setting the server clock relative to the Wednesday
 * constant. Boot can replace constant.json in the packed configs to tune energy rules, and Restart
 * keeps the persistent folder so the encrypted record and time-based energy recovery can be
 * checked across a new start. Analytics calls are checked as recorded event strings.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Callavik.Center;
using FullSerializer;
using Norvotor;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayerTests : EngineTest
{
	// Wednesday 2025-01-08, 12:00 at the player's default UTC+8.
	const long Wednesday = 1736308800;

	static fsData P(string json) => Json.Parse(json);

	/// <summary>
	/// Feeds in a server time, and the client takes its time difference from it; this is how the
	/// tests move the game's clock.
	/// </summary>
	static void Clock(long time) => SettingActionsCreator.SetTimeDiffFromServer(P("{\"time\":" + time + "}"));

	/// <summary>
	/// Boots offline to the first-start screen, where a new player's record and the stores exist;
	/// a given constant.json replaces the shipped one in the packed configs.
	/// </summary>
	UserdbStore Boot(string constant = null)
	{
		StartGame();
		// Cleared after StartGame so that Contains checks only see events from this boot.
		TalkingDataGA.events.Clear();
		if (constant != null)
			using (var zip = ZipFile.Open(Path.Combine(Application.streamingAssetsPath, "Android", "configs"), ZipArchiveMode.Update))
			{
				// The entry is deleted and created again, so the new text replaces the shipped
				// file as a whole.
				zip.GetEntry("constant.json.txt").Delete();
				using (var w = new StreamWriter(zip.CreateEntry("constant.json.txt").Open())) w.Write(constant);
			}
		PressStart();
		return (UserdbStore)App.stores["userdb"];
	}

	/// <summary>
	/// A new process on the same persistent folder.
	/// </summary>
	UserdbStore Restart(string constant = null)
	{
		base.Restart();
		return Boot(constant);
	}

	[Fact]
	public void LevelStartSpendsEnergyAndTheSelectedBoostersAndIsRefusedWithoutEnergy()
	{
		var player = Boot().playerInfo;
		// The items array holds id, amount pairs, here two of item 1 and two of item 2. After the
		// cancel only item 1 is selected, so Start spends one of it and one energy: 5 becomes 4.
		LevelActionsCreator.CheckInFinish(P("{\"items\":[1,2,2,2],\"crystal\":false}"));
		LevelActionsCreator.ItemSelect(new fsData(1));
		LevelActionsCreator.ItemSelect(new fsData(2));
		LevelActionsCreator.ItemSelectCancel(new fsData(2));
		LevelActionsCreator.Start(1);
		Assert.Equal((4, 1, 2), (player.energy, player.items[1], player.items[2]));
		Assert.Contains("Mission OnBegin 1", TalkingDataGA.events);

		LevelActionsCreator.ItemSelectCancel(new fsData(1));
		// With no booster selected, four starts take energy from 4 to 0, and a fifth start throws
		// without pushing energy below 0.
		for (int i = 0; i < 4; i++) LevelActionsCreator.Start(2);
		Assert.Equal((0, 1), (player.energy, player.items[1]));
		Assert.ThrowsAny<Exception>(() => LevelActionsCreator.Start(2));
		Assert.Equal(0, player.energy);
	}

	[Fact]
	public void EnergyComesBackOnePointPerIntervalUntilFullAlsoAcrossARestart()
	{
		const string constant = "{\"ENTER_ENERGY\":2,\"MAX_ENERGY\":5,\"ENERGY_RESTORE_SECONDS\":60}";
		// ENTER_ENERGY 2 makes a start cost two, so 5 drops to 3. Energy then returns one point
		// per 60 s: it is 4 after +90 and 61 s of frames, and 5, the cap, after +150.
		var player = Boot(constant).playerInfo;
		Clock(Wednesday);
		LevelActionsCreator.Start(1);
		Clock(Wednesday + 90);
		Engine.Frames(61 * 30);
		Assert.Equal(4, player.energy);
		Clock(Wednesday + 150);
		Engine.Frames(61 * 30);
		Assert.Equal(5, player.energy);

		Clock(Wednesday + 400);
		// Two starts at +400 leave 1. The restart at +550 comes 150 s later, so two whole
		// intervals are credited when the record loads (energy 3), and the third interval is
		// complete by +610 (energy 4).
		LevelActionsCreator.Start(1);
		LevelActionsCreator.Start(1);
		Assert.Equal(1, player.energy);
		Clock(Wednesday + 550);
		player = Restart(constant).playerInfo;
		Assert.Equal(3, player.energy);
		Clock(Wednesday + 610);
		Engine.Frames(31 * 30);
		Assert.Equal(4, player.energy);
	}

	[Fact]
	public void WinKeepsTheBestResultAddsTheStarGainAndCoinsAndWinAndLoseAreReported()
	{
		var player = Boot().playerInfo;
		Clock(Wednesday);
		// Level 2 keeps its best stars (3) and its best score (300) separately. Coins add up over
		// wins, 40 + 10 = 50. Player stars sum the best per level, 3 + 1 = 4. The level 99 win
		// adds nothing and leaves completedLevel at 2, and completedAt keeps the time of the first
		// win.
		LevelActionsCreator.Win(P("{\"level\":2,\"stars\":2,\"score\":300,\"coin\":40}"));
		Clock(Wednesday + 100);
		LevelActionsCreator.Win(P("{\"level\":2,\"stars\":1,\"score\":200,\"coin\":10}"));
		LevelActionsCreator.Win(P("{\"level\":2,\"stars\":3,\"score\":250}"));
		LevelActionsCreator.Win(P("{\"level\":1,\"stars\":1}"));
		LevelActionsCreator.Win(P("{\"level\":99,\"stars\":3,\"coin\":500}"));
		var level = player.levels[2];
		Assert.Equal((3, 300, 4, 50, 2), (level.stars, level.score, player.stars, player.coin, player.completedLevel));
		Assert.InRange(level.completedAt, Wednesday, Wednesday + 5);
		Assert.Contains("Mission OnCompleted 2", TalkingDataGA.events);

		LevelActionsCreator.Lose(3, "steps");
		Assert.Contains("Mission OnFailed 3 steps", TalkingDataGA.events);
	}

	[Fact]
	public void ItemUseSpendsOneAndTheEnergyItemsAddOneFiveAndThirty()
	{
		var player = Boot().playerInfo;
		LevelActionsCreator.CheckInFinish(P("{\"items\":[3,1,9,1,10,1,11,1],\"crystal\":false}"));
		LevelActionsCreator.ItemSelect(new fsData(3));
		// Using an item spends one and clears its selection; with none left, a second use throws.
		LevelActionsCreator.ItemUse(new fsData(3));
		Assert.Equal((0, false), (player.items[3], player.itemsSelect[3]));
		Assert.Contains("Item OnUse 使用道具:LineBomb 1", TalkingDataGA.events);
		Assert.ThrowsAny<Exception>(() => LevelActionsCreator.ItemUse(new fsData(3)));

		// Three starts take energy from 5 to 2, then items 9, 10 and 11 add 1, 5 and 30, giving 3,
		// 8 and 38, so item energy goes past the starting 5.
		for (int i = 0; i < 3; i++) LevelActionsCreator.Start(1);
		var energy = new[] { 9, 10, 11 }.Select(id => { LevelActionsCreator.ItemUse(new fsData(id)); return player.energy; }).ToArray();
		Assert.Equal(new[] { 3, 8, 38 }, energy);
		Assert.Equal(new[] { 0, 0, 0 }, new[] { player.items[9], player.items[10], player.items[11] });
	}

	[Fact]
	public void GuideStepsAndCheckInsGrantTheirItemsAndAPaidCheckInCostsTenCrystals()
	{
		var player = Boot().playerInfo;
		LevelActionsCreator.FinishGuide(P("{\"level\":1,\"step\":3}"));
		LevelActionsCreator.FinishGuide(P("{\"level\":2,\"step\":1,\"itemId\":1,\"amount\":2}"));
		Assert.Equal((3, 1, 2, true, false), (player.finishGuide[1], player.finishGuide[2], player.items[1], player.unlock[1], player.unlock[2]));

		LevelActionsCreator.CheckInFinish(P("{\"checkinDate\":20250108,\"checkinCount\":1,\"items\":[2,1,9,2],\"crystal\":false}"));
		Assert.Equal((20250108, 1, 1, 2), (player.checkinDate, player.checkinCount, player.items[2], player.items[9]));
		// A paid check-in needs crystals the new player lacks, so it throws and grants nothing;
		// item 2 stays at 1.
		Assert.ThrowsAny<Exception>(() => LevelActionsCreator.CheckInFinish(P("{\"items\":[2,1],\"crystal\":true}")));
		Assert.Equal(1, player.items[2]);

		SettingActionsCreator.SetCrystalShopFromServer(P("{\"v\":1,\"items\":[{\"id\":1,\"price\":6,\"amount\":12,\"bonus\":0,\"firstGain\":0}]}"));
		ShopActionsCreator.CrystalRecharge(P("{\"id\":1,\"amount\":12,\"bonus\":0,\"firstGain\":0}"));
		// The 12 recharged crystals cover the check-in's cost of 10, leaving 2.
		LevelActionsCreator.CheckInFinish(P("{\"checkinDate\":20250109,\"checkinCount\":2,\"items\":[2,1],\"crystal\":true}"));
		Assert.Equal((2, 2, 2), (player.checkinCount, player.items[2], player.crystal));
	}

	[Fact]
	public void ActivityCountsEntriesKeepsTheBestAndWeeklyScoreAndResetsDailyAndWeekly()
	{
		var player = Boot().playerInfo;
		Clock(Wednesday);
		// On Wednesday two entries give a count of 2, a best of 50 and a weekly score of 50 + 30 =
		// 80. The next day resets the daily fields but keeps the weekly score and bonus, and five
		// days on falls in a new week, so the weekly fields reset too.
		LevelActionsCreator.EnterAct();
		LevelActionsCreator.EnterAct();
		LevelActionsCreator.CompleteAct(P("{\"score\":50}"));
		LevelActionsCreator.CompleteAct(P("{\"score\":30}"));
		LevelActionsCreator.ClaimActDailyBonus(null);
		LevelActionsCreator.ClaimActWeekBonus(null);
		Assert.Equal((20250108, 2, 50, 80, 1, 1), (player.actDate, player.actCount, player.actBest, player.actScore, player.actClaimed, player.actBonus));

		Clock(Wednesday + 86400);
		LevelActionsCreator.EnterAct();
		Assert.Equal((20250109, 1, 0, 80, 0, 1), (player.actDate, player.actCount, player.actBest, player.actScore, player.actClaimed, player.actBonus));
		Clock(Wednesday + 5 * 86400);
		LevelActionsCreator.EnterAct();
		Assert.Equal((20250113, 1, -1, 0), (player.actDate, player.actCount, player.actScore, player.actBonus));
	}

	[Fact]
	public void ShopPaysInTheItemsCurrencyConvertsRechargesSellsGiftsAndRefusesWhenShort()
	{
		var player = Boot().playerInfo;
		// A recharge adds amount, bonus and first gain, 60 + 5 + 60 = 125 crystals, and counts one
		// purchase under id 1. Prices are per unit: crystals fall 125 − 10 − 20 − 30 = 65, and
		// coins go from 1100 after the conversion to 900 after 2 × 100 and back to 1000 with the
		// gift. The gift grants its item pairs once per count.
		SettingActionsCreator.SetCrystalShopFromServer(P("{\"v\":1,\"items\":[{\"id\":1,\"price\":6,\"amount\":60,\"bonus\":5,\"firstGain\":60}]}"));
		ShopActionsCreator.CrystalRecharge(P("{\"id\":1,\"amount\":60,\"bonus\":5,\"firstGain\":60}"));
		Assert.Equal((125, 1), (player.crystal, player.crystals[1]));
		ShopActionsCreator.CoinConvert(P("{\"price\":10,\"amount\":1000,\"bonus\":100}"));
		ShopActionsCreator.ItemBuy(P("{\"id\":9,\"price\":100,\"amount\":2,\"currency\":\"Coin\"}"));
		ShopActionsCreator.ItemBuy(P("{\"id\":1,\"price\":20,\"amount\":1,\"currency\":\"Crystal\"}"));
		ShopActionsCreator.GiftBuy(P("{\"coin\":100,\"price\":30,\"counts\":2,\"items\":[3,2,9,1]}"));
		Assert.Equal((65, 1000, 4, 1, 4), (player.crystal, player.coin, player.items[9], player.items[1], player.items[3]));

		// Each of these costs more than the player holds: 3 × 400 = 1200 coins against 1000, 2 ×
		// 50 = 100 crystals against 65, and 100 or 70 crystals against 65. None of them changes
		// anything.
		Assert.ThrowsAny<Exception>(() => ShopActionsCreator.ItemBuy(P("{\"id\":10,\"price\":400,\"amount\":3,\"currency\":\"Coin\"}")));
		Assert.ThrowsAny<Exception>(() => ShopActionsCreator.ItemBuy(P("{\"id\":11,\"price\":50,\"amount\":2,\"currency\":\"Crystal\"}")));
		Assert.ThrowsAny<Exception>(() => ShopActionsCreator.CoinConvert(P("{\"price\":100,\"amount\":1,\"bonus\":0}")));
		Assert.ThrowsAny<Exception>(() => ShopActionsCreator.GiftBuy(P("{\"coin\":500,\"price\":70,\"counts\":1,\"items\":[3,1]}")));
		Assert.Equal((65, 1000, 0, 0, 4), (player.crystal, player.coin, player.items[10], player.items[11], player.items[3]));
	}

	[Fact]
	public void MusicSwitchFadesTheBackgroundMusicOutAndInAndSoundSwitchSilencesTheSoundComponents()
	{
		Boot();
		SettingActionsCreator.SetDataFromCenter(P("{\"id\":7,\"username\":\"u7\",\"nickname\":\"n7\"}"));
		PressStart(300);
		// Music off fades the background volume to 0 within 45 frames (1.5 s at 30 frames per
		// second) and stores the choice in PlayerPrefs; music on fades the volume back to 1.
		var music = App.app.GetComponent<AudioSource>();
		Assert.Equal((true, 1f), (music.isPlaying, music.volume));
		SettingActionsCreator.MusicSwitch(new fsData(false));
		Engine.Frames(45);
		Assert.Equal((0f, "false"), (music.volume, PlayerPrefs.GetString(MusicStore.KEY)));
		SettingActionsCreator.MusicSwitch(new fsData(true));
		Engine.Frames(45);
		Assert.Equal((1f, "true"), (music.volume, PlayerPrefs.GetString(MusicStore.KEY)));

		var sound = new GameObject("merge").AddComponent<AudioCreate>();
		sound.audioClip = new AudioClip();
		// With sound off, PlayMergeSound adds no AudioSource; with sound on, it plays the clip as
		// one one-shot.
		SettingActionsCreator.SoundSwitch(new fsData(false));
		sound.PlayMergeSound();
		Assert.Null(sound.GetComponent<AudioSource>());
		Assert.Equal("false", PlayerPrefs.GetString(SoundStore.KEY));
		SettingActionsCreator.SoundSwitch(new fsData(true));
		sound.PlayMergeSound();
		Assert.Single(sound.GetComponent<AudioSource>().playedOneShots);
	}

	[Fact]
	public void ThePlayerRecordIsOnDiskEncryptedBeforeTheNextFrameAndComesBackOnTheNextStart()
	{
		Boot();
		LevelActionsCreator.Win(P("{\"level\":1,\"stars\":3,\"score\":120,\"coin\":40}"));
		// The record is on disk straight after Win, with no frame run, as base64 XXTEA text under
		// App.GetDataKey, so field names never appear in plain text. Decrypted, its keys are flat
		// dotted paths such as level.1.stars.
		var text = File.ReadAllText(Path.Combine(Application.persistentDataPath, "userdb"));
		Assert.DoesNotContain("coin", text);
		var saved = Json.Parse(Xxtea.XXTEA.DecryptBase64StringToString(text, App.GetDataKey())).AsDictionary;
		Assert.Equal((3L, 40L), (saved["level.1.stars"].AsInt64, saved["coin"].AsInt64));

		var player = Restart().playerInfo;
		Assert.Equal((3, 120, 40, 3, 1), (player.levels[1].stars, player.levels[1].score, player.coin, player.stars, player.completedLevel));
	}

	[Fact]
	public void AnAppliedUpdateKeepsTheAnalyticsAndWeChatKeysInTheClientInfoItWrites()
	{
		// A release 2 folder is served from files, and the two app keys are written into the
		// shipped CLIINFO before the scene loads. After the update prompt is clicked, the CLIINFO
		// written under the persistent folder must hold release 2 together with those keys.
		Directory.CreateDirectory(Path.Combine(dir, "files", "2"));
		File.WriteAllText(Path.Combine(dir, "files", "2", "notes.txt"), "new notes");
		var formatter = new BinaryFormatter();
		ClientInfo info;
		using (var servers = StandInServers.Start(Path.Combine(dir, "files")))
		{
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Host.Setup(dir, "http://127.0.0.1:" + servers.CenterPort);
			var shipped = Path.Combine(Application.streamingAssetsPath, "Android", "CLIINFO");
			using (var s = File.OpenRead(shipped)) info = (ClientInfo)formatter.Deserialize(s);
			(info.tdAppId, info.weChatAppKey) = ("td-7", "wx-7");
			using (var s = File.Create(shipped)) formatter.Serialize(s, info);
			SceneManager.LoadScene(0);
			Assert.True(Until(() => Find("App/Login/Download/Info")?.GetComponent<UILabel>().text == "检测到有新资源，立即更新？"));
			Find("App/Login/Download/DownloadStartButton").SendMessage("OnClick");
			var written = Path.Combine(Application.persistentDataPath, "Android", "CLIINFO");
			Assert.True(Until(() => File.Exists(written)));
			using (var s = File.OpenRead(written)) info = (ClientInfo)formatter.Deserialize(s);
		}
		Assert.Equal((2, "td-7", "wx-7"), (info.release, info.tdAppId, info.weChatAppKey));
	}

	[Fact]
	public void AnOverlayRequestIgnoredWhileTheOverlayShowsKeepsItsTimeout()
	{
		StartGame();
		var loading = App.loadingView;
		loading.SetLoading(true, false);
		Assert.True(loading.isLoading);
		// This request comes while the overlay is already showing and is ignored, so the first
		// call's timeout still applies: after waitDuration plus delayTime in frames at 30 per
		// second, plus one more second, the overlay has closed itself.
		loading.SetLoading(true, false);
		Engine.Frames((int)((loading.waitDuration + loading.delayTime) * 30) + 30);
		Assert.False(loading.isLoading);

		// Once the overlay is switched off, the scene named in Loading becomes active within 60
		// frames.
		loading.Loading("Main");
		loading.SetLoading(false, false);
		Engine.Frames(60);
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
	}
}
