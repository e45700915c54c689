/*
 * On Start, moves this rect's bottom edge by how far targetRect's anchored y differs from
 * targetDefaultPosition, so its height follows the target; a target at 130 against 100 raises
 * offsetMin.y by 30.
 */
using UnityEngine;

// WebViewの下を調整
public class UguiBottomMarginAdjuster : MonoBehaviour
{

	[SerializeField] private RectTransform targetRect;
	[SerializeField] private float targetDefaultPosition = 100.0f;

	private void Start()
	{
		if (targetRect.anchoredPosition.y != targetDefaultPosition) {
			RectTransform rectTransform = GetComponent<RectTransform> ();
			Vector2 size = rectTransform.offsetMin;
			size.y += targetRect.anchoredPosition.y - targetDefaultPosition;
			rectTransform.offsetMin = size;
		}
	}
}
