/*
 * Base for items that are picked up by a tap and used by drag and drop. The first tap shows the
 * get-item dialog, moves the item into the first empty slot of the scene's item folder and hides
 * it until that dialog closes; later taps enable dragging. Trigger events track a tray that
 * accepts this item's kind. Ending a drag parents the item to that tray or leaves it in its slot,
 * then slides it to local zero with the touch guard up and, if it was placed, calls the tray's put
 * handler.
 */
using System.Collections;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class ItemBase : UIBehaviour, IPointerDownHandler, IDragHandler, IEndDragHandler
{
    public enum ItemKind
    {
        None,
        Stepladder,     //はしご
        WaterGun,       //水鉄砲
        Setaria,        //猫じゃらし
        Cola,           //コーラ
        Baseball,       //野球ボール
        Tennis,         //テニスボール
        Chestnut,       //栗
        Shinai,         //竹刀
        Video,          //ビデオテープ
        TvRemocon,      //テレビのリモコン
        Stone,          //石
        Fish,           //釣った魚
        BugCatchingNet, //虫取り網
        StagBeetle,     //クワガタ
        Clock,          //目覚まし時計
        Wood,           //木
        Pool,           //プール
        Pole,           //棒
        Key             //鍵
    }

    // このアイテムの種類
    [SerializeField]
    protected ItemKind currentItemKind = new ItemKind();

    // アイテムを取った時のイベント
    [SerializeField]
    protected UnityEvent onGetItem;

    public UnityEvent OnGetItem
    {
        get
        {
            return onGetItem;
        }
        set
        {
            onGetItem = value;
        }
    }

    // 当たり判定
    [SerializeField]
    protected Collider2D itemCollider;

    // 取得できているかどうか
    protected bool isGotten = false;

    /// <summary>
    /// Read from the main camera in Start, so OnPointerDown works only after Start has run.
    /// </summary>
    protected GameScene scene;

    // アイテムを置いたかどうか
    protected bool isPut = false;

    /// <summary>
    /// Set by a tap on an already gotten item and cleared when the slide-back finishes, so a drag
    /// moves the item only after a fresh tap.
    /// </summary>
    protected bool canDrag = false;

    protected Transform itemTray;

    protected UnityAction onPutItemEvent;

    protected override void Start()
    {
        base.Start();
        scene = Camera.main.GetComponent<GameScene>();
        SetOnContactItemTrayEvent();
    }

    /// <summary>
    /// アイテム置き場に入ったときにイベントを登録します
    /// </summary>
    protected virtual void SetOnContactItemTrayEvent()
    {
        //アイテム置き場に入った時
        this.OnTriggerEnter2DAsObservable()
            .Where((collider) => collider.gameObject.GetComponent<ItemTrayBase>() != null
            && collider.gameObject.GetComponent<ItemTrayBase>().CanPutItemKind == currentItemKind
            && collider.gameObject.GetComponent<ItemTrayBase>().CanPutItem)
            .Subscribe((collider) =>
            {
                // Only trays whose kind matches and that currently accept items are remembered;
                // exiting any collider clears the value.
                itemTray = collider.transform;
            }).AddTo(gameObject);

        //アイテム置き場から出た時
        this.OnTriggerExit2DAsObservable()
            .Subscribe((collider) =>
            {
                itemTray = null;
            }).AddTo(gameObject);
    }

    // Update is called once per frame
    protected virtual void Update()
    {
    }


    /// <summary>
    /// タップした時のイベント
    /// アイテムをExpansionPanelに格納する。
    /// </summary>
    public virtual void OnPointerDown(PointerEventData eventData)
    {
        //まだ取れてないアイテムをタップしたら
        if (!isGotten)
        {
            //アイテム取得のダイアログを表示
            var getItemDialog = Instantiate(scene.DialogPrefabs.GetItemDialogPrefab);

            // The close callback re-activates the item and its collider, so the item stays hidden
            // while the dialog is open.
            var dialogComp = getItemDialog.GetComponent<GetItemDialog>();
            //ダイアログの閉じるボタンを押した時に設定するイベント
            dialogComp.OnTouchCloseButtonEvent += () =>
            {
                onGetItem.Invoke();
                gameObject.SetActive(true);
                itemCollider.enabled = true;
            };
            dialogComp.SetItemImage(GetComponent<Image>().sprite);

            // The dialog pops up before the item moves, and the move needs an empty folder slot,
            // since GetEmptyFolder returns null when all slots are filled.
            FadeManager.Instance.PopUpDialog(getItemDialog);

            // アイテムがまだ置いてないイベント入れフォルダを見つける
            var folder = scene.ItemFolder.GetEmptyFolder();

            // このアイテムの親をフォルダーにして、フォルダーと同じ位置にする
            transform.parent = folder.transform;
            transform.localPosition = Vector3.zero;

            // 取ったかどうかを、取れたに設定
            gameObject.SetActive(false);
            // With isGotten set, the next tap takes the drag branch instead of opening another
            // dialog.
            isGotten = true;
        }
        else if (!isPut)
        {
            canDrag = true;
        }
    }

    /// <summary>
    /// ドラッグした時
    /// </summary>
    /// <param name="eventData"></param>
    public virtual void OnDrag(PointerEventData eventData)
    {
        //アイテムが取れていて、アイテムが置かれてない時
        if (isGotten && !isPut && canDrag)
        {
            //ドラッグしてるアイテムを指の位置に追従させる
            transform.position = eventData.position;
        }
    }

    /// <summary>
    /// ドラッグし終わった時
    /// </summary>
    /// <param name="eventData"></param>
    public virtual void OnEndDrag(PointerEventData eventData)
    {
        //アイテムが置かれてなかったら
        if (!isPut)
        {
            //置く場所がある場合
            if (itemTray)
            {
                // The handler is stored now and called only after the slide-back finishes, so the
                // tray reacts once the item has settled.
                onPutItemEvent = itemTray.GetComponent<ItemTrayBase>().OnPutItem;
                transform.parent = itemTray;
                isPut = true;
                itemCollider.enabled = false;
            }

            // Runs in both cases: a placed item slides to the tray's origin, an unplaced one back
            // to its folder slot.
            BackToParentPosition();
        }
    }

    /// <summary>
    /// 親の座標に戻る処理
    /// </summary>
    /// <param name="moveSpeed"></param>
    protected void BackToParentPosition(float moveSpeed = 4f)
    {
        // The guard is removed at the end only if it wasn't already up, so a guard raised by
        // another routine survives.
        bool hasShowedTouchGurad = FadeManager.Instance.ShowsTouchGuard;
        FadeManager.Instance.ShowTouchGurad();
        Observable.FromCoroutine<Vector3>((observer) => MoveToPositionZero(observer, moveSpeed))
           .Subscribe((position) =>
           {
               transform.localPosition = position;
           }, () =>
           {
               canDrag = false;

               if (!hasShowedTouchGurad)
               {
                   FadeManager.Instance.RemoveTouchGurd();
               }

               if (isPut && onPutItemEvent != null)
               {
                   onPutItemEvent();
                   onPutItemEvent = null;
               }
           }).AddTo(this.gameObject);
    }

    /// <summary>
    /// ポジションの座標を戻す
    /// </summary>
    /// <param name="observer"></param>
    /// <returns></returns>
    private IEnumerator MoveToPositionZero(IObserver<Vector3> observer, float moveSpeed)
    {
        float animationTime = 0f;
        // Lerp is linear; with moveSpeed 4 the slide takes about a quarter second, and the last
        // frame snaps to zero.
        Vector3 startPos = transform.localPosition;
        Vector3 position = startPos;

        while (true)
        {
            position = Vector3.Lerp(startPos, Vector3.zero, animationTime);

            if (animationTime >= 1)
            {
                observer.OnNext(Vector3.zero);
                break;
            }
            else
            {
                observer.OnNext(position);
            }

            yield return null;
            animationTime += Time.deltaTime * moveSpeed;
        }

        observer.OnCompleted();
    }

    /// <summary>
    /// アイテムを再び置けるようにする
    /// </summary>
    public void RePutItem()
    {
        // Resets both flags so the next tap opens the get-item dialog again; the collider stays
        // disabled until that dialog's close callback enables it.
        isGotten = false;
        isPut = false;
        itemCollider.enabled = false;
    }
}
