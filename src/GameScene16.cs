/*
 * A bed stage. Tapping the bed opens it and the angry man gets angry. Putting the clock opens the
 * bed, shows the player and, after one second, sends the angry man off screen. When he is gone the
 * bed stops taking taps and the touch guard is removed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameScene16 : GameScene
{
    [SerializeField] Image bedTray;
    [SerializeField] Sprite bedOpendImage;
    [SerializeField] AngryMan angryMan;
    [SerializeField] Player player;

    public void OnClickBed()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();
        bedTray.sprite = bedOpendImage;
        angryMan.gameObject.SetActive(true);
        StartCoroutine(angryMan.GetAngry());
    }

    public void OnPutClock()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();
        bedTray.sprite = bedOpendImage;
        angryMan.gameObject.SetActive(true);
        angryMan.PlayAngryAnimation();
        player.gameObject.SetActive(true);
        StartCoroutine(AngrymanRunAway());
    }

    private IEnumerator AngrymanRunAway()
    {
        yield return new WaitForSeconds(1f);

        // At moveSpeed 0.5 the slide takes about two seconds, and eraseTarget hides him before the
        // callback runs.
        StartCoroutine(
            MoveTarget(
                angryMan.GetComponent<RectTransform>(),
                new Vector2(500f, -100f),
                eraseTarget: true,
                finishedEvent: () =>
                {
                    bedTray.raycastTarget = false;
                    SingletonMonoBehaviour<FadeManager>.Instance.RemoveTouchGurd();
                },
                moveSpeed: 0.5f
            )
        );
    }
}
