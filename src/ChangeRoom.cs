/*
 * Slides the game panel one room width sideways when a room button is pressed. Each press hides
 * the pressed button, shows that side's still image, raises the touch guard and runs a coroutine
 * that streams eased x positions to the panel through a UniRx observable. On completion the
 * opposite button comes back, that side's image is hidden and the guard is removed. The menu
 * button spawns the menu dialog through FadeManager.
 */
using System.Collections;
using UniRx;
using UnityEngine;

public class ChangeRoom : MonoBehaviour
{
    [SerializeField]
    RectTransform gamePanelRect;            //ゲーム画面パネルのRectTransformComponent

    [SerializeField]
    GameObject rightButton, leftButton;     //ルーム移動ボタン

    [SerializeField]
    GameObject rightRoom, leftRoom;         //静止画像

    [SerializeField]
    GameObject menuDialogBase;              //menuダイアログ画面

    /// <summary>
    /// The two distances have opposite signs, so the completion callback can tell the direction by
    /// comparing against the right value.
    /// </summary>
    protected readonly float moveDistanceRight = -640;  //左に移動する距離
    protected readonly float moveDistanceLeft = 640;    //右に移動する距離

    public void OnClickRightButton()
    {
        rightButton.SetActive(false);
        rightRoom.SetActive(true);
        StartMoveRoom(moveDistanceRight, AppearChangeRoomButton);
    }

    public void OnClickLeftButton()
    {
        leftButton.SetActive(false);
        leftRoom.SetActive(true);
        StartMoveRoom(moveDistanceLeft, AppearChangeRoomButton);
    }

    private void AppearChangeRoomButton(float moveDistance)
    {
        // Exact float comparison works because the same field value is passed through unchanged;
        // any other distance is handled as a left move.
        if (moveDistance == moveDistanceRight)
        {
            leftButton.SetActive(true);
            leftRoom.SetActive(false);
        }
        else
        {
            rightButton.SetActive(true);
            rightRoom.SetActive(false);
        }
    }

    /// <summary>
    /// ルームを移動させます。
    /// </summary>
    protected void StartMoveRoom(float moveDistance, OnFinishMoving onFinishMovingEvent = null)
    {
        FadeManager.Instance.ShowTouchGurad();
        Observable.FromCoroutine<float>((observable) => MoveRoom(observable, moveDistance))
         .Subscribe((panelPositionX) =>
         {
             // Only x is animated; y is read from localPosition each frame and written into
             // anchoredPosition.
             gamePanelRect.anchoredPosition = new Vector2(panelPositionX, gamePanelRect.localPosition.y);
         }, () =>
         {
             if (onFinishMovingEvent != null)
             {
                 onFinishMovingEvent(moveDistance);
             }
             // The guard is removed only on completion, so taps stay blocked for the whole slide.
             FadeManager.Instance.RemoveTouchGurd();
         }).AddTo(this.gameObject);
    }

    /// <summary>
    /// ルームの座標をずらします。
    /// </summary>
    /// <param name="observer"></param>
    private IEnumerator MoveRoom(IObserver<float> observer, float moveDistance)
    {
        float animationTime = 0f;
        float startPosX = gamePanelRect.localPosition.x;
        float endPosX = startPosX + moveDistance;
        float panelX = startPosX;

        while (true)
        {
            // SmoothStep eases in and out; with start 0, end -640 and animationTime 0.5 it gives
            // -320.
            panelX = Mathf.SmoothStep(startPosX, endPosX, animationTime);

            if (animationTime >= 1)
            {
                observer.OnNext(endPosX);
                break;
            }
            else
            {
                observer.OnNext(panelX);
            }

            yield return null;
            // Doubling deltaTime makes the slide take about half a second, and the last frame
            // snaps to endPosX so overshoot never shows.
            animationTime += Time.deltaTime * 2;
        }

        observer.OnCompleted();
    }

    /// <summary>
    /// メニューボタンを押した時の処理
    /// </summary>
    public void OnClickMenuButton()
    {
        //メニュー画面のインスタンスを生成
        GameObject managerDialog = Instantiate(menuDialogBase);
        FadeManager.Instance.PopUpDialog(managerDialog);
    }

    public delegate void OnFinishMoving(float moveDistance);
}
