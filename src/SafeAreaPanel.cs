/*
 * Every frame, compares Screen.safeArea with the last applied one. When it changes and has a left
 * or bottom inset, the target panel's anchors are set to the safe area as fractions of the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// セーフエリアに合わせてサイズを変更する
/// </summary>
public class SafeAreaPanel : MonoBehaviour {

	[SerializeField]
	RectTransform targetPanel;
	[SerializeField]
	CanvasScaler canvasScaler;
	/// <summary>
	/// Starts empty, so the first real safe area counts as a change and gets applied.
	/// </summary>
	Rect lastSafeArea = new Rect (0, 0, 0, 0);

	void Awake(){
		StartCoroutine (OnOrientationChangeObserver ());
	}


	IEnumerator OnOrientationChangeObserver(){
		while(true){
			ApplySafeArea (Screen.safeArea);

			yield return null;
		}
	}

	/// <summary>
	/// セーフエリアに合わせたサイズに変更する
	/// </summary>
	/// <param name="safeArea">Safe area.</param>
	void ApplySafeArea(Rect safeArea){
		if(targetPanel == null){
			Debug.LogWarning("セーフエリアパネルのターゲットパネルがnullです。");
			return;
		}

		if(safeArea != lastSafeArea){
			lastSafeArea = safeArea;

			// Example: on a 1000×500 screen, a safe area at (50,20) sized 900×460 gives anchorMin
			// (0.05,0.04) and anchorMax (0.95,0.96).
			if (safeArea.xMin > 0 || safeArea.yMin > 0) {
				targetPanel.anchorMin = new Vector2(safeArea.xMin / Screen.width, safeArea.yMin / Screen.height);
				targetPanel.anchorMax = new Vector2(safeArea.xMax / Screen.width, safeArea.yMax / Screen.height);
			}
		}
	}

	void ApplyCanvasScale(){
	}
}
