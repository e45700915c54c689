/*
 * Lazy singleton base for components that need not be placed in a scene: the first read of
 * Instance with none present creates a GameObject named after the type, adds T to it and marks it
 * DontDestroyOnLoad so it survives scene loads.
 */
using UnityEngine;

/// <summary>シーンに配置されていないオブジェクトについても存在させる場合はこのクラスを継承して使用します。</summary>
public class CreateObjectSingletonBehaviour<T> : MonoBehaviour where T : CreateObjectSingletonBehaviour<T>
{
    protected static T _instance;
    /// <summary>インスタンスの取得。初回アクセス時はGameObjectを生成する</summary>
    public static T Instance
    {
        get
        {
            if(_instance == null)
            {
                var obj = new GameObject("_" + typeof(T) + "_");
                _instance = obj.AddComponent<T>();
                DontDestroyOnLoad(obj);
            }
            return _instance;
        }
    }
}
