/*
 * Drives a water-gun scene in which the demon, the angry man and the player react to touches. Each
 * touch handler raises the touch guard, registers a callback on an AnimationFinishedEvent and only
 * then plays the matching animation, so the callback is in place before the animation can finish.
 * Catching either character makes the demon show its losing sprite and sets the angry man off, and
 * shooting the player also sets him off. Shooting the angry man enables catching and, 0.3 seconds
 * later, hides the gun and lowers the guard. DemonClearAnimation reuses the catch animation but
 * with the winning sprite.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ゲームシーン3
/// </summary>
public class GameScene3 : GameScene
{
    #region 変数

    /// <summary>プレイヤーへの参照</summary>
    [SerializeField] private Player player;
    /// <summary>激おこ君への参照</summary>
    [SerializeField] private AngryMan angryMan;
    /// <summary>水のアニメーションに付けられたAnimationFinishedEvent</summary>
    [SerializeField] private AnimationFinishedEvent water;
    /// <summary>水のアニメーター</summary>
    [SerializeField] private Animator waterAnimator;
    /// <summary>ロックへの参照</summary>
    [SerializeField] private Image rock;
    /// <summary>水鉄砲</summary>
    [SerializeField] private Image waterGun;
    /// <summary>鬼</summary>
    [SerializeField] private Image demon;
    /// <summary>鬼が喜んでいる画像</summary>
    [SerializeField] private Sprite demonWinImage;
    /// <summary>鬼が負けた画像</summary>
    [SerializeField] private Sprite demonLoseImage;

    #endregion

    #region メソッド

    /// <summary>
    /// 激おこボーイがタップされた時の処理
    /// </summary>
    public void OnTouchAngryMan()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();
        demon.gameObject.SetActive(true);
        demon.GetComponent<AnimationFinishedEvent>().SetOnFinishedAnimationEvent(() =>
        {
            demon.sprite = demonLoseImage;
            StartCoroutine(angryMan.GetAngry());
        });
        demon.transform.GetComponent<Animator>().Play("CatchAngryman");
    }

    /// <summary>
    /// プレイヤーがタップされた時の処理
    /// </summary>
    public void OnTouchPlayer()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();
        demon.gameObject.SetActive(true);
        // Same flow as OnTouchAngryMan; only the animation state differs.
        demon.GetComponent<AnimationFinishedEvent>().SetOnFinishedAnimationEvent(() =>
        {
            demon.sprite = demonLoseImage;
            StartCoroutine(angryMan.GetAngry());
        });
        demon.transform.GetComponent<Animator>().Play("CatchPlayer");
    }

    /// <summary>
    /// プレイヤーを打つイベント処理
    /// </summary>
    public void OnShootPlayer()
    {
        StartCoroutine(OnShootPlayerAnimation());
    }

    /// <summary>
    /// プレイヤーを打つ前の時間コントロールが複雑なため一旦引っ張り出し、コルーチン化する
    /// </summary>
    private System.Collections.IEnumerator OnShootPlayerAnimation()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();
        water.gameObject.SetActive(true);
        // Turning 180 degrees around Y mirrors the gun, and the 180 unit shift moves it to match.
        // The shift is relative, so a gun at x = 100 ends at 280, and a second call would add
        // another 180.
        waterGun.rectTransform.eulerAngles = new Vector3(0, 180, 0);
        Vector2 gunPosition = waterGun.rectTransform.anchoredPosition;
        gunPosition.x += 180;
        waterGun.rectTransform.anchoredPosition = gunPosition;
        waterGun.gameObject.SetActive(true);
        // The half-second wait lets the gun and water show before the shot is set up.
        yield return new WaitForSeconds(0.5f);
        // 水クリア時の処理を設定
        water.SetOnFinishedAnimationEvent(() =>
        {
            StartCoroutine(angryMan.GetAngry());
        });

        waterAnimator.Play("ShootPlayer");
    }

    /// <summary>
    /// 激おこ君に水をかける時のイベント
    /// </summary>
    public void OnShootAngryMan()
    {
        StartCoroutine(OnShootAngryManAnimation());
    }

    /// <summary>
    /// 水をかけるための時間制御できないからコルーチン化
    /// </summary>
    /// <returns></returns>
    private System.Collections.IEnumerator OnShootAngryManAnimation()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();
        waterGun.gameObject.SetActive(true);
        water.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        // 水クリア時の処理を設定
        water.SetOnFinishedAnimationEvent(() =>
        {
            player.CanCatch = true;
            // Stops the rock and the angry man from taking touches once the player can be caught.
            rock.raycastTarget = false;
            angryMan.CanTouch = false;
            angryMan.PlayAngryAnimation();
            // Invoke finds the method by its string name, so renaming
            // OnFnishedShootAngryManAnimation without changing this string leaves the gun shown
            // and the guard up.
            Invoke("OnFnishedShootAngryManAnimation", 0.3f);
        });

        waterAnimator.Play("ShootAngryMan");
    }

    /// <summary>
    /// 水をかけた時のイベント処理
    /// </summary>
    private void OnFnishedShootAngryManAnimation()
    {
        waterGun.gameObject.SetActive(false);
        SingletonMonoBehaviour<FadeManager>.Instance.RemoveTouchGurd();
    }

    #endregion

    #region オーバーライド
    #region public

    /// <summary>
    /// 鬼のゲームクリア時の演出設定
    /// </summary>
    /// <returns></returns>
    public override float DemonClearAnimation()
    {
        demon.gameObject.SetActive(true);
        demon.GetComponent<AnimationFinishedEvent>().SetOnFinishedAnimationEvent(() =>
        {
            demon.sprite = demonWinImage;
        });
        demon.transform.GetComponent<Animator>().Play("CatchPlayer");
        // Reports 1 second to the caller as the clear animation's length.
        float animationTime = 1f;
        return animationTime;
    }

    #endregion
    #endregion
}
