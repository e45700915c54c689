/*
 * Lets a draggable item be dropped on any tray that accepts either its own kind or wrong items. On
 * drag end, a matching kind on a tray that accepts it, or any kind on a tray that accepts wrong
 * items, parents the item to the tray, locks it and fades it out. The tray's right or wrong
 * handler then runs and the item is destroyed. Otherwise the item slides back to its current
 * parent's origin.
 */
using System.Collections;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class EventItem : ItemBase,IEndDragHandler
{
    protected override void SetOnContactItemTrayEvent()
    {
        //アイテム置き場に入った時
        this.OnTriggerEnter2DAsObservable()
            .Where((collider) => {
                var itemTray = collider.gameObject.GetComponent<ItemTrayBase>();
                // Unlike ItemBase, any tray that accepts either the right item or wrong items
                // qualifies here; the right-item check happens on drop. Colliders without a tray,
                // such as other items, never qualify.
                return itemTray != null && (itemTray.CanPutItem || itemTray.CanPutWrongItem);
            })
            .Subscribe((collider) =>
            {
                // The most recently entered qualifying tray is the one remembered.
                itemTray = collider.transform;
            }).AddTo(gameObject);

        //アイテム置き場から出た時
        this.OnTriggerExit2DAsObservable()
            .Subscribe((collider) =>
            {
                // Any collider exit clears the remembered tray, whichever collider it was.
                itemTray = null;
            }).AddTo(gameObject);
    }

    /// <summary>
    /// ドラッグし終わった時のイベント
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnEndDrag(PointerEventData eventData)
    {
        if (!isPut)
        {
            //置く場所がある場合
            if (itemTray)
            {
                var itemTrayComp = itemTray.GetComponent<ItemTrayBase>();

                //あってるアイテムを置いたら
                if (itemTrayComp.CanPutItemKind == currentItemKind
                    && itemTrayComp.CanPutItem)
                {
                    transform.parent = itemTray;
                    isPut = true;
                    itemCollider.enabled = false;
                    onPutItemEvent = itemTrayComp.OnPutItem;
                    StartCoroutine(FadeOutItem());                    
                }

                // 間違ったアイテムを置いてもいい場合
                else if (itemTrayComp.CanPutWrongItem)
                {
                    transform.parent = itemTray;
                    isPut = true;
                    itemCollider.enabled = false;
                    // The lambda captures the item kind so the tray learns which wrong item
                    // arrived.
                    onPutItemEvent = () =>
                    {
                        itemTrayComp.OnPutWrongItem(currentItemKind);
                    };
                    StartCoroutine(FadeOutItem());
                }
                //置けないアイテムの場合
                else
                {
                    BackToParentPosition();
                }
            }
            else
            {
                BackToParentPosition();
            }
        }
    }

    /// <summary>
    /// イベントアイテムを消す
    /// </summary>
    /// <returns></returns>
    private IEnumerator FadeOutItem()
    {
        // Recording whether the guard was already up keeps this fade from removing a guard that
        // another routine raised.
        bool hasShowedTouchGurad = FadeManager.Instance.ShowsTouchGuard;
        FadeManager.Instance.ShowTouchGurad();
        var item = GetComponent<Image>();
        var itemColor = item.color;

        //画像が消えるまで透明度を減らす
        while (item.color.a > 0)
        {
            // Alpha falls by 4 per second, so a fully opaque item fades in about a quarter second;
            // clamping at 0 ends the loop.
            itemColor.a -= 4.0f * Time.deltaTime;

            if (itemColor.a <= 0)
            {
                itemColor.a = 0;
            }

            item.color = itemColor;
            yield return null;
        }

        if (!hasShowedTouchGurad)
        {
            FadeManager.Instance.RemoveTouchGurd();
        }

        // The tray callback runs after the fade and is cleared so it fires once, before the object
        // is destroyed.
        if (onPutItemEvent != null)
        {
            onPutItemEvent();
            onPutItemEvent = null;
        }

        Destroy(gameObject);
    }
}
