using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using Callavik.Center;
using Norvotor;
using UnityEngine;
using UnityEngine.SceneManagement;
using WELTEZA;
using WELTEZA.Components;

/// <summary>
/// The host's part, as a Unity build and its player would do it: packs assets/ into bundles in the
/// streaming-assets folder, writes CLIINFO, registers the scenes and runs frames.
/// </summary>
public static class Host
{
	public static string AssetsDir = FindAssets();

	static string FindAssets()
	{
		for (var dir = AppContext.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir))
			if (Directory.Exists(Path.Combine(dir, "assets", "configs")))
				return Path.Combine(dir, "assets");
		throw new DirectoryNotFoundException("assets/");
	}

	/// <summary>
	/// Points the engine at the run folder, packs the content and registers the scenes; a center
	/// address (http://127.0.0.1:PORT) goes into CLIINFO's centerAddress and downloadUrls.
	/// </summary>
	public static void Setup(string runDir, string centerAddress = null)
	{
		Application.persistentDataPath = Path.Combine(runDir, "persistent");
		Application.streamingAssetsPath = Path.Combine(runDir, "streaming");
		Resources.rootPath = Path.Combine(AssetsDir, "Resources");
		Directory.CreateDirectory(Application.persistentDataPath);
		Pack(Path.Combine(Application.streamingAssetsPath, AssetBundleUtility.GetPlatformName()), centerAddress);
		RegisterScenes();
	}

	public static void Pack(string dir, string centerAddress = null)
	{
		var bundles = new Dictionary<string, Dictionary<string, byte[]>>();
		bundles["configs"] = Directory.GetFiles(Path.Combine(AssetsDir, "configs"))
			.ToDictionary(f => Path.GetFileName(f) + ".txt", File.ReadAllBytes);
		foreach (var f in Directory.GetFiles(Path.Combine(AssetsDir, "prefabs")))
		{
			var name = Path.GetFileNameWithoutExtension(f);
			bundles["prefabs/" + name.ToLower()] = new Dictionary<string, byte[]> { { name + ".prefab.json", File.ReadAllBytes(f) } };
		}
		bundles["assembly-csharp"] = new Dictionary<string, byte[]> {
			{ "Assembly-CSharp.bytes", File.ReadAllBytes(typeof(MainViewLogic).Assembly.Location) } };
		foreach (var scene in new[] { "Login", "Main", "LevelTest" })
			bundles["scenes/" + scene.ToLower()] = new Dictionary<string, byte[]>();

		var manifest = "{" + string.Join(",", bundles.Keys.Select(b => "\"" + b + "\":[]")) + "}";
		bundles[AssetBundleUtility.GetPlatformName()] = new Dictionary<string, byte[]> {
			{ "AssetBundleManifest.json", Encoding.UTF8.GetBytes(manifest) } };

		foreach (var bundle in bundles)
		{
			var path = Path.Combine(dir, bundle.Key);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.Delete(path);
			using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
				foreach (var entry in bundle.Value)
					using (var s = zip.CreateEntry(entry.Key).Open())
						s.Write(entry.Value, 0, entry.Value.Length);
		}
		WriteClientInfo(Path.Combine(dir, AssetBundleDownloader.CLIENT_INFO_BUNDLE_NAME), centerAddress);
	}

	/// <summary>
	/// CLIINFO as a build ships it: the project's ClientInfo through BinaryFormatter.
	/// </summary>
	static void WriteClientInfo(string path, string centerAddress)
	{
		var info = Norvotor.Json.Parse<ClientInfo>(File.ReadAllText(Path.Combine(AssetsDir, "clientinfo.json")));
		if (!string.IsNullOrEmpty(centerAddress))
		{
			info.centerAddress = centerAddress;
			info.downloadUrls = new[] { centerAddress };
		}
		using (var s = File.Create(path))
			new BinaryFormatter().Serialize(s, info);
	}

	/// <summary>
	/// Scene 0 holds the boot object; each bundled scene an App with its UI camera, whose main
	/// activity is the scene's name; LevelTest also a TestLevelLoader with its level object.
	/// </summary>
	static void RegisterScenes()
	{
		SceneManager.Register("Boot", () => new GameObject("AssetBundleBoot").AddComponent<AssetBundleBoot>());
		SceneManager.Register("Login", () => AppScene(app => { }));
		SceneManager.Register("Main", () => AppScene(app => { }));
		SceneManager.Register("LevelTest", () => AppScene(app => {
			app.GetComponent<App>().autoStart = false;
			app.AddComponent<TestLevelLoader>().level = new GameObject("level");
		}));
	}

	/// <summary>
	/// The scene's objects wake once all of them are in place, as a loaded scene's do.
	/// </summary>
	static void AppScene(Action<GameObject> setup)
	{
		var app = new GameObject("App");
		app.SetActive(false);
		var camera = new GameObject("UICamera");
		camera.transform.SetParent(app.transform, false);
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		app.AddComponent<App>();
		setup(app);
		app.SetActive(true);
	}

	public static GameObject FindPath(string path)
	{
		var parts = path.Split('/');
		var root = GameObject.AllRoots.FirstOrDefault(g => g.name == parts[0]);
		if (root == null || parts.Length == 1) return root;
		var t = root.transform.Find(string.Join("/", parts.Skip(1)));
		return t != null ? t.gameObject : null;
	}

	public static void Tree(TextWriter w)
	{
		foreach (var go in GameObject.AllRoots)
			Tree(w, go, "");
	}

	static void Tree(TextWriter w, GameObject go, string indent)
	{
		var label = go.GetComponent<UILabel>();
		w.WriteLine("{0}{1}{2}{3}", indent, go.name, go.activeSelf ? "" : " (inactive)",
			label != null ? " \"" + label.text + "\"" : "");
		foreach (Transform child in go.transform)
			Tree(w, child.gameObject, indent + "  ");
	}

	/// <summary>
	/// Typed commands: frames N, click PATH, tree, quit.
	/// </summary>
	public static bool Command(string line, TextWriter w)
	{
		var parts = line.Trim().Split(new[] { ' ' }, 2);
		switch (parts[0])
		{
			case "frames":
				// At least 5 ms of real time per frame, so that server replies arrive while they run.
				for (var n = parts.Length > 1 ? int.Parse(parts[1]) : 1; n > 0; n--) { Engine.Frame(); Thread.Sleep(5); }
				break;
			case "click":
				var go = FindPath(parts[1]);
				if (go == null) w.WriteLine("no object " + parts[1]);
				else { go.SendMessage("OnClick"); Engine.Frame(); }
				break;
			case "tree":
				Tree(w);
				break;
			case "quit":
				Engine.Quit();
				return false;
			case "":
				break;
			default:
				w.WriteLine("commands: frames N | click PATH | tree | quit");
				break;
		}
		return true;
	}
}
