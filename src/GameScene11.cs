/*
 * A stage where each collected stone lowers the player's dish rope. The third stone makes the
 * player catchable. A fourth stone blocks input, angers the man and raises the rope, after which
 * OnFinishedRopeMoveUp fails the stage one second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameScene11 : GameScene
{
    [SerializeField] private Image playerDishRope;
    [SerializeField] private Animator repeAnimator;
    [SerializeField] private AngryMan angryMan;
    [SerializeField] private Player player;

    private int stonesCount;
    private readonly int MaxStonesCount = 4;

    private readonly float MoveDownHeight = 145f;

    public void OnGetStone()
    {
        stonesCount++;

        float moveHeight = MoveDownHeight;

        if (Constants.CurrentDeviceType == Constants.DeviceType.iPhoneX)
        {
            // iPhoneX layouts need a longer step: 145 + 36 = 181 per stone.
            moveHeight += 36f;
        }

        if (stonesCount < MaxStonesCount)
        {
            var position = playerDishRope.rectTransform.anchoredPosition;
            position.y -= moveHeight;
            playerDishRope.rectTransform.anchoredPosition = position;

            // With MaxStonesCount 4 this fires on the third stone, the last one that still lowers
            // the rope.
            if (stonesCount == MaxStonesCount -1)
            {
                player.CanCatch = true;
            }
        }
        else
        {
            SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();
            angryMan.PlayAngryAnimation();
            repeAnimator.Play("MoveUp");
        }
    }

    public void OnFinishedRopeMoveUp()
    {
        Invoke(nameof(GameFailed), 1f);
    }
}
