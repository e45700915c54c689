/*
 * Deactivates the GameObject it is attached to as soon as it awakes.
 */
using UnityEngine;

/// <summary>
/// Androidには利用できないObject
/// </summary>
public class AndroidInvalidItem : MonoBehaviour {
    private void Awake()
    {
        gameObject.SetActive(false);
    }
}
