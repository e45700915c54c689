/*
 * Holds shared scene names, device classes and banner heights, plus screen and system helpers. The
 * screen getters report the short side as width and the long side as height in either orientation,
 * and CurrentDeviceType chooses tablet or phone from screen size alone. The remaining helpers turn
 * Screen.dpi into a rounded display scale and pull numeric iOS and GPU versions out of SystemInfo
 * strings, returning -1 when the string is empty.
 */
using UnityEngine;

public static class Constants
{
    public const string TitleSceneName = "TitleScene";
    public const string GameSceneName = "GameScene";
    public const string ARKitGameSceneName = "ARKitGameScene";
    public const string GallerySceneName = "GalleryScene";
    public const string ShoesDetailSceneName = "ShoesDetailScene";

	public enum DeviceType{
		Invalid = 0,
		iPhone4s,
		iPhone5,
		iPhone6,
		iPhone6Plus,
		iPhoneX,
		iPad,
		iPadRetina,
        iPadPro,
		Android,
		AndroidTablet,
	};

	/// <summary>
	/// This 640x1136 reference size gives a ScreenRate of 1.775.
	/// </summary>
	public const float DefaultScreenWidth = 640.0f;
	public const float DefaultScreenHeight = 1136.0f;

    public static float CurrentScreenWidth
    {
        get {
            // Portrait 1080x1920 and landscape 1920x1080 both give 1080 here.
            return Screen.width > Screen.height ? Screen.height : Screen.width;
        }
    }
    public static float CurrentScreenHeight
    {
        get
        {
            return Screen.width > Screen.height ? Screen.width : Screen.height;
        }
    }

    public static float ScreenRate
    {
        get
        {
            // Always at least 1; a 640x1136 screen gives 1.775.
            return CurrentScreenHeight / CurrentScreenWidth;
        }
    }


	/*
			 *  Google AdMobBanner   320x50(iOS) 320x100(iPhone 4+/Tablet)
			 * 						768x90
			 */
	/// <summary>端末デフォルト広告サイズ高さ</summary>
	public const float DefaultAdHeight = 100f;
	/// <summary>iPhone6Plus広告高さ</summary>
	public const float IPhone6PlusAdHeight = 173f;
	/// <summary>iPhoneX広告高さ</summary>
	public const float IPhoneXAdHeight = 105f;
	/// <summary>iPad広告高さ</summary>
	public const float IPadAdHeight = 90f;
	/// <summary>iPadRetina広告高さ</summary>
	public const float iPadRetinaAdHeight = 180f;
	/// <summary>Android広告高さ</summary>
	public const float AndroidAdHeight = 50f;
	/// <summary>AndroidTablet広告高さ</summary>
	public const float AndroidTabletAdHeight = 90f;

	/// <summary>
	/// 機種判定
	/// サポート機種はスクリーンサイズで判定
	/// </summary>
	public static DeviceType CurrentDeviceType {
		// The ratio test uses exact float equality: 1920x1200, 2560x1600 and 1280x800 all give
		// exactly 1.6 and match, while 1920x1080 (about 1.78) falls through.
		get {
			// 16:10であればアスペクト比1.6（縦向きでも長辺÷短辺で判定）
			if ((float)Mathf.Max (Screen.width, Screen.height) / Mathf.Min (Screen.width, Screen.height) == 1.6f) {
				Debug.Log (string.Format ("端末はAndroidTablet_w{0}_h{1}", Screen.width, Screen.height));
				return DeviceType.AndroidTablet;
			}

			bool isTablet = false;
			// 2048x1536の場合（縦向きの1536x2048も）
			if (Mathf.Max (Screen.width, Screen.height) == 2048 && Mathf.Min (Screen.width, Screen.height) == 1536) {
				// 2048x1536 has a ratio of about 1.33 and needs this explicit size check; any
				// other 4:3 size falls through to Android.
				isTablet = true;
				Debug.Log (string.Format ("端末はAndroidTablet_w{0}_h{1}", Screen.width, Screen.height));
				return DeviceType.AndroidTablet;
			} 

			// それ以外はAndroid
			Debug.Log (string.Format ("端末はAndroid_w{0}_h{1}", Screen.width, Screen.height));
			// This getter returns only Android or AndroidTablet; the iPhone and iPad values of
			// DeviceType never come from it.
			return DeviceType.Android;
		}
	}

	/// <summary>
	/// アスペクト比からの倍率計算
	/// </summary>
	/// <returns>The display magnification.</returns>
	public static float getDisplayMagnification()
	{
		// 最初倍率(dpi / 160.0f) 例：Xperia Tablet Z3 dpi=283 → 1.76875

		float tmpScale = Screen.dpi / 160f;

		// 小数点切捨
		float tmpDisplayscale = (int)(tmpScale / 1f);

		// 倍率計算
		if (tmpScale % 1 > 0.7f) {
			// In the 1.76875 example the fraction 0.76875 exceeds 0.7, so the scale rounds up to
			// 2.
			tmpDisplayscale++;
		} else if (tmpScale % 1 > 0.2f && tmpScale % 1<=0.5f) {
			// Fractions in (0.2, 0.5] snap to .5: dpi 200 gives 1.25, which becomes 1.5.
			tmpDisplayscale += 0.5f;
		} else {
			// Fractions up to 0.2 or in (0.5, 0.7] are kept: dpi 260 stays 1.625, dpi 320 gives
			// exactly 2, and a Screen.dpi of 0 yields 0.
			tmpDisplayscale += tmpScale % 1;
		}

	Debug.Log(string.Format("倍率は{0}_補正後{1}",tmpScale, tmpDisplayscale));

		return tmpDisplayscale;
	}

	/// <summary>
	/// iOSのバージョン取得
	/// </summary>
	/// <returns>iOSバージョン</returns>
	public static float GetiOSVersion()
	{
        string versionString = SystemInfo.operatingSystem;
		if (string.IsNullOrEmpty(versionString))
			return -1.0f;
		// The character class removes everything except digits, '.' and '^', so "OS 10.2.1"
		// becomes "10.2.1"; digits elsewhere in the string are kept and join the result.
		System.Text.RegularExpressions.Regex regex =
		    new System.Text.RegularExpressions.Regex(@"[^0-9^.]");
		var majorVersionString = regex.Replace(versionString, string.Empty);
		var pattern = ".";
        System.Collections.Generic.List<int> dotIndexes = new System.Collections.Generic.List<int>();
		// Collects every dot position; with one dot or none the whole string is parsed.
		int index = majorVersionString.IndexOf(pattern);
		while (0 <= index)
		{
			dotIndexes.Add(index);
			var next = index + pattern.Length;
			if (next < majorVersionString.Length)
			{
				index = majorVersionString.IndexOf(pattern, next);
			}
			else
			{
				break;
			}
		}
		// 例：10.2.1 -> 10.2
		if (dotIndexes.Count > 1)
		{
			majorVersionString = majorVersionString.Substring(0, dotIndexes[1]);
		}
		float major = -1.0f;
		// TryParse sets major to 0 on failure, so an unparsable string returns 0 rather than -1.
		float.TryParse(majorVersionString, out major);
		return major;
	}

	/// <summary>
	/// AppleのAシリーズGPUかどうか
	/// </summary>
	public static bool IsAppleAGPU()
	{
        string versionString = SystemInfo.graphicsDeviceName;
        // Case-sensitive substring match on the GPU name.
        return versionString.Contains("Apple A");
    }

	/// <summary>
	/// iOSのGPUのバージョン取得
	/// </summary>
	/// <returns>iOSのGPUバージョン</returns>
    public static float GetIOSGpuVersion()
	{
        // 例：Apple A10 GPU...
        string versionString = SystemInfo.graphicsDeviceName;
        if (string.IsNullOrEmpty(versionString))
			return -1.0f;
		System.Text.RegularExpressions.Regex regex =
		    new System.Text.RegularExpressions.Regex(@"[^0-9]");
		// All non-digits are removed, so "Apple A10 GPU" gives 10; any other digits in the name
		// run together into one number, and a name with no digits fails TryParse and returns 0.
		var gpuVersionString = regex.Replace(versionString, string.Empty);

		float gpuversion = -1.0f;
		float.TryParse(gpuVersionString, out gpuversion);
		return gpuversion;
	}
}
