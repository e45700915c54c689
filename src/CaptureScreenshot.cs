/*
 * Coroutine that waits the given delay, deletes any earlier file of that name in the persistent
 * data folder, requests a screenshot and then yields frame by frame until the file exists, so a
 * caller that yields on it can read the image afterwards.
 */
using System.Collections;
using UnityEngine;


public class CaptureScreenshot : MonoBehaviour
{
	/// <summary> スクリーンショットの保存先パス </summary>
	private static string ScreenShotDirectoryPath
	{
		get{return Application.persistentDataPath + "/";}
	}
		

	/// <summary> スクリーンショット保存 </summary>
	/// <param name="fileName"> ファイル名 </param>
	/// <param name="delayTime"> ディレイ時間 </param>
	public static IEnumerator Capture (string fileName, float delayTime = 0.0f)
	{
		yield return new WaitForSeconds(delayTime);

		string filePath = ScreenShotDirectoryPath + fileName;
		if (System.IO.File.Exists (filePath))
		{
			System.IO.File.Delete (filePath);
			yield return null;
		}

		yield return null;

		ScreenCapture.CaptureScreenshot(fileName);
		while (!System.IO.File.Exists (filePath))
		{
			yield return null;
		}
		yield return null;
	}
}
