/*
 * On a tap before the item is picked up, destroys the assigned flexibleClickArea object and then
 * runs the base pick-up handler.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FlexibleClickAreaItem : ItemBase
{
    //取ったらタンスの中を見れないようにするために必要なオブジェクト
    [SerializeField] GameObject flexibleClickArea;

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (!isGotten)
        {
            Destroy(flexibleClickArea);
        }

        base.OnPointerDown(eventData);
    }

}
