/*
 * Plays a failure sequence with the touch guard up. It pulses the object between x and y scale 1.3
 * and normal scale every 0.3 seconds, holds the last enlarged frame for half a second and then
 * fails the stage through GameScene on the main camera.
 */
using System.Collections;
using UnityEngine;

public class Monster : MonoBehaviour {

    public IEnumerator GetAngry()
    {
        FadeManager.Instance.ShowTouchGurad();
        yield return new WaitForSeconds(0.3f);
        transform.localScale = new Vector3(1.3f, 1.3f);

        yield return new WaitForSeconds(0.3f);
        transform.localScale = Vector3.one;

        yield return new WaitForSeconds(0.3f);
        transform.localScale = new Vector3(1.3f, 1.3f);

        yield return new WaitForSeconds(0.3f);
        transform.localScale = Vector3.one;

        yield return new WaitForSeconds(0.3f);
        transform.localScale = new Vector3(1.3f, 1.3f);

        yield return new WaitForSeconds(0.5f);
        Camera.main.transform.GetComponent<GameScene>().GameFailed();
    }
}
