/*
 * Plays the demon's animations. One is a jump played twice under a touch guard; the other is a
 * clear animation that moves the demon under the clear panel and reports how long it takes.
 * Placing the stepladder is what lets the player be caught.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ゲームシーン2
/// </summary>
public class GameScene2 : GameScene
{
    #region 変数

    /// <summary>クリアアニメーションの親パネル</summary>
    [SerializeField] private Transform ClearAnimationPanel;
    /// <summary>鬼のアニメーター</summary>
    [SerializeField] private Animator demonAnimator;
    /// <summary>クリアアニメーションのスプライト</summary>
    [SerializeField] private Sprite clearAnimationSprite;
    /// <summary>プレイヤー</summary>
    [SerializeField] private Player player;

    #endregion

    #region メソッド

    /// <summary>
    /// 鬼のジャンプアニメーションを再生する
    /// </summary>
    public void DemonJumpAnimation()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();
        StartCoroutine(JumpAnimation());
    }

    /// <summary>
    /// クリア時のジャンプアニメーション
    /// </summary>
    private System.Collections.IEnumerator JumpAnimation()
    {
        demonAnimator.gameObject.SetActive(true);
        demonAnimator.Play("Jump");

        yield return new WaitForSeconds(1f);
        // Restarts Jump on layer 0 from normalized time 0, so the jump plays a second time; the
        // whole sequence takes about 2 seconds before the guard is lifted.
        demonAnimator.Play("Jump", 0, 0.0f);
        yield return new WaitForSeconds(1f);
        demonAnimator.gameObject.SetActive(false);
        SingletonMonoBehaviour<FadeManager>.Instance.RemoveTouchGurd();
    }

    /// <summary>
    /// クリア時の鬼のアニメーション処理
    /// </summary>
    /// <returns>アニメーションを再生する時間</returns>
    public override float DemonClearAnimation()
    {
        // Setting Transform.parent keeps the world position, so the demon stays in place while it
        // moves under the clear panel.
        demonAnimator.transform.parent = ClearAnimationPanel;
        demonAnimator.gameObject.SetActive(true);
        demonAnimator.Play("MoveUp");
        // 1.3 seconds is the time reported to the caller for MoveUp.
        float animationTime = 1.3f;
        return animationTime;
    }

    /// <summary>
    /// クリア時の鬼のアニメーション処理終了時に呼ばれる
    /// </summary>
    public void OnFinishedClearAnimation()
    {
        demonAnimator.transform.GetComponent<Image>().sprite = clearAnimationSprite;
    }

    /// <summary>
    /// はしごを置いた時の処理
    /// </summary>
    public void OnPutStepladderEvent()
    {
        player.CanCatch = true;
    }

    #endregion
}
