using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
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

	protected static string Label(string name) {
		return Commands.Find<Text>(name)?.text;
	}

	protected static bool Shown(string button) {
		return Commands.Find<Button>(button) != null;
	}

	/// <summary>
	/// A player save holding these coins and hearts, as the game writes it.
	/// </summary>
	protected static void SavePlayer(int coins, int hearts = 0) {
		PlayerData player = new PlayerData();
		player.SetCollectibleCount(new Dictionary<CollectibleType, int> { { CollectibleType.CoinBag, coins }, { CollectibleType.Heart, hearts } });
		DataManager.SetPlayerData(player);
		DataManager.SavePlayerData();
	}

	protected static int Saved(CollectibleType type) {
		Assert.True(DataManager.LoadPlayerData());
		return DataManager.GetPlayerData().GetCollectiblesCount()[type];
	}

	protected bool Logged(string text) {
		return log.Exists(line => line.Contains(text));
	}

	public void Dispose() {
		Debug.onLog -= listener;
		Directory.Delete(Application.persistentDataPath, true);
		Assert.True(EnginePlayer.exceptionCount == 0, string.Join("\n", log.FindAll(line => line.Contains("Exception"))));
	}
}
