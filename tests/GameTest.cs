using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test: a fresh engine, its own persistentDataPath, the host's scenes; it fails if an
/// exception was logged.
/// </summary>
public abstract class GameTest : IDisposable {
	protected readonly List<string> log = new List<string>();
	readonly Action<string> listener;

	protected GameTest() {
		EnginePlayer.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory("game-test").FullName;
		Scenes.Register();
		listener = line => log.Add(line);
		Debug.onLog += listener;
	}

	protected void Load(int index) {
		Application.LoadLevelAsync(index);
		EnginePlayer.Frame();
	}

	protected bool Logged(string text) {
		return log.Exists(line => line.Contains(text));
	}

	public void Dispose() {
		Debug.onLog -= listener;
		Assert.True(EnginePlayer.exceptionCount == 0, string.Join("\n", log.FindAll(line => line.Contains("Exception"))));
	}
}
