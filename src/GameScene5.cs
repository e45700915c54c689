/*
 * Moves two cats and the angry man in response to lure events, choosing each step by how many
 * times that event has already fired. The cat sequence walks the left room's cat twice and then
 * reveals and walks the right room's cat; the second step also lets items be put on the angry man.
 * The angry man's first lure moves him and stops his animation, and later lures move him again and
 * make the player catchable. Every lure raises the touch guard, and the callback passed to the
 * move lowers it.
 */
using UnityEngine;

/// <summary>
/// ゲームシーン5
/// </summary>
public class GameScene5 : GameScene
{
    #region プロパティ

    /// <summary>プレイヤー</summary>
    [SerializeField] private Player player;
    /// <summary>苛立つ君</summary>
    [SerializeField] private AngryMan angryMan;
    /// <summary>猫を呼び出したら猫が現れる左の部屋</summary>
    [SerializeField] private RectTransform leftRoomCat;
    /// <summary>左の部屋の猫が左右に動いた時に右の部屋に現れる猫</summary>
    [SerializeField] private RectTransform rightRoomCat;
    /// <summary>左の部屋の猫</summary>
    [SerializeField] private Animator leftCatAnimator;
    /// <summary>右の部屋の猫</summary>
    [SerializeField] private Animator rightCatAnimator;
    /// <summary>猫を呼び出した回数を保持する</summary>
    private int lureCatCount = 0;
    /// <summary>苛立つ君を呼び出した回数を保持する</summary>
    private int lureAngryManCount = 0;

    #endregion

    #region メソッド

    /// <summary>
    /// 苛立つ君の投てき物が外れた時の処理
    /// </summary>
    public void OnMissCatchPlayer()
    {
        // A missed catch restarts the angry man's GetAngry coroutine.
        StartCoroutine(angryMan.GetAngry());
    }

    /// <summary>
    /// 猫を呼び出したイベント
    /// </summary>
    public void OnLureCatEvent()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();
        // lureCatCount is read here and only incremented at the end. So the first call runs case
        // 0, the second case 1, the third and fourth the shared case 2 and 3, and any later call
        // the default.
        switch (lureCatCount)
        {
            case 0:
                leftCatAnimator.Play("CatWalk");

                UnityEngine.Events.UnityAction onCompletedFirst = () =>
                    {
                        leftCatAnimator.Play("Cat");
                        SingletonMonoBehaviour<FadeManager>.Instance.RemoveTouchGurd();
                    };

                StartCoroutine(MoveTarget(leftRoomCat, new Vector2(220, 150), false, onCompletedFirst, 0.5f, 0f));
                break;

            case 1:
                leftCatAnimator.Play("CatWalk");

                UnityEngine.Events.UnityAction onCompletedRight = () =>
                     {
                         leftCatAnimator.Play("Cat");
                         SingletonMonoBehaviour<FadeManager>.Instance.RemoveTouchGurd();
                     };

                StartCoroutine(MoveTarget(leftRoomCat, new Vector2(280, 150), true, onCompletedRight, 0.5f, 0f));
                // The right room's cat is shown as soon as the left cat's second move starts, not
                // in its callback.
                rightRoomCat.gameObject.SetActive(true);
                angryMan.CanPutItem = true;
                break;

            case 2:
            case 3:
                rightCatAnimator.Play("CatWalk");
                UnityEngine.Events.UnityAction onCompletedCenter = () =>
                     {
                         rightCatAnimator.Play("Cat");
                         SingletonMonoBehaviour<FadeManager>.Instance.RemoveTouchGurd();
                     };

                // Cases 2 and 3 pass identical arguments to MoveTarget.
                StartCoroutine(MoveTarget(rightRoomCat, new Vector2(200, 0), false, onCompletedCenter, 0.5f, 0f));
                break;

            default:
                // Nothing moves, so the guard comes down at once.
                SingletonMonoBehaviour<FadeManager>.Instance.RemoveTouchGurd();
                break;
        }

        lureCatCount++;
    }

    /// <summary>
    /// 苛立つ君を呼び出した時のイベント処理
    /// </summary>
    public void OnLureAngryManEvent()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();
        // The angry animation starts on every call; only the first call's callback stops it.
        angryMan.PlayAngryAnimation();
        if (lureAngryManCount == 0)
        {
            UnityEngine.Events.UnityAction onCompletedFirst = () =>
                {
                    angryMan.StopAngryAnimation();
                    SingletonMonoBehaviour<FadeManager>.Instance.RemoveTouchGurd();
                };
            StartCoroutine(MoveTarget(angryMan.gameObject.GetComponent<RectTransform>(), new Vector2(-200, -20), false, onCompletedFirst, 0.8f, 0f));
        }
        else
        {
            UnityEngine.Events.UnityAction onCompletedSecond = () =>
                {
                    SingletonMonoBehaviour<FadeManager>.Instance.RemoveTouchGurd();
                };
            StartCoroutine(MoveTarget(angryMan.gameObject.GetComponent<RectTransform>(), new Vector2(-300, -20), true, onCompletedSecond, 0.8f, 0f));
            // On the second and later calls, catching is enabled right away alongside the move
            // rather than in its callback.
            player.CanCatch = true;
        }

        lureAngryManCount++;
    }

    #endregion
}
