/*
 * Runs stage 9's TV puzzle. A wrong tray item blacks out the room, and the video shows a game-over
 * picture and fails the stage after a second. Each use of the remote shows static, then the next
 * of tvSprites, until the last one clears the stage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameScene9 : GameScene
{
    [SerializeField]
    private Image tv;
    [SerializeField]
    private ItemBase tvRemocon;
    [SerializeField]
    private Sprite gameOverTvSprite;
    [SerializeField]
    private List<Sprite> tvSprites;
    [SerializeField]
    private Sprite sandstormTv;
    [SerializeField]
    private ItemTrayBase itemTray;
    [SerializeField]
    private Animator backgroundAnimator;

    private int changeChannelCount;

    private void Start()
    {
        itemTray.WrongKindItemPutEvent = (ItemBase.ItemKind itemKind) =>
        {
            FadeManager.Instance.ShowTouchGurad();
            itemTray.gameObject.SetActive(false);
            tv.sprite = sandstormTv;
            backgroundAnimator.Play("BlackOut");
        };
    }

    public void OnPutVideoEvent()
    {
        tv.sprite = gameOverTvSprite;
        Invoke("GameFailed", 1f);
    }

    public void OnPutTvRemoconEvent()
    {
        FadeManager.Instance.ShowTouchGurad();
        tv.sprite = sandstormTv;
        Invoke("ChangeChannel", 0.5f);
    }

    private void ChangeChannel()
    {
        // Post-increment shows sprite N and then counts it; with 3 sprites, the third use leaves
        // the count at 3 and clears the stage.
        tv.sprite = tvSprites[changeChannelCount++];

        if (tvSprites.Count == changeChannelCount)
        {
            Invoke("Clear", 1f);
        }
        else
        {
            // Unblocks input and returns the remote so it can be used again.
            FadeManager.Instance.RemoveTouchGurd();
            tvRemocon.RePutItem();
        }
    }

    private void Clear()
    {
        GameClear(Player.PlayerKind.woman);
    }
}
