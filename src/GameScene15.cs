/*
 * Reuses the stage-14 beetle flow. Catching the beetle also makes the camouflage box touchable,
 * and the rope cut drops a banana instead of the tire. When the banana lands it opens, the angry
 * man appears and gets angry, and the touch guard is removed. The player's catch flag is not
 * changed here.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameScene15 : GameScene14 {
    [SerializeField] Box camouflageBox;
    [SerializeField] RectTransform banana;
    [SerializeField] AngryMan angryMan;
    [SerializeField] Sprite bananaOpenImage;

    public override void OnCatchStageBeetle()
    {
        base.OnCatchStageBeetle();
        camouflageBox.CanTouch = true;
    }

    protected override void OnCutRopeEvent()
    {
        int bananaMoveDistance = -320;
        if (Constants.CurrentDeviceType == Constants.DeviceType.iPhoneX)
        {
            bananaMoveDistance -= 50;
        }

        StartCoroutine(MoveTarget(
            banana,
            new Vector2(0, bananaMoveDistance),
            finishedEvent: () => {
                banana.GetComponent<Image>().sprite = bananaOpenImage;
                angryMan.gameObject.SetActive(true);
                SingletonMonoBehaviour<FadeManager>.Instance.RemoveTouchGurd();
                StartCoroutine(angryMan.GetAngry());
            }
        ));
    }
}
