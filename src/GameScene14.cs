/*
 * A stag-beetle stage. Tapping the beetle in its tray shows the surprised demon and fails the
 * stage two seconds later. Catching the beetle lets the player carry it, and putting it down runs
 * the rope-cut animation, so the tire drops and the player becomes catchable. A wrong item on the
 * rope tray plays the bug-net miss animation, and OnFinishedMissChatch then fails the stage a
 * second later. Virtual hooks let GameScene15 reuse this flow with other objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameScene14 : GameScene
{
    [SerializeField] Image stagBeetleTray;
    [SerializeField] List<Sprite> stagBeetleImages;
    [SerializeField] ItemBase stagBeetle;

    [SerializeField] RectTransform tire;
    [SerializeField] Player player;
    [SerializeField] ItemTrayBase ropeTray;
    [SerializeField] Animator bugChatchNetAnimator;
    [SerializeField] Sprite demonMissChatchImage;
    [SerializeField] GameObject surpriseDemon;

    private void Start()
    {
        // Any wrong item kind triggers the miss animation; the kind itself is ignored.
        ropeTray.WrongKindItemPutEvent = new UnityAction<ItemBase.ItemKind>((ItemBase.ItemKind itemkind) =>
        {
            StartCoroutine(DemonMissChatchAnimation());
        });
        ropeTray = null;
    }

    private IEnumerator DemonMissChatchAnimation()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();
        // The net's parent holds the image that is later swapped for the missed-catch sprite, so
        // it is shown before the net animates.
        bugChatchNetAnimator.transform.parent.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        bugChatchNetAnimator.Play("CatchBug");
    }

    public void OnFinishedMissChatch()
    {
        bugChatchNetAnimator.transform.parent.GetComponent<Image>().sprite = demonMissChatchImage;
        Invoke(nameof(GameFailed), 1f);
    }

    public void OnClickStageBeetle()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();
        surpriseDemon.SetActive(true);
        stagBeetle.gameObject.SetActive(false);
        StartCoroutine(StageBeetleGetsAngry());
    }

    private IEnumerator StageBeetleGetsAngry()
    {
        // Sprites alternate 0,1,0,1 every half second, so the stage fails after two seconds.
        for(int i = 0; i < 4; i++)
        {
            stagBeetleTray.sprite = stagBeetleImages[i % 2];
            yield return new WaitForSeconds(0.5f);
        }
        GameFailed();
    }

    public virtual void OnCatchStageBeetle()
    {
        stagBeetleTray.gameObject.SetActive(false);
        stagBeetle.GetComponent<Image>().enabled = true;
        // Passes null event data to start carrying the beetle as if it had been touched.
        stagBeetle.OnPointerDown(null);
    }

    public void OnPutStageBeetle()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();
        StartCoroutine(CutRopeAnimation());
    }

    private IEnumerator CutRopeAnimation()
    {
        yield return new WaitForSeconds(0.5f);
        var image = stagBeetle.GetComponent<Image>();

        // A half-second wait plus four half-second frames means the cut event runs 2.5 seconds
        // after the drop, with the first sprite restored.
        for (int i = 0; i < 4; i++)
        {
            image.sprite = stagBeetleImages[i % 2];
            yield return new WaitForSeconds(0.5f);
        }

        image.sprite = stagBeetleImages[0];

        OnCutRopeEvent();
    }

    protected virtual void OnCutRopeEvent()
    {
        int tireMoveDistance = -320;
        if (Constants.CurrentDeviceType == Constants.DeviceType.iPhoneX)
        {
            // iPhoneX needs a longer drop: -320 - 111 = -431.
            tireMoveDistance -= 111;
        }

        StartCoroutine(MoveTarget(
            tire,
            new Vector2(0, tireMoveDistance),
            finishedEvent: () => {
                player.CanCatch = true;
                SingletonMonoBehaviour<FadeManager>.Instance.RemoveTouchGurd();
            }
        ));
    }
}
