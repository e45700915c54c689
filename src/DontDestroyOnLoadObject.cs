using UnityEngine;

public class DontDestroyOnLoadObject : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        // The object survives scene loads; putting it in a scene that is loaded again makes
        // duplicates.
        DontDestroyOnLoad(this.gameObject);
	}
}
