/*
 * Android platform calls made through Unity's Java bridge: a system share chooser, posting URLs
 * for messaging and social apps with a store fallback, audio focus and volume queries, toasts,
 * WebView cache clearing and native alert dialogs. Most calls go through one plugin Java class
 * whose static methods report success as 1; the rest reach system services through UnityPlayer's
 * current activity. For alert dialogs, the button callbacks and texts are cached.
 * OnApplicationPause dismisses a showing dialog and shows it again on resume. Button clicks and
 * cancels clear the cache and the showing flag.
 */
using UnityEngine;
using UnityEngine.Events;


public class NativePlugins:SingletonMonoBehaviour<NativePlugins> {

    /// <summary>
    /// Always takes the Android intent path: the url is appended to the text, and imagePath is
    /// shared as a file.
    /// </summary>
    public void Share(string message, string url, string imagePath) {
        ShareToAndroidViaOnlyUnity(message, url, imagePath);
    }

    /// <summary>
    /// Proxy implementing Android's OnAudioFocusChangeListener. Java calls its methods by name, so
    /// onAudioFocusChange and toString must keep these exact lowercase names.
    /// </summary>
    private class AudioFocusListener : AndroidJavaProxy {
        /// <summary>
        /// Starts true, so the app counts as holding focus until Android reports a change.
        /// </summary>
        private bool m_HasAudioFocus = true;

        public AudioFocusListener()
            : base("android.media.AudioManager$OnAudioFocusChangeListener") {
        }

        public bool HasAudioFocus {
            get {
                return m_HasAudioFocus;
            }
        }

        public void onAudioFocusChange(int focus) {
            // Android focus losses are negative and gains positive, so any kind of loss, including
            // a transient or duck loss, sets this false.
            m_HasAudioFocus = focus >= 0;
        }

        /// <summary>
        /// Answers Java-side toString calls on the proxy with a fixed label.
        /// </summary>
        public string toString() {
            return "MyAwesomeAudioListener";
        }
    }

    /// <summary>
    /// Created only by InitAndroidAudioFocusListener, which must run before IsOtherAudioPlaying is
    /// used on Android.
    /// </summary>
    private AudioFocusListener m_FocusListener;

    public void PostToLineWithText(string message) {
        // The message is percent-encoded so spaces and symbols survive inside the URL.
        string url = "line://msg/text/" + WWW.EscapeURL(message);

        // The plugin returns 1 when an app accepted the scheme; otherwise the app's store page is
        // opened.
        if (!LaunchAppWithUrlScheme(url)) {
            Application.OpenURL("https://play.google.com/store/apps/details?id=jp.naver.line.android");
        }
    }

    public void PostToLineWithImage(string imagePath) {
    }

    public bool IsOtherAudioPlaying() {
        // Stays -1 off Android, so the result there is false. On Android, losing focus gives 1,
        // which returns true.
        int isOtherMusic = -1;
        if (Application.platform == RuntimePlatform.Android) {
            isOtherMusic = m_FocusListener.HasAudioFocus ? 0 : 1;
        }

        return isOtherMusic == 1;
    }

    public void PostToTwitterWithText(string message) {
        
        string url = "twitter://post?message=" + WWW.EscapeURL(message);

        if (!LaunchAppWithUrlScheme(url)) {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.twitter.android");
        }
    }
    /// <summary>
    /// Unlike PostToTwitterWithText, this checks by package name first and then opens the URL with
    /// Unity's own OpenURL.
    /// </summary>
    public void PostToTwitterWithTextOnUnity(string message) {

        string url = "twitter://post?message=" + WWW.EscapeURL(message);

        if(HasInstalledApp("com.twitter.android")){
            Application.OpenURL(url);
        }else{
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.twitter.android");
        }
    }

    public void RemoveAppIconBadge() {
    }

    public void RequestReviewOfSKStoreReview() {
    }

    public bool CanOpenUrl(string url) {
        return false;
    }

    /// <summary>
    /// A new Java class handle is made on each call; any result other than 1 counts as not
    /// installed.
    /// </summary>
    public bool HasInstalledApp(string appPackageName) {
        AndroidJavaClass pluginsClass = new AndroidJavaClass(JavaPluginsClassName);
        int result = pluginsClass.CallStatic<int>("hasInstalledApp", appPackageName);
        return result == 1;
    }

    /// <summary>
    /// Same convention as HasInstalledApp: 1 means the scheme was launched.
    /// </summary>
    public bool LaunchAppWithUrlScheme(string urlSchemeString) {
        AndroidJavaClass pluginsClass = new AndroidJavaClass(JavaPluginsClassName);
        int result = pluginsClass.CallStatic<int>("launchAppWithUrlScheme", urlSchemeString);
        return result == 1;
    }

    /// <summary>
    /// Builds an ACTION_SEND intent whose MIME type is image/png when a file path is given and
    /// text/plain otherwise, then opens a chooser from the current activity.
    /// </summary>
    public void ShareToAndroidViaOnlyUnity(string text, string url, string textureUrl) {
        using (AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent")) {
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            intentObject.Call<AndroidJavaObject>("setAction", "android.intent.action.SEND");
            intentObject.Call<AndroidJavaObject>("setType", string.IsNullOrEmpty(textureUrl) ? "text/plain" : "image/png");

            if (string.IsNullOrEmpty(url) == false) {
                // Joins the url with a tab: text "Hi" with url u becomes "Hi\tu"; a null text
                // gives "\tu".
                text = text + "\t" + url;
            }
            if (string.IsNullOrEmpty(text) == false) {
                intentObject.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", text);
            }
            if (string.IsNullOrEmpty(textureUrl) == false) {
                // Lets the receiving app read the content URI granted below.
                int FLAG_GRANT_READ_URI_PERMISSION = intentObject.GetStatic<int>("FLAG_GRANT_READ_URI_PERMISSION");
                intentObject.Call<AndroidJavaObject>("addFlags", FLAG_GRANT_READ_URI_PERMISSION);
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
                string packageName = context.Call<string>("getPackageName");
                // getUriForFile needs a FileProvider declared with this authority, the package
                // name plus ".fileprovider", or it throws.
                string authority = packageName + ".fileprovider";
                AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", textureUrl);
                AndroidJavaClass fileProvider = new AndroidJavaClass("android.support.v4.content.FileProvider");
                AndroidJavaObject uriObject = fileProvider.CallStatic<AndroidJavaObject>("getUriForFile", context, authority, fileObject);

                intentObject.Call<AndroidJavaObject>("putExtra", "android.intent.extra.STREAM", uriObject);
            }

            // The chooser is created with an empty title; the static Intent method is reached
            // through the instance object.
            AndroidJavaObject sendIntent = intentObject.CallStatic<AndroidJavaObject>("createChooser",  intentObject, string.Empty);
            sendIntent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.EXTRA_INITIAL_INTENTS",  intentObject);
            activity.Call("startActivity", sendIntent);
        }
    }

    public bool IsAndroidOtherAudioPlayingViaOnlyUnity() {
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject manager = activity.Call<AndroidJavaObject>("getSystemService", "audio");
        bool isMusicActive = manager.Call<bool>("isMusicActive");

        return isMusicActive;
    }

    public void SetAndroidAudioVolumeViaOnlyUnity(int volume) {
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject manager = activity.Call<AndroidJavaObject>("getSystemService", "audio");
        // Sets the music stream without flags, so no volume UI appears; volume is an index in that
        // stream's range.
        manager.Call("setStreamVolume", 3 /* AudioManager.STREAM_MUSIC */, volume, 0 /* NONE */);
    }

    public void InitAndroidAudioFocusListener() {
        // Off Android this returns early and leaves the listener null.
        if (Application.platform != RuntimePlatform.Android) {
            return;
        }

        // The proxy is reused across calls, so the focus state it tracks is not reset.
        if (m_FocusListener == null) {
            m_FocusListener = new AudioFocusListener();
        }

        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject manager = activity.Call<AndroidJavaObject>("getSystemService", "audio");

        // Requests lasting music-stream focus; the returned result code is ignored.
        manager.Call<int>("requestAudioFocus", m_FocusListener,
            3 /* AudioManager.STREAM_MUSIC */,
            1 /* AudioManager.AUDIOFOCUS_GAIN */);
    }

    /// <summary>
    /// OnClickDialogButton matches incoming names against these; any other name runs neither
    /// callback but still clears the cache and flag.
    /// </summary>
    private const string DialogPositiveButtonName = "PositiveButton";
    private const string DialogNegativeButtonName = "NegativeButton";
    /// <summary>
    /// Only one alert's callbacks are held at a time; each ShowAlertDialog replaces both.
    /// </summary>
    private UnityAction onClickDialogPositiveButtonEvent;
    private UnityAction onClickDialogNegativeButtonEvent;


    /// <summary>
    /// ダイアログを表示する
    /// </summary>
    /// <param name="title">Title.</param>
    /// <param name="message">Message.</param>
    /// <param name="positiveButtonTitle">Positive button title.</param>
    /// <param name="negativeButtonTitle">Negative button title.</param>
    /// <param name="onClickPositiveButtonEvent">On click positive button event.</param>
    /// <param name="onClickNegativeButtonEvent">On click negative button event.</param>
    public void ShowAlertDialog(string title, string message, string positiveButtonTitle, string negativeButtonTitle, UnityAction onClickPositiveButtonEvent = null, UnityAction onClickNegativeButtonEvent = null,bool canCancelOnTouchOutSide=false) {
        // Both are cleared first, so a null argument cannot leave a callback from an earlier
        // dialog in place.
        onClickDialogPositiveButtonEvent = null;
        onClickDialogNegativeButtonEvent = null;

        if (onClickPositiveButtonEvent != null) {
            onClickDialogPositiveButtonEvent = onClickPositiveButtonEvent;
        }

        if (onClickNegativeButtonEvent != null) {
            onClickDialogNegativeButtonEvent = onClickNegativeButtonEvent;
        }


        // Must come after the fields above are set, because it copies them into the cache.
        ShowAndroidAlertDialog(title, message, positiveButtonTitle, negativeButtonTitle,canCancelOnTouchOutSide);
    }
    /// <summary>
    /// ダイアログのボタンをクリックしたときのハンドリング処理
    /// </summary>
    /// <param name="clickedButtonName">Clicked button name.</param>
    void OnClickDialogButton(string clickedButtonName) {
        // After the callback runs, the cache and flag are cleared so a later resume does not show
        // the dialog again.
        switch (clickedButtonName) {
        case DialogPositiveButtonName:
            if (onClickDialogPositiveButtonEvent != null) {
                onClickDialogPositiveButtonEvent();
            }
            break;
        case DialogNegativeButtonName:
            if (onClickDialogNegativeButtonEvent != null) {
                onClickDialogNegativeButtonEvent();
            }
            break;

        }

        // Cleared after the callback, so a callback that opens a new alert has that alert's cache
        // wiped here.
        ClearAlertDialogCashe();

        IsShowingDialog = false;
    }

    /// <summary>
    /// WebViewのキャッシュを削除する
    /// </summary>
    public void RemoveWebViewCache(){
        // Off Android this does nothing.
        if(Application.platform == RuntimePlatform.Android){
            RemoveAndroidWebViewCache();
        }
    }

    /// <summary>
    /// True from a shown alert until a click or cancel. Dismissing on pause leaves it true, which
    /// is what lets the resume path show the alert again.
    /// </summary>
    bool IsShowingDialog {
        get;
        set;
    }
    /// <summary>
    /// Android側のダイアログ処理を呼び出す。
    /// </summary>
    void ShowAndroidAlertDialog(string title, string message, string positiveButtonTitle, string negativeButtonTitle,bool canCancelOnTouchOutSide) {
        
        AndroidJavaClass pluginsClass = new AndroidJavaClass(JavaPluginsClassName);
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        pluginsClass.CallStatic("showAlertDialog", activity, title, message, positiveButtonTitle, negativeButtonTitle,canCancelOnTouchOutSide);


        //　ダイアログ情報のキャッシュ
        alertDialogCache = new AlertDialogCache();
        alertDialogCache.title = title;
        alertDialogCache.message = message;
        alertDialogCache.positiveButtonTitle = positiveButtonTitle;
        alertDialogCache.negativeButtonTitle = negativeButtonTitle;
        // These are the fields ShowAlertDialog has just set, so the cache can restore the same
        // callbacks after a pause.
        alertDialogCache.positiveButtonEvent = onClickDialogPositiveButtonEvent;
        alertDialogCache.negativeButtonEvent = onClickDialogNegativeButtonEvent;
        alertDialogCache.canCancelOnTouchOutSide = canCancelOnTouchOutSide;


        // Set only after the native call, so a throw there leaves the flag false.
        IsShowingDialog = true;
    }

    private AlertDialogCache alertDialogCache;

    /// <summary>
    /// Unity calls this with true on pause and false on resume.
    /// </summary>
    void OnApplicationPause(bool pauseStatus){
        if(pauseStatus){
            //　表示中のダイアログがあったら消す
            if(IsShowingDialog){
                // The flag and cache are kept, so ResumeAndroidAlertDialog can rebuild the dialog.
                DismissAndroidAlertDialog();
            }else{
                //　なかったらダイアログのキャッシュを削除する。
                ClearAlertDialogCashe();
            }
        }else{
            //　ポーズをはずしたら表示中のダイアログをもう一度表示する
            ResumeAndroidAlertDialog();
        }
    }

    /// <summary>
    /// Closes the native dialog only; the cache and flag are left as they are.
    /// </summary>
    void DismissAndroidAlertDialog(){
        AndroidJavaClass pluginsClass = new AndroidJavaClass(JavaPluginsClassName);
        pluginsClass.CallStatic("dismissAlertDialog");
    }

    /// <summary>
    /// 表示しているダイアログをもう一度表示する
    /// </summary>
    void ResumeAndroidAlertDialog(){


        // Showing it again goes through ShowAlertDialog, which restores the callbacks and builds a
        // fresh cache from the same values.
        if(alertDialogCache != null && IsShowingDialog){
            //　表示中のダイアログがあるなら再表示
            ShowAlertDialog(alertDialogCache.title,alertDialogCache.message,alertDialogCache.positiveButtonTitle,alertDialogCache.negativeButtonTitle,alertDialogCache.positiveButtonEvent,alertDialogCache.negativeButtonEvent,alertDialogCache.canCancelOnTouchOutSide);
        }
    }

    void ClearAlertDialogCashe(){
        alertDialogCache = null;
    }

    /// <summary>
    /// Holds every argument of ShowAlertDialog, so the dialog can be shown again with identical
    /// texts, callbacks and cancel behavior.
    /// </summary>
    class AlertDialogCache{
        public UnityAction positiveButtonEvent;
        public UnityAction negativeButtonEvent;
        public string title;
        public string message;
        public string positiveButtonTitle;
        public string negativeButtonTitle;
        public bool canCancelOnTouchOutSide;
    }

    /// <summary>
    /// Android側でダイアログが削除されたときの処理
    /// </summary>
    /// <param name="message">Message.</param>
    void OnDismissAlertDialog(string message){
        
        // Only logs. Leaving the cache and flag untouched means a dismissal made on pause is
        // followed by showing the dialog again on resume.
        Debug.Log("Androidダイアログが削除された:" + message);

    }

    /// <summary>
    /// ダイアログがキャンセルされたときの処理
    /// </summary>
    /// <param name="message">Message.</param>
    void OnCancelAlertDialog(string message){
        Debug.Log("Androidダイアログがキャンセルされた:" + message);
        // A cancel runs neither button callback; it only drops the cache and flag so the dialog is
        // not shown again.
        ClearAlertDialogCashe();
        IsShowingDialog = false;
    }

    /// <summary>
    /// WebViewのキャッシュを削除する
    /// </summary>
    void RemoveAndroidWebViewCache(){
        AndroidJavaClass pluginsClass = new AndroidJavaClass(JavaPluginsClassName);
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityPlayer = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

        // The plugin call is posted to the Android UI thread, which is the thread WebView
        // operations require.
        unityPlayer.Call("runOnUiThread", new AndroidJavaRunnable(() => {
            pluginsClass.CallStatic("removeWebViewCache", unityPlayer);
        }));
    }

    /// <summary>
    /// The Java class that every plugin call in this class goes through.
    /// </summary>
    private readonly string JavaPluginsClassName = "jp.co.cydadex.kon.androidplugins.AndroidPlugins";


    /// <summary>
    /// トースト表示を行う。
    /// </summary>
    /// <param name="message">表示したいメッセージ。</param>
    public void ShowToast(string message,int toastDuration = 0){
        // The duration value, 0 by default, is passed to the plugin unchanged.
        AndroidJavaClass pluginsClass = new AndroidJavaClass(JavaPluginsClassName);
        pluginsClass.CallStatic("showToast",message,toastDuration);
    }
}
