/*
 * Single scene-wide controller for a full-screen fade layer, a touch guard and a dialog layer. The
 * fade plays Animator states, and its stored callback runs once when OnFinishedFadeIn or
 * OnFinishedFadeOut is called at the end of the animation. Dialogs are GameObjects parented under
 * one panel. Coroutines either pop them in by scale, fade the panel's backdrop in, or fade the
 * whole layer out and then destroy them. The public Shows* and PlayingDialogAnimation flags let
 * callers see what is currently on screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


/// <summary>
/// フェードマネージャー。トランジション演出とダイアログを管理
/// </summary>
public class FadeManager :SingletonMonoBehaviour<FadeManager>{
    /// <summary>
    /// A private constructor keeps other code from creating an instance with new.
    /// </summary>
    private FadeManager() {
    }

    /// <summary>
    /// Set by CutInDialog, PopUpDialog and FadeInAnimationDialog; cleared by RemoveDialog and by
    /// either fade-out completion path.
    /// </summary>
    public bool ShowsDialog{
        private set;
        get;
    }
    /// <summary>
    /// True while a dialog pop-up, backdrop fade-in or fade-out is running; each of those paths
    /// clears it when it reaches its end.
    /// </summary>
    public bool PlayingDialogAnimation{
        private set;
        get;
    }
    /// <summary>
    /// Set by FadeIn and CatInFade. FadeOut does not clear it; only OnFinishedFadeOut or EraseFade
    /// does.
    /// </summary>
    public bool ShowsFade{
        private set;
        get;
    }
    /// <summary>
    /// Mirrors the active state of the touch guard panel, as changed through ShowTouchGurad and
    /// RemoveTouchGurd.
    /// </summary>
    public bool ShowsTouchGuard{
        private set;
        get;
    }

    [SerializeField]
    Image touchGurdPanel;
    /// <summary>
    /// Parent of every dialog added by AddDialog. Its color is the dialog backdrop, and
    /// deactivating it hides all dialogs at once.
    /// </summary>
    [SerializeField]
    Image dialogPanel;
    /// <summary>
    /// Alpha of the whole dialog layer. The fade-out coroutine drives it from 1 to 0, then sets it
    /// back to 1.
    /// </summary>
    [SerializeField]
    CanvasGroup dialogCanvasGroup;
    [SerializeField]
    CanvasGroup fadeCanvasGroup;
    /// <summary>
    /// Plays the states named FadeIn and FadeOut. Callbacks stored by those methods run only when
    /// the matching OnFinished method is called.
    /// </summary>
    [SerializeField]
    Animator fadeAnimator;
    [SerializeField]
    Animator dialogAnimator;

    /// <summary>
    /// Captured in Awake from the panel's initial color, before any caller changes it, so
    /// ResetDialogBackGroundColor can restore it.
    /// </summary>
    Color defaultDialogBackgroundColor;
    /// <summary>
    /// One slot shared by FadeIn and FadeOut: a new call replaces a callback that has not run yet.
    /// </summary>
    UnityAction onFinidhedFadeEvent;
    UnityAction onFinishedDialogFadeEvent;

    /// <summary>
    /// Base color for the FadeInAnimationDialog backdrop; only its RGB is used. Awake copies the
    /// main camera's background color into it, and being public it can be replaced afterwards.
    /// </summary>
    public Color fadeInAnimationDialogColor;

    /// <summary>
    /// base.Awake runs first so the singleton setup is done before this object reads its
    /// references; Camera.main must exist at this point.
    /// </summary>
    protected override void Awake(){
        base.Awake();
        defaultDialogBackgroundColor = dialogPanel.color;
        fadeInAnimationDialogColor = Camera.main.backgroundColor;
        // Removes the dialog Animator component; every dialog animation in this class is driven by
        // coroutines instead.
        Destroy(dialogAnimator);
    }

    /// <summary>
    /// ダイアログの背景色をセットします。
    /// </summary>
    /// <param name="color">Color.</param>
    public void SetDialogBackGroundColor(Color color){
        dialogPanel.color = color;
    }
    /// <summary>
    /// ダイアログの背景色をデフォルトに戻す
    /// </summary>
    public void ResetDialogBackGroundColor(){
        dialogPanel.color = defaultDialogBackgroundColor;
    }
    /// <summary>
    /// ダイアログのレイキャスト設定
    /// </summary>
    /// <param name="enabled">If set to <c>true</c>,raycast target is enabled.</param>
    public void SetDialogRaycastTarget(bool enabled){
        dialogPanel.raycastTarget = enabled;
    }
    /// <summary>
    /// ダイアログを表示する
    /// </summary>
    /// <param name="dialog">Dialog.</param>
    public void AddDialog(GameObject dialog){
        // Passing false keeps the dialog's local layout relative to the panel rather than its
        // world position. This neither activates the panel nor sets ShowsDialog.
        dialog.transform.SetParent(dialogPanel.rectTransform,false);
    }
    /// <summary>
    /// ダイアログを見えなくします
    /// </summary>
    public void RemoveDialog(){
        // Hides the panel, clears the flag and destroys every child dialog.
        dialogPanel.gameObject.SetActive(false);
        ShowsDialog = false;
        RemoveDialogItems();
    }
    /// <summary>
    /// ダイアログをいったん見えなくして、すぐに違うダイアログを出す
    /// </summary>
    /// <param name="dialog">Dialog.</param>
    public void ChangeDialog(GameObject dialog){
        // Keeps the panel active and the flags unchanged, swapping only the content. Destroy is
        // deferred to the end of the frame, so the old dialog still exists beside the new one for
        // this frame.
        RemoveDialogItems();
        AddDialog(dialog);
    }

    void RemoveDialogItems(){
        // Destroy is deferred, so enumerating the children while destroying them does not skip
        // any.
        foreach(Transform child in dialogPanel.transform){
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// ダイアログを表示します。
    /// </summary>
    public void CutInDialog(){
        ShowsDialog = true;
        dialogPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// ダイアログのフェードイン。呼ばれるとエラーログを出力します
    /// </summary>
    public void FadeInDialog(UnityAction onFinished = null){
        Debug.LogError("フェードインダイアログが呼ばれました。");


    }
    /// <summary>
    /// ダイアログフェードイン完了メソッド。アニメーションイベントから呼ばれます
    /// </summary>
    public void OnFinidhedFadeInDialog(){
        // Runs the pending callback once and clears it, so a repeated event cannot fire it twice.
        if(onFinishedDialogFadeEvent != null){
            onFinishedDialogFadeEvent();
            onFinishedDialogFadeEvent = null;
        }
        PlayingDialogAnimation = false;
    }

    /// <summary>
    /// ダイアログフェードアウト処理
    /// </summary>
    public void FadeOutDialog(UnityAction onFinidhed = null){
        // The callback runs after the one-second fade, once the dialog has been removed.
        FadeOutDialogManual(onFinidhed);
    }
    /// <summary>
    /// ダイアログフェードアウト終了メソッド。アニメーションイベントから呼ばれます。
    /// </summary>
    public void OnFinishedFadeOutDialog(){
        // Hides and clears everything before the callback runs, so a callback that opens another
        // dialog is not undone.
        dialogPanel.gameObject.SetActive(false);
        RemoveDialog();
        ShowsDialog = false;
        PlayingDialogAnimation = false;
        if(onFinishedDialogFadeEvent != null){
            onFinishedDialogFadeEvent();
            onFinishedDialogFadeEvent = null;
        }
    }


    /// <summary>
    /// タッチガード処理
    /// </summary>
    public void ShowTouchGurad(){
        ShowsTouchGuard = true;
        touchGurdPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// タッチガードを削除する
    /// </summary>
    public void RemoveTouchGurd(){
        touchGurdPanel.gameObject.SetActive(false);
        ShowsTouchGuard = false;
    }

    /// <summary>
    /// フェードを発火する
    /// </summary>
    public void FadeIn(UnityAction onFinished = null){
        // The flag is set and the fade layer activated before the animation starts; playing from
        // normalized time 0 restarts the state even if it is already playing.
        ShowsFade = true;

        fadeCanvasGroup.gameObject.SetActive(true);
        onFinidhedFadeEvent = onFinished;
        fadeAnimator.Play("FadeIn",0,0.0f);
    }
    /// <summary>
    /// フェードイン完了処理
    /// </summary>
    public void OnFinishedFadeIn(){
        // ShowsFade stays true here, because the fade layer remains up until FadeOut completes or
        // EraseFade runs.
        if(onFinidhedFadeEvent != null){
            onFinidhedFadeEvent();
            onFinidhedFadeEvent = null;
        }
    }

    /// <summary>
    /// フェードアウト処理
    /// </summary>
    public void FadeOut(UnityAction onFinished = null){
        // This does not activate the fade layer, so it expects one left up by FadeIn or CatInFade.
        onFinidhedFadeEvent = onFinished;
        fadeAnimator.Play("FadeOut",0,0.0f);
    }
    /// <summary>
    /// フェードアウト完了処理
    /// </summary>
    public void OnFinishedFadeOut(){
        // The layer is hidden before the callback, but ShowsFade is cleared only after it, so the
        // callback still sees it as true.
        fadeCanvasGroup.gameObject.SetActive(false);
        if(onFinidhedFadeEvent != null){
            onFinidhedFadeEvent();
            onFinidhedFadeEvent = null;
        }

        ShowsFade = false;
    }
    /// <summary>
    /// 即座にフェード画面を表示します
    /// </summary>
    public void CatInFade(){
        // Shows the layer fully opaque at once, without the animator and without any callback.
        ShowsFade = true;
        fadeCanvasGroup.alpha = 1.0f;
        fadeCanvasGroup.gameObject.SetActive(true);
    }
    /// <summary>
    /// フェード画面を消去します
    /// </summary>
    public void EraseFade(){
        // The opposite of CatInFade: zero alpha, inactive layer, flag off, and no callback.
        fadeCanvasGroup.alpha = 0.0f;
        fadeCanvasGroup.gameObject.SetActive(false);
        ShowsFade = false;
    }


    /// <summary>
    /// ダイアログをポップアップします。
    /// </summary>
    public void PopUpDialog(GameObject dialog){
        // Scale is zeroed before parenting so the dialog never appears at full size for a frame;
        // the layer alpha is forced to 1 whatever state it was left in.
        ShowsDialog = true;
        dialog.transform.localScale = Vector3.zero;
        AddDialog(dialog);
        dialogCanvasGroup.alpha = 1.0f;
        dialogPanel.gameObject.SetActive(true);
        StartCoroutine(PopUpDialogCoroutine(dialog));
    }
    IEnumerator PopUpDialogCoroutine(GameObject dialog){
        PlayingDialogAnimation = true;

        // With speed 4 the scale reaches full size after 0.25 s. For example, at 0.1 s the value
        // is 0.4, so the scale is 0.4; Lerp clamps values past 1.
        float popUpSpeed = 4.0f;
        float startTime = Time.time;
        float currentTime = Time.time;
        while(true){
            currentTime = (Time.time - startTime)*popUpSpeed;
            dialog.transform.localScale = Vector3.Lerp(Vector3.zero,Vector3.one,currentTime);
            // Snaps to exactly one so the frame-time steps leave no rounding.
            if(currentTime >= 1.0f){
                dialog.transform.localScale = Vector3.one;
                PlayingDialogAnimation = false;
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// ダイアログを表示します。
    /// </summary>
    public void FadeInAnimationDialog(GameObject dialog){
        // Parents the dialog, gives the backdrop the fade color at alpha 0, shows the panel, then
        // fades the alpha up to 0.9. The panel keeps this color until ResetDialogBackGroundColor
        // is called.
        AddDialog(dialog);
        Color backgroundColor = fadeInAnimationDialogColor;
        SetDialogBackGroundColor(new Color(backgroundColor.r,backgroundColor.g,backgroundColor.b,0.0f));
        CutInDialog();
        StartCoroutine(FadeInDialogCoroutine(new Color(backgroundColor.r,backgroundColor.g,backgroundColor.b,0.9f)));
    }

    IEnumerator FadeInDialogCoroutine(Color color){
        PlayingDialogAnimation = true;

        // Speed 2 brings the alpha to its target at 0.5 s, but the loop ends only at 1 s. For
        // example, at 0.25 s the alpha is 0.9 × 0.5 = 0.45.
        float fadeSpeed = 2.0f;
        float alpha = color.a;
        float startTime = Time.time;
        while(true){
            dialogPanel.color = new Color(color.r,color.g,color.b,Mathf.Lerp(0.0f,alpha,(Time.time - startTime)*fadeSpeed));
            if(Time.time - startTime >= 1.0f){
                dialogPanel.color = color;
                PlayingDialogAnimation = false;
                break;
            }
            yield return null;
        }
    }
    /// <summary>
    /// ダイアログフェードアウト処理
    /// </summary>
    void FadeOutDialogManual(UnityAction onFinidhed = null){
        // The flag is set before the coroutine starts, so callers see it in the same frame.
        PlayingDialogAnimation = true;
        StartCoroutine(FadeOutDialogManualCoroutine(onFinidhed));
    }

    IEnumerator FadeOutDialogManualCoroutine(UnityAction onFinished){
        float startTime = Time.time;
        while(true){
            // Alpha falls linearly over one second; for example, at 0.3 s it is 0.7.
            dialogCanvasGroup.alpha = Mathf.Lerp(1.0f,0.0f,(Time.time - startTime));
            if(Time.time - startTime >= 1.0f){
                dialogPanel.gameObject.SetActive(false);
                // Alpha and the flags are reset before onFinished runs, so a dialog it opens
                // keeps its own.
                RemoveDialog();
                dialogCanvasGroup.alpha = 1.0f;
                ShowsDialog = false;
                PlayingDialogAnimation = false;
                if(onFinished != null){
                    onFinished();
                }
                break;
            }
            yield return null;
        }
    }
}
