using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh engine stand-in with its own persistent folder, and with the game's
/// static state as a new process has it.
/// </summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	// Statics whose initializers hold values other than their type's default.
	static readonly string[] keep = { "itemKeys", "OutScreen", "gameChannel", "danjiChannels" };

	protected EngineTest()
	{
		Restart();
	}

	/// <summary>
	/// A new process on the same folders: the engine and the game's statics start over.
	/// </summary>
	protected void Restart()
	{
		Engine.Reset();
		foreach (var type in typeof(Norvotor.App).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
			foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly && !keep.Contains(f.Name))
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		Directory.CreateDirectory(dir);
		Application.persistentDataPath = Path.Combine(dir, "persistent");
		Application.internetReachability = NetworkReachability.NotReachable;
		Directory.CreateDirectory(Application.persistentDataPath);
	}

	/// <summary>
	/// Starts the program from scene 0 as the host does, with the shipped content.
	/// </summary>
	protected void StartGame(int frames = 60)
	{
		Host.Setup(dir);
		SceneManager.LoadScene(0);
		Engine.Frames(frames);
	}

	/// <summary>
	/// Presses the Login screen's Start and runs the frames the start takes.
	/// </summary>
	protected static void PressStart(int frames = 120)
	{
		Find("App/Login/StartButton").SendMessage("OnClick");
		Engine.Frames(frames);
	}

	/// <summary>
	/// Runs frames in real time until the condition holds (server replies arrive on their own
	/// threads), for at most the given seconds.
	/// </summary>
	protected static bool Until(Func<bool> done, double seconds = 10)
	{
		var end = DateTime.UtcNow.AddSeconds(seconds);
		while (!done() && DateTime.UtcNow < end) { Engine.Frame(); System.Threading.Thread.Sleep(5); }
		return done();
	}

	protected static GameObject Find(string path)
	{
		return Host.FindPath(path);
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		try { Directory.Delete(dir, true); } catch (IOException) { }
	}
}
