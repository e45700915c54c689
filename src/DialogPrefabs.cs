using UnityEngine;

/// <summary>
/// ダイアログアセットの参照。
/// </summary>
[CreateAssetMenu]
public class DialogPrefabs:ScriptableObject{
    /// <summary>
    /// Assigned in the inspector; the getter returns it as stored, possibly null.
    /// </summary>
    [SerializeField]
    GameObject dialogPrefab;
    /// <summary>
    /// ダイアログのプレハブ参照
    /// </summary>
    /// <value>The dialog prefab.</value>
    public GameObject DialogPrefab {
        get {
            return dialogPrefab;
        }
    }

}
