/*
 * Tells whether the first touch is over a UI object, passing its fingerId to the event system.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class EventSystemExtensions
{
	/// <summary>
	/// Shadowタップ対応版
	/// UIに触れているか
	/// </summary>
	public static bool IsTouchingUI(this EventSystem eventSystem)
	{
		// Input.GetTouch(0) needs an active touch, so call this only while Input.touchCount is
		// above 0.
		return eventSystem.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
    }
}
