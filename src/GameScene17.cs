/*
 * A fishing stage. Getting the stag beetle makes the wood tappable, and putting the beetle cuts
 * the line, after which the swimming player slides off screen. The outcome is decided when the
 * slide ends: if the wood has been put, the player appears and input returns; otherwise the stage
 * fails.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameScene17 : GameScene
{
    [SerializeField] AngryMan angryMan;
    [SerializeField] RectTransform swimmingPlayer;
    [SerializeField] Player player;

    [SerializeField] ItemBase stagBeetle;
    [SerializeField] List<Sprite> stagBeetleImages;

    [SerializeField] Image itemWood;
    bool isWoodPut;

    public void OnClickAngryMan()
    {
        StartCoroutine(angryMan.GetAngry());
    }

    public void OnGetStageBeetle()
    {
        itemWood.raycastTarget = true;
    }

    public void OnPutStageBeetle()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();
        StartCoroutine(CutFishingLineAnimation());
    }

    private IEnumerator CutFishingLineAnimation()
    {
        yield return new WaitForSeconds(0.5f);
        var image = stagBeetle.GetComponent<Image>();

        for (int i = 0; i < 4; i++)
        {
            image.sprite = stagBeetleImages[i % 2];
            yield return new WaitForSeconds(0.5f);
        }

        image.sprite = stagBeetleImages[0];

        angryMan.PlayAngryAnimation();
        // The line is cut 2.5 seconds after the beetle is put, and the swim then takes about two
        // seconds at speed 0.5.
        StartCoroutine(
            MoveTarget(
                swimmingPlayer,
                new Vector2(500f, 0f),
                eraseTarget: true,
                finishedEvent: () =>
                {
                    // The wood counts only if OnPutWood ran before this callback; once raised, the
                    // flag stays set.
                    if (isWoodPut)
                    {
                        player.gameObject.SetActive(true);
                        SingletonMonoBehaviour<FadeManager>.Instance.RemoveTouchGurd();
                    }
                    else
                    {
                        GameFailed();
                    }
                },
                moveSpeed: 0.5f
            )
        );
    }

    public void OnPutWood()
    {
        isWoodPut = true;
    }
}
