/*
 * A stage with two outcomes for the fish. Putting it at the dish sends the angry man in, and he
 * gets angry. Putting it at the house brings the cat in, shows the player and stops the cardboard
 * catching taps. Both paths raise the touch guard, and OnFinishedCatsMove lowers it after the cat
 * has moved.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameScene12 : GameScene
{
    [SerializeField] AngryMan angryMan;
    [SerializeField] Animator cat;
    [SerializeField] Image leftRoomCat;
    [SerializeField] Player player;
    [SerializeField] Image cardboard;

    public void OnPutFishAtDish()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();

        angryMan.gameObject.SetActive(true);
        angryMan.PlayAngryAnimation();

        // At moveSpeed 0.8 the 300,-100 slide takes about 1.25 seconds before GetAngry starts.
        StartCoroutine(
            MoveTarget(
                angryMan.GetComponent<RectTransform>(),
                new Vector2(300f, -100f),
                finishedEvent: () =>
                {
                    StartCoroutine(angryMan.GetAngry());
                },
                moveSpeed: 0.8f
            )
        );
    }

    public void OnPutFishAtHouse()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();
        leftRoomCat.gameObject.SetActive(false);
        cat.gameObject.SetActive(true);
        cat.Play("MoveIn");
        player.gameObject.SetActive(true);
        cardboard.raycastTarget = false;
    }

    public void OnFinishedCatsMove()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.RemoveTouchGurd();
    }
}
