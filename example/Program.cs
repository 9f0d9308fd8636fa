using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the client on the engine stand-in: dotnet run --project example [RUN_DIR] [SCENE].
/// Without SCENE it starts from scene 0, as the player does; a scene name opens that scene, as a
/// developer does in the editor.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		var runDir = Path.GetFullPath(args.Length > 0 ? args[0] : "run");
		Host.Setup(runDir);
		if (args.Length > 1)
			SceneManager.LoadSceneAsync(args[1], LoadSceneMode.Single);
		else
			SceneManager.LoadScene(0);
		Engine.Frames(30);
		Console.WriteLine("ready; commands: frames N | click PATH | tree | quit");
		string line;
		while ((line = Console.ReadLine()) != null && Host.Command(line, Console.Out)) { }
	}
}
