/*
 * Lets code add actions to an inspector-set UnityEvent that fires when the animation calls
 * OnFinishedAnimation; listeners accumulate until RemoveAllEvents clears them.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// アニメーションの終了時にイベントを処理するクラス
/// </summary>
public class AnimationFinishedEvent : MonoBehaviour
{
	[SerializeField]
	private UnityEvent onFinishedAnimationEvent;

	public void SetOnFinishedAnimationEvent (UnityAction action)
	{
		this.onFinishedAnimationEvent.AddListener (action);
	}

	// 全イベントを削除する
	public void RemoveAllEvents ()
	{
		this.onFinishedAnimationEvent.RemoveAllListeners ();
	}

	/// <summary>
	/// アニメーションの最後のフレームでアニメーションから呼ばれる
	/// </summary>
	private void OnFinishedAnimation ()
	{
		this.onFinishedAnimationEvent.Invoke ();
	}
}
