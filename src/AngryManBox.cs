/*
 * Opens a box on the first tap while touch is allowed, as Box does. When contents exist, it also
 * hides the shadow if one is assigned, shows the contents and starts their AngryMan anger
 * coroutine, which ends the stage in failure.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AngryManBox : Box
{
    //怒っている人の影
    [SerializeField]
    GameObject angryManShadow;

    /// <summary>
    /// ボックスをタップした時のイベント
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnPointerDown(PointerEventData eventData)
    {
        if (canTouch)
        {
            if (!isOpend)
            {
                // Setting the flag first turns every later tap into a no-op.
                isOpend = true;
                boxImage.sprite = opendBoxSprite; //ボックスのオープン画像を設定

                //コンテンツがあったら表示する
                if (contents)
                {
                    if (angryManShadow)
                    {
                        angryManShadow.SetActive(false);
                    }

                    contents.SetActive(true);
                    // The contents must carry an AngryMan component, or GetComponent returns null
                    // and the call throws.
                    StartCoroutine(contents.GetComponent<AngryMan>().GetAngry());
                }
            }           
        }
    }
}
