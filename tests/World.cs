// Test helpers: each test starts a fresh launch in its own save folder; the engine world is static, so tests run one at a time.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected World()
	{
		Application.persistentDataPath = Path.Combine(dataPath, "persistent");
		Application.temporaryCachePath = Path.Combine(dataPath, "cache");
		Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		Application.platform = RuntimePlatform.Android;
		Application.systemLanguage = SystemLanguage.Japanese;
		Relaunch();
	}

	/// <summary>A new launch of the app: the engine's world and the game's static state start again; the save file stays.</summary>
	protected static void Relaunch()
	{
		Engine.Reset();
		GoogleMobileAds.AdStandIn.Reset();
		Debug.unityLogger.logEnabled = true;
		foreach (var type in typeof(AppData).Assembly.GetTypes())
		{
			if (type.Namespace != null && type.Namespace != "CalnoTra" || type.ContainsGenericParameters) continue;
			foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			type.TypeInitializer?.Invoke(null, null);
		}
	}

	public void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}
}
