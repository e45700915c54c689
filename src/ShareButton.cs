/*
 * Share button that plays the button sound and opens the Android share sheet through NativePlugins
 * with the localized message, the store URL and an image. The image is either a fresh screenshot
 * taken behind FadeManager's touch guard, or the bundled share icon copied from StreamingAssets
 * into the temporary cache; with isImageShare false, clicks take the icon path.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ShareButton : MonoBehaviour {

	public enum ButtonType {
		None,               //なし
		Share               //共有ボタン
	}

	[SerializeField] private ButtonType buttonType = ButtonType.Share;

	private static readonly string screenShotFileName = "ScreenShot.png";

    /// <summary> AppStorのURLを取得 </summary>
    //--------------------------------------------------------------------------------
    public static string GetAppStoreUrl()
    {
        // Also used by CommonButton for the Line and Twitter share text.
        string url;

        url = "https://play.google.com/store/apps/details?id=garrovel.pelrinix.HideAndSeek";
        return url;
    }

	private static string ScreenShotPath {
		get {
			return Application.persistentDataPath + "/" + screenShotFileName;
		}
	}

	private static string SnsIconPath {
		get {
			return Application.streamingAssetsPath + "/Icon_Share.png";
		}
	}

	/// <summary>
	/// Deletes the previous capture, requests a new one under the file name and yields each frame
	/// until the file exists at ScreenShotPath.
	/// </summary>
	public static IEnumerator CaptureScreenshot()
    {
        if (System.IO.File.Exists(ScreenShotPath))
        {
            System.IO.File.Delete(ScreenShotPath);
            yield return null;
        }

		yield return null;

        //スクリーンショット
        ScreenCapture.CaptureScreenshot(screenShotFileName);

        //ファイルの生成されるのを待つ
        while (!System.IO.File.Exists(ScreenShotPath))
        {
            yield return null;
        }
        yield return null;
	}



	//--------------------------------------------------------------------------------
	/// <summary> Awake </summary>
	private void Awake() {
		Button button = GetComponent<Button>();
		if ( button ) {
			button.onClick.AddListener( OnClickButton );
		}
	}


	//--------------------------------------------------------------------------------
	/// <summary> ボタンが押された時の処理 </summary>
	public void OnClickButton()
	{
		string message = LocalizedString.Share_Message;
		bool isImageShare = false;

		// シェアSE
		AudioManager.Instance.PlaySe(AudioData.AudioName.SeButton);

		if (isImageShare) {
			StartCoroutine (OnClickShareWithCapture (message));
		} else {
			StartCoroutine (ShareWithImage (message));
		}
	}

	/// <summary> キャプチャ共有 </summary>
	private IEnumerator OnClickShareWithCapture(string message)
	{
		FadeManager.Instance.ShowTouchGurad();

		// Waiting on the capture keeps the share from starting before the file is written.
		yield return StartCoroutine (CaptureScreenshot ());
		ShareWithCapture (message);

		FadeManager.Instance.RemoveTouchGurd();
	}

	/// <summary> キャプチャと一緒にSNS </summary>
	private void ShareWithCapture(string message)
	{
		//ファイルが有りであれば
		if (System.IO.File.Exists (ScreenShotPath)) {
			ExecuteShare (message, ScreenShotPath);
		} else {
			// If no capture file exists, the share still goes out with the icon image.
			StartCoroutine (ShareWithImage (message));
		}
	}

	/// <summary> 画像と一緒にSNS </summary>
	private IEnumerator ShareWithImage(string message)
	{
		//画像をＷＷＷで取得
		WWW www = new WWW (SnsIconPath);
		yield return www;

		//一時フォルダにコピー
		string imagePath = Application.temporaryCachePath + "/shareimage.png";
		// Copying gives the native share a plain file path; the file is overwritten on each share.
		System.IO.File.WriteAllBytes (imagePath, www.bytes);

		ExecuteShare (message, imagePath);
	}
    
	private void ExecuteShare(string message, string imagePath)
	{
        NativePlugins.Instance.ShareToAndroidViaOnlyUnity (message, GetAppStoreUrl(), imagePath);
	}
}
