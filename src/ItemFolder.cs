/*
 * Holds the inventory slots as a list of objects, where a slot counts as empty when it has no
 * children. One method reports whether any slot is empty; the other returns the first empty slot
 * in list order, or null when every slot is occupied.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemFolder : MonoBehaviour
{
    // アイテム入れフォルダのリスト
    [SerializeField]
    private List<GameObject> itemList = new List<GameObject>();

    /// <summary>
    /// 空のフォルダがあるかどうか
    /// 主にテスト用
    /// </summary>
    public bool isEmptyFolder()
    {
        int isAllFull = 0;

        foreach (var pannel in itemList)
        {
            if (pannel.transform.childCount == 0)
            {
                isAllFull++;
            }
        }

        return isAllFull > 0;   // 一つでも空きがあればtrue
    }

    /// <summary>
    /// 空のアイテムフォルダを返す
    /// </summary>
    /// <returns></returns>
    public GameObject GetEmptyFolder()
    {
        foreach (var folder in itemList)
        {
            if (folder.transform.childCount == 0)
            {
                return folder;
            }
        }

        return null;
    }
}
