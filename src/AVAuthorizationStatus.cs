/// <summary>
/// Values are pinned to 0–3. An int outside that range still casts to this type but matches no
/// member.
/// </summary>
public enum AVAuthorizationStatus : int
{
    /// <summary>
    /// The user has not yet been asked for permission to perform an operation.
    /// </summary>
    NotDetermined = 0,

    /// <summary>
    /// The client is not authorized to perform an operation. The user cannot change
    /// this app’s status, possibly due to active restrictions such as parental controls
    /// being in place.
    /// </summary>
    Restricted = 1,

    /// <summary>
    /// The client is not authorized to perform an operation. The user explicitly denied
    /// access to the object.
    /// </summary>
    Denied = 2,

    /// <summary>
    /// The client is authorized to perform the related operation;
    /// </summary>
    Authorized = 3
}
