/*
 * An item that must be shaken inside its tray before it counts as put. Contact with a tray that
 * accepts this kind and allows putting records that tray. Dragging then starts a shake from the
 * current spot, and every move of more than 220 units counts as a shake. After enough shakes the
 * item shows its final sprite, and releasing it parents it to the tray and hands over the tray's
 * OnPutItem. An unfinished release restores the first sprite.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

public class ShakeItem : ItemBase
{
    [SerializeField] private Sprite shakedImageA;
    [SerializeField] private Sprite shakedImageB;
    [SerializeField] private Sprite shakedImageC;

    private readonly Vector2 NonShakePosition = new Vector2(-1f, -1f);
    private readonly float ShakeDistance = 220;
    private Vector2 shakeBeganPosition;

    private int shakeCount;

    private bool hasShaked;

    private RectTransform rectTransform;
    private Image itemImage;

    protected override void Start() {
        base.Start();
        itemImage = GetComponent<Image>();
        rectTransform = GetComponent<RectTransform>();

        shakeBeganPosition = NonShakePosition;
    }

    protected override void SetOnContactItemTrayEvent() {
        // アイテム入れに入っているかつタッチ可能かつ置けるアイテム種類だったら処理する
        this.OnTriggerEnter2DAsObservable()
            .Where(collider => {
                var tray = collider.gameObject.GetComponent<ItemTrayBase>();
                return tray.CanPutItemKind==currentItemKind && tray.CanPutItem;
            })
            .Subscribe(collider => {
                itemTray = collider.transform;
            })
            .AddTo(gameObject);
    }

    public override void OnDrag(PointerEventData eventData) {
        if (isGotten && !isPut) {
            rectTransform.position = eventData.position;
            Vector2 position = rectTransform.anchoredPosition;
            // The item sits 150 units above the pointer in anchored space.
            position.y += 150;
            rectTransform.anchoredPosition = position;

            // シェイク位置がセットされていた時は実行
            if (shakeBeganPosition != NonShakePosition) {
                // シェイク開始位置と現在位置が一定距離離れていた時実行
                if (Vector2.Distance(shakeBeganPosition, rectTransform.anchoredPosition) > ShakeDistance) {
                    shakeCount++;
                    Debug.Log("シェイク");

                    // Shakes one to six each restart from the current point, and shake three shows
                    // sprite B. The seventh sets hasShaked and sprite C, and does so only once.
                    if (shakeCount > 6) {
                        if (!hasShaked) {
                            Debug.Log("クリア");
                            hasShaked = true;
                            itemImage.sprite = shakedImageC;
                        }
                    } else {
                        shakeBeganPosition = rectTransform.anchoredPosition;
                        if (shakeCount == 3) {
                            itemImage.sprite = shakedImageB;
                        }
                    }
                }
            }
            // 箱に入っている時はシェイク位置をセットする
            else if (itemTray && shakeBeganPosition == NonShakePosition) {
                // The start point is taken on the first drag after a tray has been recorded.
                shakeBeganPosition = rectTransform.anchoredPosition;
            }
        }
    }

    public override void OnEndDrag(PointerEventData eventData) {
        if (!isPut) {
            if (hasShaked) {
                // itemTray is still set here because it is cleared only after this branch.
                transform.parent = itemTray;
                isPut = true;

                onPutItemEvent = itemTray.GetComponent<ItemTrayBase>().OnPutItem; // シェイク完了処理を設定
            } else {
                // シェイク中断
                itemImage.sprite = shakedImageA;
            }

            // Every release resets the shake state, so an interrupted shake starts again from zero
            // on the next drag.
            shakeBeganPosition = NonShakePosition;
            itemTray = null;
            shakeCount = 0;
            BackToParentPosition(4f);
        }
    }
}
