/*
 * Asset that gathers the game's dialog prefabs set in the Inspector and exposes them as read-only
 * properties.
 */
using UnityEngine;

/// <summary>
/// ゲーム中のアプリのダイアログプレハブプロパティの参照。
/// </summary>
[CreateAssetMenu]
public class GameDialogPrefabs :ScriptableObject{
    [SerializeField]
    GameObject ruleDialog;
    [SerializeField]
    GameObject countDownDialog;
    [SerializeField]
    GameObject speedUpDialog;
    [SerializeField]
    GameObject resultDialog;
    /// <summary>
    /// This is a separate AlertDialogPrefab asset rather than a GameObject; the AlertDialog
    /// property forwards to its AlertDialog member.
    /// </summary>
    [SerializeField]
    AlertDialogPrefab alertDialog;
    public GameObject RuleDialog {
        get {
            return ruleDialog;
        }
    }

    public GameObject CountDownDialog {
        get {
            return countDownDialog;
        }
    }

    public GameObject SpeedUpDialog {
        get {
            return speedUpDialog;
        }
    }

    public GameObject ResultDialog{
        get{
            return resultDialog;
        }
    }
    public GameObject AlertDialog {
        get {
            // Resolved through the nested asset on each read, so changing that asset's prefab
            // changes what this returns.
            return alertDialog.AlertDialog;
        }
    }

}
