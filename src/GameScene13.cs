/*
 * Fish at the dish sends the angry man in to get angry, while fish in the right room swaps in the
 * moving cat. Once the cat finishes, OnFinishedCatsMove makes the wall box and the left-room dish
 * touchable and removes the touch guard.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameScene13 : GameScene
{
    [SerializeField] AngryMan angryMan;
    [SerializeField] Animator cat;
    [SerializeField] GameObject leftRoomCat;
    [SerializeField] Box wallBox;
    [SerializeField] ItemTrayBase leftRoomDish;

    public void OnPutFishAtDish()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();

        angryMan.gameObject.SetActive(true);
        angryMan.PlayAngryAnimation();

        // The slide lasts about 1.25 seconds at speed 0.8, then GetAngry runs as its own
        // coroutine.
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

    public void OnPutFishAtRightRoom()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();
        leftRoomCat.gameObject.SetActive(false);
        cat.gameObject.SetActive(true);
        cat.Play("CatMoveInStage13");
    }

    public void OnFinishedCatsMove()
    {
        wallBox.CanTouch = true;
        leftRoomDish.CanTouch = true;
        SingletonMonoBehaviour<FadeManager>.Instance.RemoveTouchGurd();
    }
}
