/*
 * On Start, shifts this rect's anchored y by targetRect's anchored y minus targetDefaultPosition,
 * moving it without resizing; a target at 70 against 100 moves it down 30.
 */
using UnityEngine;

// WebViewの下を調整
public class UguiBottomPositionAdjuster : MonoBehaviour
{

	[SerializeField] private RectTransform targetRect;
	[SerializeField] private float targetDefaultPosition = 100.0f;

	private void Start()
	{
		if (targetRect.anchoredPosition.y != targetDefaultPosition) {
			RectTransform rectTransform = GetComponent<RectTransform> ();
			Vector2 size = rectTransform.anchoredPosition;
			size.y += targetRect.anchoredPosition.y - targetDefaultPosition;
			rectTransform.anchoredPosition = size;
		}
	}

}
