using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs the game as the host starts it, on its own PlayerPrefs file.
/// </summary>
public abstract class TestGame : IDisposable
{
	private readonly string prefsFile = Path.GetTempFileName();

	protected TestGame()
	{
		PlayerPrefs.FilePath = prefsFile;
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString(PrefName.REGION, "SG");
	}

	protected static void Start()
	{
		Host.Start();
	}

	protected static void Do(params string[] commands)
	{
		foreach (string command in commands) Host.Execute(command);
	}

	protected static T Screen<T>() where T : Component
	{
		return GameObject.Find(typeof(T).Name).GetComponent<T>();
	}

	protected static bool Active(string name)
	{
		return GameObject.Find(name) != null;
	}

	public void Dispose()
	{
		EngineHost.Reset();
		File.Delete(prefsFile);
	}
}
