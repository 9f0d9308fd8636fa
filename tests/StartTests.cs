/*
 * Checks the start from scene 0 with the shipped content and no servers. The tests cover the Login
 * screen, an offline Start for a new and a known player, a missing config bundle, a profile saved
 * across restarts and wiped by a damaged data key, and the level test scene. Each test calls
 * StartGame, and PressStart runs the frames a Start takes.
 */
using System.IO;
using System.Linq;
using FullSerializer;
using Norvotor;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : EngineTest
{
	[Fact]
	public void StartFromSceneZeroShowsTheLoginScreen()
	{
		StartGame();
		Assert.Equal("Login", SceneManager.GetActiveScene().name);
		Assert.Equal("1.0.0.1", Find("App/Login/Version").GetComponent<UILabel>().text);
		Assert.True(Find("App/Login/StartButton").activeSelf);
		Assert.NotNull(App.loadingView);
	}

	[Fact]
	public void StartOfflineWithANewPlayerShowsTheTipAndAKnownPlayerReachesMain()
	{
		StartGame();
		// Offline with no player id yet, Start shows a Tip but still loads the config stores
		// checked below.
		PressStart();
		Assert.NotNull(Find("App/Tip"));
		Assert.Equal(5, ((ConstantConfigStore)App.stores["config/constant"]).data.MAX_ENERGY);
		Assert.Equal(3, ((LevelConfigStore)App.stores["config/levels"]).data.Count);

		var userdb = (UserdbStore)App.stores["userdb"];
		// Once the userdb has an id, as center data would give it, the next Start goes straight to
		// Main.
		SettingActionsCreator.SetDataFromCenter(Json.Parse("{\"id\":7,\"username\":\"u7\",\"nickname\":\"n7\"}"));
		Assert.Equal(7, userdb.playerInfo.id);
		PressStart(300);
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
		Assert.Contains(Find("App/Main").GetComponentsInChildren<MonoBehaviour>(), c => c.GetType().Name == "MainViewLogic");
	}

	[Fact]
	public void AMissingConfigBundleLeavesTheConfigsUnregisteredAndAsksToQuit()
	{
		StartGame();
		var configs = Path.Combine(Application.streamingAssetsPath, "Android", "configs");
		// Moving the bundle away makes the config load fail. The config stores stay unregistered
		// and a quit confirmation appears.
		File.Move(configs, configs + ".away");
		PressStart();
		Store store;
		Assert.False(App.stores.TryGetStore("config/constant", out store));
		Assert.NotNull(Find("App/QuitAppConfirm"));

		// Once the bundle is back, asking for it again reads it again.
		File.Move(configs + ".away", configs);
		var again = WELTEZA.AssetBundleManager.loader.LoadAsset<TextAsset>("configs", "constant.json");
		Engine.Frames(5);
		Assert.True(again.resolved);
	}

	[Fact]
	public void ASavedProfileSurvivesARestartAndADamagedDataKeyWipesTheSaves()
	{
		StartGame();
		PressStart();
		SettingActionsCreator.SetDataFromCenter(Json.Parse("{\"id\":7,\"username\":\"u7\",\"nickname\":\"n7\"}"));
		Engine.Frame();

		Restart();
		// The profile was written to persistent data, so a new process on the same folders starts
		// with id 7.
		StartGame();
		PressStart();
		Assert.Equal(7, ((UserdbStore)App.stores["userdb"]).playerInfo.id);

		// A DataKey that does not match what the app expects makes the next start delete every
		// persistent file. The player then starts with id 0.
		PlayerPrefs.SetString("DataKey", "0123456789abcdefdamaged");
		Restart();
		StartGame();
		Assert.Empty(Directory.GetFiles(Application.persistentDataPath));
		PressStart();
		Assert.Equal(0, ((UserdbStore)App.stores["userdb"]).playerInfo.id);
	}

	[Fact]
	public void TheTestLevelSceneLoadsItsLevelFromResourcesAndPushesTheLevelScreen()
	{
		StartGame();
		PressStart();
		// LevelTest takes its level from resources, which is why the level store holds level 0
		// instead of the shipped configs.
		SceneManager.LoadSceneAsync("LevelTest", LoadSceneMode.Single);
		Engine.Frames(30);
		Assert.Equal(0, ((LevelConfigStore)App.stores["config/levels"]).data[0].level);
		Assert.Contains(Find("App/Level").GetComponentsInChildren<MonoBehaviour>(), c => c.GetType().Name == "LevelViewLogic");
	}
}
