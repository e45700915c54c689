// The start: the host's part of a launch, then what the title did.
using System;
using System.IO;
using GoogleMobileAds;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Application.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "persistent");
		Application.temporaryCachePath = Path.Combine(AppContext.BaseDirectory, "cache");
		Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

		TitleHost.Launch();
		Engine.RunFor(2f);

		var audio = AudioManager.Instance;
		var save = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		Console.WriteLine("Save data loaded: " + AppData.HasInitialized + (File.Exists(save) ? " (from " + save + ")" : " (no save yet: first-launch defaults)"));
		Console.WriteLine("Stage reached: " + AppData.MaxStageNumber + " (achievement " + AppData.GetAchievementRate() + "%)");
		Console.WriteLine("Sound: " + (AppData.IsSoundOn ? "on" : "off"));
		Console.WriteLine("BGM playing: " + (audio.IsPlayingBgm ? AppData.CurrentAudioName.ToString() : "none"));
		var banner = AdStandIn.LastBanner;
		Console.WriteLine("Banner shown: " + (banner != null && banner.Visible && banner.Loaded));
	}
}
