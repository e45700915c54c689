/*
 * Adjusts this RectTransform's anchored y once in Awake according to Constants.CurrentDeviceType:
 * iPhone4s scales the existing y by the reference height 1136 over the current screen height, the
 * iPhone6, iPhone6Plus, iPhoneX and iPadPro cases set a fixed y, and both Android cases derive y
 * from a base value, the display magnification and the same height ratio. Any other device type
 * keeps the position placed in the scene.
 */
using UnityEngine;

/// <summary> UI下部合わせ </summary>
public class UILowerSpaceFitter : MonoBehaviour
{
	private void Awake()
	{
		switch (Constants.CurrentDeviceType) {
		case Constants.DeviceType.iPhone4s:
			RectTransform rectTransform = this.gameObject.GetComponent<RectTransform> ();
			Vector2 pos = rectTransform.anchoredPosition;
			// E.g. with CurrentScreenHeight 960, y is multiplied by about 1.18, so 100 becomes
			// about 118.
			pos.y *= 1136.0f / Constants.CurrentScreenHeight;
			rectTransform.anchoredPosition = pos;
			break;

		case Constants.DeviceType.iPhone6:
			RectTransform rectTransform2 = this.gameObject.GetComponent<RectTransform> ();
			Vector2 pos2 = rectTransform2.anchoredPosition;
			pos2.y = 86.0f;
			rectTransform2.anchoredPosition = pos2;
			break;
		case Constants.DeviceType.iPhone6Plus:
			RectTransform rectTransform3 = this.gameObject.GetComponent<RectTransform> ();
			Vector2 pos3 = rectTransform3.anchoredPosition;
			pos3.y = 90.0f;
			rectTransform3.anchoredPosition = pos3;
			break;

		case Constants.DeviceType.iPhoneX:
			RectTransform rectTransform4 = this.gameObject.GetComponent<RectTransform> ();
			Vector2 pos4 = rectTransform4.anchoredPosition;
			pos4.y = 105.0f;
			rectTransform4.anchoredPosition = pos4;
			break;

		case Constants.DeviceType.iPadPro:
			RectTransform rectTransform9 = this.gameObject.GetComponent<RectTransform> ();
			Vector2 pos9 = rectTransform9.anchoredPosition;
			pos9.y = 75.0f;
			rectTransform9.anchoredPosition = pos9;
			break;
		
		case Constants.DeviceType.Android:
			RectTransform rectTransform5 = this.gameObject.GetComponent<RectTransform> ();
			Vector2 pos5 = rectTransform5.anchoredPosition;
			// E.g. magnification 2 and screen height 2272 give 50 * 2 * 0.5 = 50.
			pos5.y = 50.0f * Constants.getDisplayMagnification() * (1136.0f / Constants.CurrentScreenHeight);
			rectTransform5.anchoredPosition = pos5;
			break;

		case Constants.DeviceType.AndroidTablet:
			RectTransform rectTransform6 = this.gameObject.GetComponent<RectTransform> ();
			Vector2 pos6 = rectTransform6.anchoredPosition;
			pos6.y = 90.0f * Constants.getDisplayMagnification() * (1136.0f / Constants.CurrentScreenHeight);
			rectTransform6.anchoredPosition = pos6;
			break;
		}
	
	}
}
