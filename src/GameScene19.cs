/*
 * Handles items dropped into two rivers and the right river being touched. Dropping an item on
 * either river shows a demon comic that jumps; OnFinishedJump then masks it and moves its parent
 * before calling GameFailed. Touching the right river plays the demon's catch animation, after
 * which OnReadyGetPlayer enables the catch, shows the left room demon and hides both item trays.
 * demonAnimation starts as the left room's image, and OnPutItemOnRightRiver switches it to the
 * right one; nothing here switches it back.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ゲームシーン19
/// </summary>
public class GameScene19 : GameScene
{
    #region 変数

    /// <summary>プレイヤー</summary>
    [SerializeField] private Player player;
    /// <summary>左部屋の鬼漫画アニメーションイメージ</summary>
    [SerializeField] private RectTransform leftRoomDemonAnimation;
    /// <summary>右部屋の鬼漫画アニメーションイメージ</summary>
    [SerializeField] private RectTransform rightRoomDemonAnimation;
    /// <summary>鬼漫画アニメーションイメージ</summary>
    private RectTransform demonAnimation;
    /// <summary>鬼の勝利アニメーション</summary>
    [SerializeField] private Animator demonWinAnimation;
    /// <summary>左部屋の鬼</summary>
    [SerializeField] private Image leftRoomDemon;
    /// <summary>鬼の勝利イメージ</summary>
    [SerializeField] private Sprite demonWinImage;
    /// <summary>左川の方へ配置してあるアイテムトレイ</summary>
    [SerializeField] private GameObject leftItemTray;
    /// <summary>右川の方へ配置してあるアイテムトレイ</summary>
    [SerializeField] private GameObject rightItemTray;

    #endregion

    #region メソッド

    /// <summary>
    /// 初期処理
    /// </summary>
    private void Start()
    {
        demonAnimation = leftRoomDemonAnimation;
    }

    /// <summary>
    /// 左川に物を置いた時の処理
    /// </summary>
    public void OnPutItemOnLeftRiver()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();
        demonAnimation.gameObject.SetActive(true);
        demonAnimation.GetComponent<Animator>().Play("Jump");
    }

    /// <summary>
    /// 右川に物を置いた時の処理
    /// </summary>
    public void OnPutItemOnRightRiver()
    {
        // Switches the target first and then reuses the left handler, so both rivers share the
        // guard and jump steps.
        demonAnimation = rightRoomDemonAnimation;
        OnPutItemOnLeftRiver();
    }

    /// <summary>
    /// ジャンプ終了イベント
    /// </summary>
    public void OnFinishedJump()
    {
        UnityEngine.Events.UnityAction onCompleted = () =>
        {
            GameFailed();
        };
        // The mask is enabled on the image itself, while the object moved is its parent's
        // RectTransform.
        demonAnimation.GetComponent<RectMask2D>().enabled = true;
        StartCoroutine(MoveTarget(demonAnimation.transform.parent.GetComponent<RectTransform>(), new Vector2(500, 0), true, onCompleted, 0.5f, 0.5f));
    }

    /// <summary>
    /// 右川を触った時の処理
    /// </summary>
    public void OnTouchRightRiver()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();
        demonWinAnimation.gameObject.SetActive(true);
        demonWinAnimation.Play("GetPlayer");
    }

    /// <summary>
    /// プレイヤーを捕まえる準備ができた時の処理
    /// </summary>
    public void OnReadyGetPlayer()
    {
        demonWinAnimation.gameObject.SetActive(false);
        player.CanCatch = true;
        leftRoomDemon.gameObject.SetActive(true);
        // アイテムトレイを非アクティブ化
        leftItemTray.SetActive(false);
        rightItemTray.SetActive(false);
        // Lifts the guard shown by OnTouchRightRiver.
        SingletonMonoBehaviour<FadeManager>.Instance.RemoveTouchGurd();
    }

    /// <summary>
    /// 鬼のクリア時のアニメーション処理
    /// </summary>
    public override float DemonClearAnimation()
    {
        // Only swaps the left demon's sprite and returns 0 as the animation time.
        leftRoomDemon.sprite = demonWinImage;
        return 0;
    }

    #endregion
}
