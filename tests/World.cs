// Test helpers: each test starts a fresh launch on a default device in its own save folder; the engine world is static, so tests run one at a time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
		Screen.width = 640;
		Screen.height = 1136;
		Screen.dpi = 326f;
		Screen.safeArea = new Rect(0, 0, 640, 1136);
		SystemInfo.operatingSystem = "Android OS 9 / API-28";
		SystemInfo.graphicsDeviceName = "Adreno (TM) 540";
		Input.Touches.Clear();
		Relaunch();
	}

	static List<KeyValuePair<FieldInfo, object>> initialStatics;

	/// <summary>A new launch of the app: the engine's world and the game's static state start again; the save file stays.</summary>
	protected static void Relaunch()
	{
		Engine.Reset();
		GoogleMobileAds.AdStandIn.Reset();
		Debug.unityLogger.logEnabled = true;
		initialStatics = initialStatics ?? GameStatics().Select(f => new KeyValuePair<FieldInfo, object>(f, f.GetValue(null))).ToList();
		foreach (var pair in initialStatics)
		{
			var value = pair.Value;
			// A static field initialized with `new T()` gets a new T, as a new process would.
			if (value != null && !value.GetType().IsValueType && !(value is string) && !(value is Delegate) && value.GetType().GetConstructor(Type.EmptyTypes) != null)
				value = Activator.CreateInstance(value.GetType());
			pair.Key.SetValue(null, value);
		}
	}

	static IEnumerable<FieldInfo> GameStatics()
	{
		return typeof(AppData).Assembly.GetTypes()
			.Where(t => (t.Namespace == null || t.Namespace == "CalnoTra") && !t.ContainsGenericParameters)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			.Where(f => !f.IsLiteral && !f.IsInitOnly);
	}

	public void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}
}
