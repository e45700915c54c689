/*
 * Asset that exposes the fade canvas prefab reference, read-only, through FadeCanvas.
 */
using UnityEngine;

[CreateAssetMenu]
public class FadeManagerItems :ScriptableObject{


    [SerializeField]
    GameObject fadeCanvas;
    public GameObject FadeCanvas{
        get{
            return fadeCanvas;
        }
    }
}
