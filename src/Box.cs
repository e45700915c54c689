/*
 * Makes a UI element a tappable box that opens once. A pointer-down while touch is allowed and the
 * box is still closed swaps in the opened sprite and activates the contents object if one is
 * assigned. CanTouch lets other code lock or unlock tapping, and subclasses override the handler
 * to add effects.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Box : UIBehaviour, IPointerDownHandler {

    //開けた時の画像
    [SerializeField]
    protected Sprite opendBoxSprite;

    //入ってるものの親オブジェクト
    [SerializeField]
    protected GameObject contents;

    //開いている時の画像をアタッチするコンポーネント
    [SerializeField]
    protected Image boxImage;

    //開いているかどうか
    protected bool isOpend = false;

    /// <summary>
    /// ボックスを触れるかどうか
    /// </summary>
    [SerializeField]
    protected bool canTouch = true;

    public bool CanTouch
    {
        get{
            return canTouch;
        }

        set{
            canTouch = value;
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// ボックスをタップした時のイベント
    /// </summary>
    /// <param name="eventData"></param>
    public virtual void OnPointerDown(PointerEventData eventData)
    {
        if (canTouch)
        {
            if (!isOpend)
            {
                // Nothing here resets the flag, so a box opens at most once.
                isOpend = true;
                boxImage.sprite = opendBoxSprite; //ボックスのオープン画像を設定

                //コンテンツがあったら表示する
                if (contents)
                {
                    contents.SetActive(true);
                }
            }           
        }
    }
}
