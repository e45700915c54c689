/*
 * An item tray that hides a monster. A correct item fires the put event while putting is allowed,
 * whereas a wrong item or a touch opens the box and releases the monster.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonsterBox : ItemTrayBase {
    [SerializeField]
    private Image boxImage;
    [SerializeField]
    private Sprite opendBoxSprite;
    [SerializeField]
    private Monster monster;

    public override void OnPutItem() // アイテムを置いた時、正解ならばEvent発火
    {
        if (CanPutItem) {
            if (itemPutEvent != null) {
                itemPutEvent.Invoke();
            }
        }
    }

    public override void OnPutWrongItem(ItemBase.ItemKind itemKind) // アイテムを置いた時、不正解ならば箱が開いてモンスター発火
    {
        Debug.Log("間違ったアイテムを置いた_アイテム番号:" + itemKind.ToString());

        if (CanPutWrongItem) {
            // Cleared first so that later wrong items cannot open it again.
            CanPutWrongItem = false;
            AppearMonster();
        }
    }

    public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData) // タッチ時、箱が空いてモンスター発火
    {
        if (canTouch) {
            canTouch = false;
            AppearMonster();
        }
    }

    public void AppearMonster() {
        boxImage.sprite = opendBoxSprite;

        // The monster is optional; without one the box only shows its opened sprite.
        if (monster) {
            monster.gameObject.SetActive(true);

            StartCoroutine(monster.GetAngry());
        }
    }
}
