/*
 * Restarts the angry man's anger after a missed catch. On the surprise event, it raises the touch
 * guard, makes the player catchable, plays the angry animation and moves the angry man, lowering
 * the guard in the move's callback.
 */
using UnityEngine;

/// <summary>
/// ゲームシーン6
/// </summary>
public class GameScene6 : GameScene
{
    #region プロパティ

    /// <summary>プレイヤー</summary>
    [SerializeField] private Player player;
    /// <summary>苛立つ君</summary>
    [SerializeField] private AngryMan angryMan;

    #endregion

    #region メソッド

    /// <summary>
    /// 苛立つ君が投げるものを拾ったが外した時の処理
    /// </summary>
    public void OnMissCatchPlayer()
    {
        StartCoroutine(angryMan.GetAngry());
    }

    /// <summary>
    /// 苛立つ君を驚かせるイベント処理
    /// </summary>
    public void OnSurpriseAngryManEvent()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();
        // Catching is allowed at once, before the move begins.
        player.CanCatch = true;
        angryMan.PlayAngryAnimation();
        UnityEngine.Events.UnityAction onComleted = () =>
            {
                SingletonMonoBehaviour<FadeManager>.Instance.RemoveTouchGurd();
            };
        StartCoroutine(MoveTarget(angryMan.gameObject.GetComponent<RectTransform>(), new Vector2(-500, 100), true, onComleted, 0.5f, 1f));
    }

    #endregion
}
