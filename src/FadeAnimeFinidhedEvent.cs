/*
 * Forwards fade-in and fade-out completion calls, such as animation events, to UnityEvents wired
 * in the Inspector, so scene objects can react without extra code.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// フェードアニメ終了イベントサンプル。
/// </summary>
public class FadeAnimeFinidhedEvent : MonoBehaviour{
    [SerializeField]
    private UnityEvent onFinishedFadeInEvent;
    [SerializeField]
    private UnityEvent onFinishedFadeOutEvent;

    /// <summary>
    /// フェードインアニメ完了イベント。フェード中の処理を記述する
    /// </summary>
    public void OnFinishedFadeIn(){
        onFinishedFadeInEvent.Invoke();
    }
    /// <summary>
    /// フェードアウトアニメ完了イベント。フェードアウト中の処理を記述する
    /// </summary>
    public void OnFinidhedFadeOut(){
        onFinishedFadeOutEvent.Invoke();
    }
}
