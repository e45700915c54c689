/*
 * Blocks input with the touch guard, plays the anger animation from its start, waits one second
 * and then fails the stage through the GameScene on the main camera. The stop method switches the
 * animator to the AngryMan state.
 */
using System.Collections;
using UnityEngine;

public class AngryMan : ItemTrayBase
{
    [SerializeField]
    Animator angryManAnimator;

    /// <summary>
    /// 怒る！
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetAngry()
    {
        FadeManager.Instance.ShowTouchGurad();
        PlayAngryAnimation();
        yield return new WaitForSeconds(1f);
        Camera.main.transform.GetComponent<GameScene>().GameFailed();
    }

    /// <summary>
    /// アニメーションを再生します。
    /// </summary>
    public void PlayAngryAnimation()
    {
        // Layer 0 and normalized time 0 restart the clip even if it is already playing.
        angryManAnimator.Play("GetAngry", 0, 0);
    }

    /// <summary>
    /// 怒りオヤジのアニメーションを止めます。
    /// </summary>
    public void StopAngryAnimation()
    {
        angryManAnimator.Play("AngryMan");
    }
}
