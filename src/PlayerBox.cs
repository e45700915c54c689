/*
 * A box that opens only after enough taps, showing a cracked sprite on the first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerBox : Box {
    [SerializeField]
    private Sprite crackBoxSprite; // ひび

    [SerializeField]
    private int openTouchCount;
    private int touchedCount;

    public override void OnPointerDown(PointerEventData eventData) // タッチ時の挙動
    {
        // タッチが可能かつ開いていなかったら開くようにする
        if (canTouch && !isOpend) {
            // 規定回数のタッチがされたら開くようにする処理
            if (openTouchCount == touchedCount) {
                isOpend = true;
                boxImage.sprite = opendBoxSprite;

                if (contents) {
                    contents.SetActive(true);
                }
            } else {
                // Example: with openTouchCount 3, taps one to three only count (the first cracks
                // the box) and the fourth opens it; with 0 the first tap opens it.
                touchedCount++;

                if (touchedCount == 1) {
                    boxImage.sprite = crackBoxSprite;
                }
            }
        }
    }
}
