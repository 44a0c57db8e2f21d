using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in keeps static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh scene, fresh PlayerPrefs and time, and its own save folder.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dir = Path.Combine(Path.GetTempPath(), "orc-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Host.Reset();
		Directory.CreateDirectory(dir);
		Application.dataPath = dir;
		Steamworks.SteamUserStats.ResetAllStats(true);
		LevelSystem.SFXOn = LevelSystem.MusicOn = true;
		LevelSystem.LevelTime = 0;
		LevelSystem.ThunderBoltCount = LevelSystem.FlameBoltCount = LevelSystem.MagicBoltCount = 0;
		LevelSystem.BoltTypeActive = BoltSpecial.BoltTypes.Standard;
		GameplayUI.DifSettings = 1;
		Scenes.Register();
	}

	public virtual void Dispose()
	{
		Directory.Delete(dir, true);
		Assert.Empty(Debug.errors);
	}

	/// <summary>Loads a scene as the engine would and runs its first frame (Start).</summary>
	protected static void Load(string scene)
	{
		Host.LoadScene(scene);
		Host.Frame();
	}

	protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
	protected static GameObject Obj(string name) { return GameObject.Find(name); }
}
