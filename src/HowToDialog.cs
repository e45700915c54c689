/*
 * Runs the tutorial as a chain of animations. After a one-second wait a finger taps the closet;
 * the finished-animation event is then re-pointed step by step to open the closet, show the
 * item-use message and move the item. The last step shows the closing message together with the
 * hint and room-change labels. OnTapCloset and OnFinishdTapCloset each clear the event before
 * registering the next handler, so one handler is attached at a time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HowToDialog : DialogBase
{

    //指アニメーション
    [SerializeField]
    Animator fingerAnimator;

    //アイテムアニメーション
    [SerializeField]
    Animator itemAnimator;

    //指アニメーション2
    [SerializeField]
    Animator finger2Animator;

    //!!!メッセージ!!!
    [SerializeField]
    Text messageText;

    //ヒントテキスト
    [SerializeField]
    Text hintText;

    //ゲーム画面切り替えテキスト
    [SerializeField]
    Text changeRoomText;

    //開いているタンス
    [SerializeField]
    Image closet;

    //開けた状態のタンスの画像
    [SerializeField]
    Sprite openedClosetImage;

    //アニメーション終了イベント
    [SerializeField]
    AnimationFinishedEvent animationEvent;

    // Use this for initialization
    IEnumerator Start()
    {
        //日本語以外なら
        if (!AppData.IsJapanese)
        {
            // Only the English text is set here; in Japanese the Text component keeps whatever
            // text it already has.
            messageText.text = "Tap the doubt points\nto find out.";
        }

        yield return new WaitForSeconds(1f);
        this.fingerAnimator.Play("TapCloset");
    }

    /// <summary>
    /// 箪笥をタップした時の処理
    /// </summary>
    public void OnTapCloset()
    {
        closet.sprite = openedClosetImage;
        // Clearing first stops the previous handler from firing again when the next animation
        // ends.
        animationEvent.RemoveAllEvents();
        animationEvent.SetOnFinishedAnimationEvent(OnFinishdTapCloset);
    }

    /// <summary>
    /// タンスをタップした時のアニメーション終了イベント
    /// </summary>
    public void OnFinishdTapCloset()
    {
        messageText.text = string.Empty;
        animationEvent.RemoveAllEvents();
        animationEvent.SetOnFinishedAnimationEvent(OnFinishedTapItem);
        // Invoke looks the method up by name, so the string must match StartTapItem or the delayed
        // step never runs.
        Invoke("StartTapItem", 0.5f);
    }

    private void StartTapItem()
    {
        //日本語なら
        if (AppData.IsJapanese)
        {
            messageText.text = "手に入れたアイテムは\nドラッグ&ドロップ\nでつかおう！";
        }
        else
        {
            messageText.text = "Let's use item\nvia\ndrag and drop!";
        }
        this.fingerAnimator.Play("TapItem");
    }

    /// <summary>
    /// アイテムをタップした時のアニメーション終了イベント
    /// </summary>
    public void OnFinishedTapItem()
    {
        // Swaps the tapping finger for the second finger before the item starts moving.
        fingerAnimator.gameObject.SetActive(false);
        finger2Animator.gameObject.SetActive(true);
        itemAnimator.Play("MoveItem");
    }
    /// <summary>
    /// アイテムのドラッグアニメーション終了イベント
    /// </summary>
    public void OnFinishedDragItem()
    {
        finger2Animator.Play("BackToBasePosition");
    }
    /// <summary>
    /// アイテムを置くアニメーション終了イベント
    /// </summary>
    public void OnFinishedPutItem()
    {
        //日本語なら
        if (AppData.IsJapanese)
        {
            messageText.text = "さあ友達をさがせ！";
        }
        else
        {
            messageText.text = "Find out friend!";
        }
        hintText.gameObject.SetActive(true);
        changeRoomText.gameObject.SetActive(true);
    }
}
