using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Keyed pool holding at most one inactive GameObject per key: Return deactivates the object,
/// detaches it from its parent and stores it unless the key is already held, and Rent removes and
/// reactivates it or gives null.
/// </summary>
public class ObjectPool<T>
{
	Dictionary<T, GameObject> objectDic = new Dictionary<T, GameObject>();

	public bool hasObject(T key)
	{
		return objectDic.ContainsKey(key);
	}

	public GameObject Rent(T key)
	{
		if (objectDic.ContainsKey(key))
		{
			GameObject obj = objectDic[key];
			objectDic.Remove(key);
			obj.SetActive(true);
			return obj;
		}
		return null;
	}

	public void Return(GameObject obj, T key)
	{
		// If the key is already taken, the passed object is left as it is, still active and
		// parented.
		if (!objectDic.ContainsKey(key))
		{
			objectDic.Add(key, obj);
			obj.SetActive(false);
			obj.transform.parent = null;
		}
	}
}       
