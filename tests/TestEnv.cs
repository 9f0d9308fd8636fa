using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh engine stand-in with its own persistent folder.
/// </summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected EngineTest()
	{
		Engine.Reset();
		Directory.CreateDirectory(dir);
		Application.persistentDataPath = Path.Combine(dir, "persistent");
		Directory.CreateDirectory(Application.persistentDataPath);
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		try { Directory.Delete(dir, true); } catch (IOException) { }
	}
}
