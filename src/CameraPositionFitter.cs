/*
 * At Start, moves this object to the serialized local position, but only when the device type is
 * iPhoneX.
 */
using UnityEngine;

/// <summary>
/// カメラの位置を動かす
/// </summary>
public class CameraPositionFitter : MonoBehaviour{
    [SerializeField]
    Vector3 targetPosition = Vector3.zero;

    void Start(){
        if(Constants.CurrentDeviceType == Constants.DeviceType.iPhoneX){
            gameObject.transform.localPosition = targetPosition;
        }
    }
}
