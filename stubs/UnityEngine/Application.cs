// Stand-in for UnityEngine.Application: the device's settings, set by the host; OpenURL records the last URL opened.
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer, Android }

	public enum SystemLanguage { English, Japanese }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Japanese;
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
		static string cachePath = Path.Combine(Path.GetTempPath(), "unity-standin", "cache");
		// The device's cache folder always exists.
		public static string temporaryCachePath { get { Directory.CreateDirectory(cachePath); return cachePath; } set { cachePath = value; } }
		public static string streamingAssetsPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin", "StreamingAssets");
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>The last URL the game asked the device to open.</summary>
		public static string LastOpenedURL { get; set; }

		public static void OpenURL(string url) { LastOpenedURL = url; }

		internal static void RaiseLog(string text, LogType type)
		{
			logMessageReceived?.Invoke(text, "", type);
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
		public static float dpi { get; set; } = 326f;
		public static Rect safeArea { get; set; } = new Rect(0, 0, 640, 1136);

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate = 0)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get; set; } = "Android OS 9 / API-28";
		public static string graphicsDeviceName { get; set; } = "Adreno (TM) 540";
	}

	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets()
		{
			var op = new AsyncOperation();
			op.Complete();
			return op;
		}
	}
}
