using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the client on the engine stand-in: dotnet run --project example [RUN_DIR] [SCENE]; the
/// environment variable GAME_CENTER_ADDRESS points CLIINFO at a center server.
/// It starts from scene 0, as the player does; a scene name (LevelTest) opens that scene after
/// Start, as a developer does in the editor once the game has booted.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		var runDir = Path.GetFullPath(args.Length > 0 ? args[0] : "run");
		Host.Setup(runDir, Environment.GetEnvironmentVariable("GAME_CENTER_ADDRESS"));
		SceneManager.LoadScene(0);
		Engine.Frames(30);
		if (args.Length > 1)
		{
			// A scene that a developer opens once the game has booted and loaded its configs.
			Host.Command("click App/Login/StartButton", Console.Out);
			Engine.Frames(300);
			SceneManager.LoadSceneAsync(args[1], LoadSceneMode.Single);
			Engine.Frames(30);
		}
		Console.WriteLine("ready; commands: frames N | click PATH | tree | quit");
		string line;
		while ((line = Console.ReadLine()) != null && Host.Command(line, Console.Out)) { }
	}
}
