/*
 * UpdateSettings scales the resolution so the screen axis chosen in the inspector matches
 * preferredSize while keeping the aspect ratio, then sets both the refresh rate and the target
 * frame rate to preferredRefreshRate.
 */
using UnityEngine;

/// <summary> スクリーンセッチング </summary>
public class ScreenSettings : MonoBehaviour
{
    private enum ScreenMatchMode
    {
        Width,
        Height
    }

    [SerializeField] private ScreenMatchMode screenMatchMode;
    [SerializeField] private Vector2 preferredSize = new Vector2(640, 1136);
    [SerializeField] private int preferredRefreshRate = 60;


    /// <summary> 必要サイズ </summary>
    private Vector2 PreferredSize 
    {
        get{ return preferredSize; }
    }

    /// <summary> 必要リフレッシュレート </summary>
    private int PreferredRefreshRate
    {
        get{ return preferredRefreshRate; }
    }

    /// <summary> 設定を更新する </summary>
	/// <param name="fullScreen"> フルスクリーンか </param>
    public void UpdateSettings(bool fullScreen)
    {
        // Example in Width mode with the default 640 and a 1280x2560 screen: rate is 0.5, so the
        // resolution becomes 640x1280.
        float rate = 1.0f;
        if (screenMatchMode == ScreenMatchMode.Width)
        {
			// よこ合わせ
			rate = PreferredSize.x / Screen.width;
			Debug.Log ("スクリーンよこ合わせ。レートは:" + rate + "フルスクリー:" + fullScreen);
        }
        else
        {
			// たて合わせ
            rate = PreferredSize.y / Screen.height;
			Debug.Log ("スクリーンたて合わせ。レートは:" + rate + "フルスクリー:" + fullScreen);
        }
        Screen.SetResolution((int)(Screen.width * rate), (int)(Screen.height * rate), fullScreen, PreferredRefreshRate);
        Application.targetFrameRate = PreferredRefreshRate;
    }
}
