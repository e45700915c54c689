/*
 * Runs a pool puzzle across two rooms. Touching the pool makes the current room's player jump, and
 * OnFinishedJump then either hides that player or, once the pool has been put down, raises the
 * river and sends the angry man off before allowing a catch. currentPlayerAnimator starts as the
 * left room's animator, and OnPutPool switches it to the right room's for the rest of the scene.
 * OnTouchPool shows the touch guard and OnFinishedJump removes it, either directly or at the end
 * of the chained moves, so the two are called as a pair.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ゲームシーン18
/// </summary>
public class GameScene18 : GameScene
{
    #region 変数

    /// <summary>プレイヤーのAnimator左の部屋</summary>
    [SerializeField] private Animator leftRoomPlayerAnimator;
    /// <summary>プレイヤーのAnimator右の部屋</summary>
    [SerializeField] private Animator rightRoomPlayerAnimator;
    /// <summary>プレイヤーのAnimator</summary>
    private Animator currentPlayerAnimator;
    /// <summary>怒りんぼボーイ</summary>
    [SerializeField] private AngryMan angryMan;
    /// <summary>プレイヤー</summary>
    [SerializeField] private Player player;
    /// <summary>プールのアイテム</summary>
    [SerializeField] private ItemBase itemPool;
    /// <summary>プール</summary>
    [SerializeField] private Pool pool;
    /// <summary>プールまで持って行くトレイ</summary>
    [SerializeField] private ItemTrayBase poolTray;
    /// <summary>川</summary>
    [SerializeField] private RectTransform water;
    /// <summary>プールが置かれたか判別する</summary>
    private bool isPoolPut;

    #endregion


    #region メソッド

    /// <summary>
    /// 初期処理
    /// </summary>
    private void Start()
    {
        // Every jump goes through this reference, so the left room is used until OnPutPool
        // replaces it.
        currentPlayerAnimator = leftRoomPlayerAnimator;
    }

    /// <summary>
    /// 激おこ棒男をクリックした時の処理
    /// </summary>
    public void OnClickAngryMan()
    {
        StartCoroutine(angryMan.GetAngry());
    }

    /// <summary>
    /// プールの置いた時の処理
    /// </summary>
    public void OnPutPool()
    {
        // From here on jumps happen in the right room, the pool tray becomes touchable, and the
        // pool item's image stops taking raycasts.
        isPoolPut = true;
        currentPlayerAnimator = rightRoomPlayerAnimator;
        leftRoomPlayerAnimator = null;
        poolTray.CanTouch = true;
        itemPool.GetComponent<Image>().raycastTarget = false;
    }

    /// <summary>
    /// プールをタッチした時の処理
    /// </summary>
    public void OnTouchPool()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();
        currentPlayerAnimator.gameObject.SetActive(true);
        currentPlayerAnimator.Play("Jump");
        if (isPoolPut)
        {
            // Once the pool is placed, the tray is locked again while the jump plays.
            poolTray.CanTouch = false;
        }
    }

    /// <summary>
    /// ジャンプ終了イベント
    /// </summary>
    public void OnFinishedJump()
    {
        if (isPoolPut)
        {
            water.gameObject.SetActive(true);
            UnityEngine.Events.UnityAction onCompleted = () =>
            {
                angryMan.PlayAngryAnimation();
                StartCoroutine(MoveTarget(angryMan.GetComponent<RectTransform>(), new Vector2(500, 100), true, () =>
                {
                    currentPlayerAnimator.gameObject.SetActive(false);
                    player.CanCatch = true;
                    SingletonMonoBehaviour<FadeManager>.Instance.RemoveTouchGurd();
                },
                0.5f, 1f));
            };
            // The water move is given onCompleted, which starts the angry man's move; that second
            // move's callback hides the player, allows catching and drops the guard.
            StartCoroutine(MoveTarget(water, new Vector2(0, 200), false, onCompleted, 1f, 0));
        }
        else
        {
            currentPlayerAnimator.gameObject.SetActive(false);
            SingletonMonoBehaviour<FadeManager>.Instance.RemoveTouchGurd();
        }
    }

    /// <summary>
    /// プールを長押しした時の処理
    /// </summary>
    public void OnLongTouchPool()
    {
        // プールを閉じ、アイテムを長押し状態にする
        pool.gameObject.SetActive(false);
        // The image is re-enabled before the simulated press so the item is visible while it is
        // held.
        itemPool.GetComponent<Image>().enabled = true;
        itemPool.OnPointerDown(null);
    }
    #endregion
}
