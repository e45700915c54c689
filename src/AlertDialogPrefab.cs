/*
 * Asset that holds a reference to an alert dialog prefab and exposes it read-only.
 */
using UnityEngine;

[CreateAssetMenu]
public class AlertDialogPrefab : ScriptableObject
{
    [SerializeField]
    private GameObject alertDialog;

    public GameObject AlertDialog
    {
        get { return alertDialog; }
    }
}
