/*
 * Singleton base for components placed in a scene: Instance finds the first loaded object of type
 * T on demand, and logs a warning and returns null when none exists. Awake registers the first
 * instance and destroys the whole GameObject of any later duplicate.
 */
using UnityEngine;

/// <summary> 継承シングルトンクラス  </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
    protected static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T) FindObjectOfType(typeof (T));

                if (instance == null)
                {
                    Debug.LogWarning(typeof (T) + "is nothing");
                }
            }
            return instance;
        }
    }


	//--------------------------------------------------------------------------------
    // Use this for initialization
	protected virtual void Awake ()
	{
		CheckInstance();
	}

    protected virtual bool CheckInstance()
    {
        //this のほうが新しいインスタンスだったら消す
		if (instance == null) {
			instance = (T)this;
            return true;
        }

        if (Instance == this)
        {
            return true;
        }

        // Destroys the GameObject, not just this component, so everything else on a duplicate
        // object goes too.
        Destroy(gameObject);
        return false;
    }
}
