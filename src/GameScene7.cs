/*
 * Runs stage 7's two-room puzzle, where a demon throws whatever item is put on a tray. Start wires
 * each tray's wrong-item callback. On the balloon tray a baseball or tennis ball is thrown and
 * missed, which angers a man. On the chestnut tray a wrong item angers the right-room man instead.
 * The public methods ThrowChestnut and ThrowBassballToChestnut start the correct outcomes. Each
 * sequence shows the touch guard first and continues through AnimationFinishedEvent callbacks once
 * the throw animation ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameScene7 : GameScene
{
    [SerializeField]
    private AngryMan angryMan;
    [SerializeField]
    private AngryMan angryManRightRoom;
    [SerializeField]
    private Animator ballAnimator;
    [SerializeField]
    private Animator ballRightRoomAnimator;
    [SerializeField]
    private ItemTrayBase ballonItemTray;
    [SerializeField]
    private ItemTrayBase chestnutItemTray;
    [SerializeField]
    private Sprite bassballBall;
    [SerializeField]
    private Sprite tennisBall;
    [SerializeField]
    private Sprite chestnut;
    [SerializeField]
    private Sprite crackedBalloon;
    [SerializeField]
    private GameObject demon;
    [SerializeField]
    private GameObject demonRightRoom;
    [SerializeField]
    private AnimationFinishedEvent ballAnimationEvent;
    [SerializeField]
    private AnimationFinishedEvent ballToChestnutAnimation;
    [SerializeField]
    private Animator chestnutAnimator1;
    [SerializeField]
    private Animator chestnutAnimator2;
    [SerializeField]
    private RectTransform player;
    [SerializeField]
    private Sprite demonLoseSprite;
    [SerializeField]
    private Sprite demonWinSprite;

    private void Start()
    {
        // On iPhone X layouts the balloon tray is moved 100 units down, e.g. anchored y 50 becomes
        // -50.
        if (Constants.CurrentDeviceType == Constants.DeviceType.iPhoneX)
        {
            RectTransform trayTran = ballonItemTray.transform.GetComponent<RectTransform>();
            Vector2 trayPos = trayTran.anchoredPosition;
            trayPos.y -= 100f;
            trayTran.anchoredPosition = trayPos;
        }

        // Any wrong-kind item on the balloon tray is thrown; ThrowBall picks the sprite for it.
        ballonItemTray.WrongKindItemPutEvent = (ItemBase.ItemKind itemKind) =>
        {
            StartCoroutine(ThrowBall(itemKind));
        };

        chestnutItemTray.WrongKindItemPutEvent = (ItemBase.ItemKind itemKind) =>
        {
            FadeManager.Instance.ShowTouchGurad();

            // Item kinds other than Tennis and Chestnut keep whatever sprite the right-room ball
            // already has.
            switch (itemKind)
            {
                case ItemBase.ItemKind.Tennis:
                    ballRightRoomAnimator.gameObject.GetComponent<Image>().sprite = tennisBall;
                    break;
                case ItemBase.ItemKind.Chestnut:
                    ballRightRoomAnimator.gameObject.GetComponent<Image>().sprite = chestnut;
                    break;
            }

            StartCoroutine(ThrowWrongBallToChestnutAnimation());
        };

        chestnutItemTray = null;
    }

    private IEnumerator ThrowBall(ItemBase.ItemKind itemKind)
    {
        // The finish callback is set before the animation starts, so OnMissCatchPlayer runs when
        // this throw ends.
        ballAnimationEvent.SetOnFinishedAnimationEvent(OnMissCatchPlayer);
        FadeManager.Instance.ShowTouchGurad();

        // Baseball gets its own sprite; every other kind is shown as a tennis ball.
        if (itemKind == ItemBase.ItemKind.Baseball)
        {
            ballAnimator.GetComponent<Image>().sprite = bassballBall;
        }
        else
        {
            ballAnimator.GetComponent<Image>().sprite = tennisBall;
        }

        demon.SetActive(true);
        ballAnimator.gameObject.SetActive(true);

        // Gives the demon and ball half a second on screen before the throw animation plays.
        yield return new WaitForSeconds(0.5f);
        ballAnimator.Play("ThrowBall");
    }

    public void ThrowChestnut()
    {
        StartCoroutine(ThrowChestnutAnimation());
    }

    private IEnumerator ThrowChestnutAnimation()
    {
        // When the throw ends, the balloon shows cracked and the tray stops accepting items. The
        // player is then moved by MoveTarget toward (0, -180), and the touch guard is removed in
        // that move's completion callback.
        ballAnimationEvent.SetOnFinishedAnimationEvent(() =>
        {
            ballonItemTray.GetComponent<Image>().sprite = crackedBalloon;
            ballonItemTray.CanPutItem = false;
            ballonItemTray.CanPutWrongItem = false;

            player.gameObject.SetActive(true);
            StartCoroutine(MoveTarget(player, new Vector2(0f, -180f), false,
                                      () =>
                                      {
                                          FadeManager.Instance.RemoveTouchGurd();
                                      }
                                      , 1f, 0f));
        });

        FadeManager.Instance.ShowTouchGurad();
        ballAnimator.GetComponent<Image>().sprite = chestnut;

        demon.SetActive(true);
        ballAnimator.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        ballAnimator.Play("ThrowChestnut");
    }

    public void ThrowBassballToChestnut()
    {
        StartCoroutine(ThrowBassballToChestnutAnimation());
    }

    private IEnumerator ThrowBassballToChestnutAnimation()
    {
        FadeManager.Instance.ShowTouchGurad();

        demonRightRoom.SetActive(true);
        ballRightRoomAnimator.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        // The callback is registered after the half-second wait, just before the throw. It drops
        // both chestnuts and schedules cleanup one second later.
        ballToChestnutAnimation.SetOnFinishedAnimationEvent(() =>
        {
            chestnutAnimator1.Play("FallDownChestnut");
            chestnutAnimator2.Play("FallDownChestnut2");
            // Invoke looks the method up by name, so RemomveChestnutAnimator must keep this exact
            // spelling.
            Invoke("RemomveChestnutAnimator", 1f);
        });

        ballRightRoomAnimator.Play("ThrowBallRightRoom");
    }

    private void RemomveChestnutAnimator()
    {
        // Destroys only the Animator components, not their GameObjects, so the fallen chestnuts
        // stay on screen.
        Destroy(chestnutAnimator1);
        Destroy(chestnutAnimator2);

        demonRightRoom.SetActive(false);
        ballRightRoomAnimator.gameObject.SetActive(false);
        // Clears the finish callback so a later right-room throw does not replay the chestnut
        // fall.
        ballToChestnutAnimation.RemoveAllEvents();

        FadeManager.Instance.RemoveTouchGurd();
    }

    private IEnumerator ThrowWrongBallToChestnutAnimation()
    {
        demonRightRoom.SetActive(true);
        ballRightRoomAnimator.gameObject.SetActive(true);
        // The Animator is disabled while the ball is placed at (0, 100), so that position holds
        // until the Animator is enabled again after the wait.
        ballRightRoomAnimator.enabled = false;
        ballRightRoomAnimator.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 100f);

        yield return new WaitForSeconds(0.5f);

        ballRightRoomAnimator.enabled = true;
        angryManRightRoom.gameObject.SetActive(true);

        // When the throw ends, the man plays his angry animation and moves toward (350, 0). After
        // that move the demon takes its losing sprite and the man's GetAngry coroutine runs.
        ballToChestnutAnimation.SetOnFinishedAnimationEvent(() =>
        {
            angryManRightRoom.PlayAngryAnimation();
            StartCoroutine(MoveTarget(angryManRightRoom.GetComponent<RectTransform>(), new Vector2(350f, 0f), false,
                                      () =>
                                      {
                                          demonRightRoom.GetComponent<Image>().sprite = demonLoseSprite;
                                          StartCoroutine(angryManRightRoom.GetAngry());
                                      }
                                      , 0.5f, 0f));
        });

        ballRightRoomAnimator.Play("ThrowTennisballToChestnut");
    }

    /// <summary>
    /// Finish callback for the balloon-tray miss: the demon shows its losing sprite and the man
    /// gets angry.
    /// </summary>
    public void OnMissCatchPlayer()
    {
        demon.GetComponent<Image>().sprite = demonLoseSprite;
        StartCoroutine(angryMan.GetAngry());
    }

    /// <summary>
    /// Swaps the demon to its winning sprite and returns 0.
    /// </summary>
    public override float DemonClearAnimation()
    {
        demon.GetComponent<Image>().sprite = demonWinSprite;
        return 0;
    }
}
