/*
 * Marks a drop target for items. It names the one correct kind, flags whether correct and wrong
 * items may be placed, and holds inspector events for a correct placement and for a tap. Items
 * call OnPutItem or OnPutWrongItem after they settle. The wrong-item callback is a delegate
 * assigned in code that receives the kind, while the other two events run only if they have
 * persistent listeners.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ItemTrayBase : UIBehaviour, IPointerDownHandler
{
    //置く正解のアイテムの種類
    [SerializeField]
    ItemBase.ItemKind canPutItemKind;
    //置く正解のアイテムの種類のプロパティ
    public ItemBase.ItemKind CanPutItemKind
    {
        get
        {
            return canPutItemKind;
        }
    }

    //置く間違ったアイテムの種類
    public UnityAction<ItemBase.ItemKind> WrongKindItemPutEvent { protected get; set; }

    //アイテムを置けるかどうかのプロパティ
    [SerializeField]
    bool canPutItem = true;
    public bool CanPutItem
    {
        get
        {
            return canPutItem;
        }
        set
        {
            canPutItem = value;
        }
    }

    //正解以外のアイテムを置けるかどうかのプロパティ
    [SerializeField]
    bool canPutWrongItem = true;
    public bool CanPutWrongItem
    {
        get
        {
            return canPutWrongItem;
        }
        set
        {
            canPutWrongItem = value;
        }
    }

    //アイテムが置かれたときのコールバック
    [SerializeField]
    protected UnityEvent itemPutEvent = null;

    //タップした時イベント
    [SerializeField]
    protected UnityEvent touchEvent = null;

    [SerializeField]
    protected bool canTouch = true;

    public bool CanTouch
    {
        get
        {
            return canTouch;
        }

        set
        {
            canTouch = value;
        }
    }

    /// <summary>
    /// 正しいアイテムがおかれたら呼ばれる
    /// </summary>
    public virtual void OnPutItem()
    {
        // GetPersistentEventCount counts only listeners set in the inspector, so listeners added
        // through AddListener alone do not make this fire.
        if (canPutItem && itemPutEvent.GetPersistentEventCount() > 0)
        {
            itemPutEvent.Invoke();
        }
    }

    /// <summary>
    /// 間違ったアイテムが置かれたら呼ばれる
    /// </summary>
    /// <param name="itemKind">間違ったアイテムの種類</param>
    public virtual void OnPutWrongItem(ItemBase.ItemKind itemKind)
    {
        Debug.Log("間違ったアイテムを置いた_アイテム番号:" + itemKind);
        // Both the flag and a non-null delegate are required; otherwise the wrong item is only
        // logged.
        if (canPutWrongItem && WrongKindItemPutEvent != null)
        {
            WrongKindItemPutEvent(itemKind);
        }
    }

    /// <summary>
    /// アイテム設置箇所をタップしたら呼ばれる
    /// </summary>
    /// <param name="eventData"></param>
    public virtual void OnPointerDown(PointerEventData eventData)
    {
        // Clearing canTouch blocks the tap event without removing its listeners.
        if (canTouch && touchEvent.GetPersistentEventCount() > 0)
        {
            touchEvent.Invoke();
        }
    }
}
