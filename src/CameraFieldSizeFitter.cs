/*
 * At Start, sets the target camera's field of view to the serialized value, but only when the
 * device type is iPhoneX.
 */
using UnityEngine;

/// <summary>
/// カメラの画角をいじる
/// </summary>
public class CameraFieldSizeFitter : MonoBehaviour{
    [SerializeField]
    Camera targetCamera;
    [SerializeField]
    float fieldOfView = 60.0f;

    void Start(){
        if(Constants.CurrentDeviceType == Constants.DeviceType.iPhoneX){
            targetCamera.fieldOfView = fieldOfView;
        }
    }
}
