/*
 * A box that can be dragged along the axes its flags enable, and can be set to become draggable
 * only once opened. Moving it further than canDragDistance from originalPosition fires
 * onFinishedDragEvent once and ends dragging. originalPosition is taken in Start and retaken when
 * the box opens with canDragAfterOpend, so the distance is then measured from the spot where it
 * opened.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class MoveableBox : Box, IDragHandler
{
    [SerializeField] private bool canDrag;
    // 移動可能な距離
    [SerializeField] private float canMoveThreshold;
    // 移動可能な方向
    [SerializeField] private bool canMoveUp, canMoveDown, canMoveRight, canMoveLeft;

    /// <summary>
    /// A positive value arms the finish check; DragInvalidValue (-1) turns it off.
    /// </summary>
    [SerializeField] private float canDragDistance = -1;
    private const int DragInvalidValue = -1;
    // 開いた後にドラッグ可能にするか
    [SerializeField] private bool canDragAfterOpend;

    [SerializeField] private UnityEvent onFinishedDragEvent;

    private Vector3 originalPosition;

    public bool CanDrag {
        get { return canDrag; }            
        set { canDrag = value; }
    }

    public UnityEvent OnFinishedDragEvent {
        get { return onFinishedDragEvent; }
    }

    protected override void Start() {
        base.Start();
        originalPosition = transform.position;
    }

    public override void OnPointerDown(PointerEventData eventData) // タッチ時の挙動
    {
        if (canTouch && !isOpend) {
            isOpend = true;
            boxImage.sprite = opendBoxSprite;

            if (contents) {
                contents.SetActive(true);
            }

            if (canDragAfterOpend) {
                canDrag = true;
                originalPosition = transform.position;
            }
        }
    }


    // Moveableオブジェクト呼び出し
    public virtual void OnDrag(PointerEventData eventData) {
        // 規定の距離を動かされたらドラッグ完了イベントを発火する
        if (canDragDistance > 0 && Vector3.Distance(originalPosition, transform.position) > canDragDistance) {
            // The check uses the position left by earlier drag calls, so the event fires on the
            // call after the box passes the limit.
            onFinishedDragEvent.Invoke();

            // 複数回動かされないようにする
            canDragDistance = DragInvalidValue;
            canDrag = false;
        }

        // ドラッグ不可時は処理しない
        if (!canDrag || Vector2.Distance(eventData.pressPosition, eventData.position) <= canMoveThreshold) return;

		// 下移動
		if (canMoveDown && eventData.delta.y < 0) {
			// Movement starts only once the pointer is more than canMoveThreshold from where it
			// was pressed. Each direction is then checked on its own: with only canMoveDown set, a
			// delta of (5, -3) lowers the box by 3 and ignores the x part.
			var position = transform.position;
			position.y += eventData.delta.y;
			transform.position = position;
		}
		// 上移動
		if (canMoveUp && eventData.delta.y > 0) {
			var position = transform.position;
			position.y += eventData.delta.y;
			transform.position = position;
		}
		// 右移動
		if (canMoveRight && eventData.delta.x > 0) {
			var position = transform.position;
			position.x += eventData.delta.x;
			transform.position = position;
		}
		// 左移動
		if (canMoveLeft && eventData.delta.x < 0) {
			var position = transform.position;
			position.x += eventData.delta.x;
			transform.position = position;
		}
    }
}
