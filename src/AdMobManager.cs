/*
 * Keeps one persistent ad object that loads a bottom banner and an interstitial through the Google
 * Mobile Ads API as soon as it is created. Instance and CreateInstance lazily build a GameObject
 * carrying this component and keep it across scene loads; Awake then starts the interstitial load
 * and the banner request. Banner state lives in _hasCreatedBanner, _isBannerVisible and
 * _pausingBanner, which ShowBanner, HideBanner, ReviveBanner and the two load callbacks read and
 * set, while RefreshBanner destroys the view and requests a new one. The interstitial is rebuilt
 * after each close or failed show, and the caller's close or failure action is cleared once
 * handled.
 */
using System;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine.Events;

/// <summary>
/// AdMobマネージャー。
/// MonoBehaviourのインスタンスが必要な為、SingletonMonoBehaviourは継承できない。
/// </summary>
/// <remarks>
/// ・バナー広告はソースコードで生成
/// </remarks>
public class AdMobManager : MonoBehaviour
{
	//■■■■■■■■■■■■■■■■■
	//■ シングルトンインスタンス
	//■■■■■■■■■■■■■■■■■
	private static AdMobManager _instance;

	/// <summary>
	/// インスタンスが生成されていない場合のみ、生成する
	/// </summary>
	public static AdMobManager Instance {
		// Reading this property creates the manager on first use, so a caller never has to create
		// it first.
		get {
			CreateInstance ();
			return _instance;
		}
	}

	/// <summary>
	/// インスタンスが生成されていない場合のみ、生成する
	/// </summary>
	public static void CreateInstance() {
		// Unity's overloaded == also treats a destroyed component as null, so a destroyed manager
		// is replaced by a new one here.
		if (_instance == null) {
			GameObject admob = new GameObject("_AdMob_");
			// AddComponent runs Awake immediately on this new active object, so both ad loads
			// start before _instance is assigned.
			_instance = admob.AddComponent<AdMobManager>();
			// Keeps the ad object, with the banner and interstitial it owns, alive through scene
			// changes such as those made by SceneManager.
			DontDestroyOnLoad(admob);
		}
	}

	//■■■■■■■■■■■■■■■■■
	//■ AdMob広告ユニットID
	//■■■■■■■■■■■■■■■■■

	// AdMobID
	// Android_Banner_ID
	private const string Android_Banner_ID = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
	// Android_Tablet_Banner_ID
	private const string Android_Tablet_Banner_ID = "YOUR_ANDROID_TABLET_BANNER_AD_UNIT_ID";
	// Android_Interstitial_ID
	private const string Android_Interstitial_ID = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
	// IOS_Banner_ID
	private const string IOS_Banner_ID = "YOUR_IOS_BANNER_AD_UNIT_ID";
	// iPad_Banner_ID
	private const string IPad_Banner_ID = "YOUR_IPAD_BANNER_AD_UNIT_ID";
	// IOS_Interstitial_ID
	private const string IOS_Interstitial_ID = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";

	// 存在しないプラットフォームID
	private const string Unexpected_ID = "unexpected_platform";

	//■■■■■■■■■■■■■■■
	//■ バナー処理
	//■■■■■■■■■■■■■■■
	/// <summary> バナー広告 </summary>
	private BannerView _banner;

	/// <summary> バナーを生成済みフラグ </summary>
	private bool _hasCreatedBanner;

	// バナー表示中フラグ
	private bool _isBannerVisible;

	// 広告非表示フラグ
	private bool _pausingBanner;

	/// <summary> 広告ロード完了イベント </summary>
	public event AdMobManagerEvent BannerLoadedeEvent;

	/// <summary> 広告ロード失敗イベント </summary>
	public event AdMobManagerEvent BannerFailedToLoadeEvent;

	//■■■■■■■■■■■■■■
	//■ インタースティシャル処理
	//■■■■■■■■■■■■■■
	/// <summary> インタースティシャル広告のインスタンス </summary>
	private InterstitialAd _interstitial;

	/// <summary> インタースティシャル広告を閉じたフラグ </summary>
	private bool _hasClosedInterstitial;
	/// <summary>
	/// インタースティシャル広告を閉じた際に発生するイベント
	/// </summary>
	public UnityAction OnCloseInterstitialEvent {
		private get;
		set;
	}
	/// <summary>
	/// インタースティシャル広告の表示失敗イベント
	/// </summary>
	public UnityAction FailDisplayInterstitialEvent {
		private get;
		set;
	}

	//■■■■■■■■■■■■■■
	//■ システムイベント
	//■■■■■■■■■■■■■■
	/// <summary>
	/// アプリケーションのポーズを検知する。
	/// 動画再生復帰後の自動でバナー表示処理用。
	/// </summary>
	/// <param name="pause">True：ポーズ中</param>
	void OnApplicationPause(bool pause)
	{
		// Runs only on resume (pause false) and once a banner view exists; it reapplies the same
		// bottom placement given to the BannerView constructor.
		if (!pause && _banner != null)
		{
			// バナーを表示
			_banner.SetPosition(AdPosition.Bottom);
		}
	}

	#region ■ UnityEvent
	//■■■■■■■■■■■■■■
	//■ UnityEvent
	//■■■■■■■■■■■■■■
	/// <summary>
	/// インスタンス生成時
	/// </summary>
	void Awake() {
		//インタースティシャル生成開始
		CreateAndLoadInterstitial ();

		//バナー生成開始
		RequestBanner ();
	}
	#endregion

	//■■■■■■■■■■■■■■
	//■ 広告リクエスト生成
	//■■■■■■■■■■■■■■
	AdRequest CreateAdRequest(){
		// 本番用
		return new AdRequest.Builder().Build();
	}

	#region ■ お知らせ表示制御用外部メソッド
	//■■■■■■■■■■■■■■
	//■ お知らせ表示制御用外部メソッド
	//■■■■■■■■■■■■■■
	/// <summary>
	/// バナー 広告表示
	/// </summary>
	public void ShowBanner(){
        //デバッグ用
        Debug.Log("AdMobバナー表示。");

		// Does nothing before RequestBanner has run. Clearing _pausingBanner lets ReviveBanner and
		// HandleAdLoaded show the banner again later.
		if (_hasCreatedBanner) {
			// バナーの表示フラグを更新
			_pausingBanner = false;

			// _isBannerVisible is false after a failed load (HandleAdFailedToLoad), so in that
			// case the banner is rebuilt and reloaded rather than just shown.
			if (_isBannerVisible)
			{
				// 広告を表示する
				_banner.Show ();
			}
			else
			{
				// 広告を生成して再ロードし、表示する
				RefreshBanner ();
			}
		}
	}

	/// <summary>
	/// バナー 広告非表示
	/// </summary>
	public void HideBanner(){
		// Setting _pausingBanner keeps ReviveBanner and a later HandleAdLoaded from showing the
		// banner until ShowBanner clears it.
		if (_hasCreatedBanner) {
			// バナーの表示フラグを更新
			_pausingBanner = true;

			// 広告を非表示にする
			_banner.Hide ();
		}
	}

	/// <summary>
	/// 復帰時等のバナー再生成
	/// </summary>
	public void ReviveBanner(){
		// Reloads only when the last load failed and HideBanner has not paused the banner;
		// SceneManager calls this after every scene load, which retries a failed banner.
		if (!_isBannerVisible && !_pausingBanner) {
			// 広告非表示中で、又停止中でなく
			Debug.Log ("AdMobバナー再生成!");

			RefreshBanner ();
		}
	}
	#endregion

	#region ■ バナー処理内部メソッド
	//■■■■■■■■■■■■■■
	//■ バナー処理内部メソッド
	//■■■■■■■■■■■■■■
	/// <summary>
	/// バナー新規生成
	/// </summary>
	private void RequestBanner(){
		// 生成済みならスキップ
		if (_hasCreatedBanner) {
            // Awake and RefreshBanner are the callers; RefreshBanner clears this flag first, so
            // only a repeated Awake-style call reaches this early return.
            Debug.Log("AdMobバナーは生成済みです。");
            return;
		}

		//機種判定
		Constants.DeviceType _device = Constants.CurrentDeviceType;

		// Phones get the standard banner size; the tablet types below switch to Leaderboard.
		AdSize _bannerSize = AdSize.Banner;

		// Because _isBannerVisible is set true right after LoadAd, HandleAdLoaded calls Show only
		// for a load that succeeds after a failure has cleared the flag.
		bool _adInTablet = false;
		// Of the values tested here, Constants.CurrentDeviceType only ever returns AndroidTablet,
		// so that comparison decides the tablet path.
		if (_device == Constants.DeviceType.iPad | _device == Constants.DeviceType.iPadRetina | _device == Constants.DeviceType.iPadPro
			| _device == Constants.DeviceType.AndroidTablet) {
			//iPadの場合、Androidタブレットの場合
			_bannerSize = AdSize.Leaderboard;

			_adInTablet = true;
		}
		
		//プラットフォームと広告ユニットIDの対応付け
		string _adidPlatform = Unexpected_ID;
		// The unit ID follows only the tablet flag: tablets get the Android tablet banner unit and
		// everything else the Android banner unit, so Unexpected_ID is always overwritten.
		if(_adInTablet){
			_adidPlatform = Android_Tablet_Banner_ID;
		}else {
			_adidPlatform = Android_Banner_ID;
		}

		//コンストラクタで、広告のバナーサイズと、配置場所を指定
		_banner = new BannerView(_adidPlatform,_bannerSize, AdPosition.Bottom);

		// TargetId指定
		AdRequest request = CreateAdRequest();

		// バナーのロードが完了すると発生するイベントハンドラの登録
		_banner.OnAdLoaded += this.HandleAdLoaded;
		// バナーのロード失敗時に発生するイベントハンドラの登録
		_banner.OnAdFailedToLoad += this.HandleAdFailedToLoad;

		//リクエストをロードして、広告を読み込みます
		_banner.LoadAd(request);

		// バナーを表示フラグＯＮ
		_isBannerVisible = true;

		// 生成済みフラグＯＮ
		_hasCreatedBanner = true;
	}

	/// <summary>
	/// バナー再生成処理
	/// 一旦生成済みのバナーを破壊してから新しいバナーを生成する
	/// </summary>
	private void RefreshBanner() {
		// 生成済みの場合
		if (_hasCreatedBanner) {
			// Handlers are detached before Destroy so the old view cannot call HandleAdLoaded or
			// HandleAdFailedToLoad and change the flags that now belong to its replacement.
			Debug.Log ("AdMob既存バナー破壊。");

			// 破棄する前にイベントハンドラの登録を解除
			_banner.OnAdLoaded -= this.HandleAdLoaded;
			_banner.OnAdFailedToLoad -= this.HandleAdFailedToLoad;

			// バナーを破壊
			_banner.Destroy ();
			// _banner stays null only until RequestBanner below assigns the new view; the flags
			// are reset first so RequestBanner passes its created check.
			_banner = null;
		}

		// 生成済みフラグＯＦＦ
		_hasCreatedBanner = false;

		// バナー表示フラグＯＦＦ
		_isBannerVisible = false;

		// 広告表示停止フラグＯＦＦ
		_pausingBanner = false;

		// 新規生成
		RequestBanner ();
	}
	#endregion

	#region ■ Admob任意コールバック処理
	//■■■■■■■■■■■■■■
	//■ Admob任意コールバック処理
	//■■■■■■■■■■■■■■
	/// <summary>
    /// 広告ロード完了時コールバック
	/// </summary>
	public void HandleAdLoaded(object sender, EventArgs args)
	{
        // Show runs here only when _isBannerVisible was cleared by a failure, and only if
        // HideBanner has not paused the banner.
        Debug.Log("AdMob広告ロード完了"); 

		// バナーを表示
		if (!_isBannerVisible) {
			_isBannerVisible = true;
			if (!_pausingBanner) {
				_banner.Show ();
			}
		}

		// 広告ロード完了イベントを通知
		if (this.BannerLoadedeEvent != null) {
			// Subscribers receive a fixed message string; nothing from args is passed on.
			Debug.Log("AdMob広告ロード完了イベント通知");
			this.BannerLoadedeEvent (
				string.Format ("AdMobBannerロード完了")
			);
		}
	}

	/// <summary>
    /// 広告ロード失敗時コールバック
	/// </summary>
	public void HandleAdFailedToLoad(object sender, EventArgs args)
	{
        // The flag makes Hide run once per run of failures, and ReviveBanner or ShowBanner later
        // use the cleared flag to rebuild the banner.
        Debug.Log("AdMob広告ロードエラー"); 

		if (_isBannerVisible) {
			// バナーを非表示
			_isBannerVisible = false;
			_banner.Hide ();
		}

		// 広告ロード失敗イベントを通知
		if (this.BannerFailedToLoadeEvent != null) {
			// As with the load event, listeners get only a fixed message string.
			Debug.Log("AdMob広告ロードエラーイベント通知");
			this.BannerFailedToLoadeEvent (
				string.Format ("AdMobBannerロードエラー")
			);
		}
	}
	#endregion

	#region ■ インタースティシャル処理
	//■■■■■■■■■■■■■■
	//■ インタースティシャル処理
	//■■■■■■■■■■■■■■
	/// <summary>
	/// インタースティシャル広告の再生
	/// </summary>
	public void ShowInterstitial(){
		// _interstitial is assigned in Awake by CreateAndLoadInterstitial, so an ad object exists
		// from the start even if it has not finished loading.
		if (_interstitial.IsLoaded ()) {
			Debug.Log ("AdMobインタースティシャル広告表示成功");

			// 広告再生
			_interstitial.Show ();
		} else {
			// When no ad is ready, none is shown; the caller is told through
			// FailDisplayInterstitialEvent and a new ad is requested.
			Debug.Log ("AdMobインタースティシャル広告表示失敗");

			// インタースティシャル再生成
			_hasClosedInterstitial = true;
			// Setting _hasClosedInterstitial just before this call makes CreateAndLoadInterstitial
			// destroy the unready ad before creating a new one.
			CreateAndLoadInterstitial ();

			// The failure action runs once and is dropped, and the close action is cleared too,
			// because no ad was shown that could be closed.
			if (this.FailDisplayInterstitialEvent != null) {
				this.FailDisplayInterstitialEvent ();
				this.FailDisplayInterstitialEvent = null;
			}

			// 閉じるイベントの初期化
			this.OnCloseInterstitialEvent = null;
		}
	}

	/// <summary>
	/// インタースティシャル広告の生成
	/// </summary>
	private void CreateAndLoadInterstitial(){
		//プラットフォームと広告ユニットIDの対応付け
		string _adidPlatform = Unexpected_ID;

		// Unexpected_ID is replaced unconditionally by the Android interstitial unit ID.
		_adidPlatform = Android_Interstitial_ID;

		//インタースティシャル広告の生成~端末保存
		if (_hasClosedInterstitial) {
			// 過去に生成していた場合、Destroy
			Debug.Log ("AdMobインタースティシャル破壊");

			// _hasClosedInterstitial is true only when called from ShowInterstitial's failure path
			// or HandleInterstitialClosed; from Awake it is false, so the first call creates the
			// ad without destroying anything.
			_interstitial.Destroy ();
			_interstitial = null;
		}

		_interstitial = new InterstitialAd (_adidPlatform);
		AdRequest request = CreateAdRequest();

		// This method is the only place OnAdClosed is attached, once per new InterstitialAd, so
		// the close handler follows each replacement.
		_interstitial.LoadAd (request);

		// 閉じるイベントを登録
		_interstitial.OnAdClosed += HandleInterstitialClosed;

		// インタースティシャルを閉じた際のフラグを初期化
		_hasClosedInterstitial = false;
	}
	#endregion

	#region ■ Admob任意コールバック処理
	//■■■■■■■■■■■■■■
	//■ Admob任意コールバック処理
	//■■■■■■■■■■■■■■
	/// <summary>
	/// インタースティシャル広告を閉じたコールバック
	/// CreateAndLoadInterstitial() の後に登録する必要がある
	/// </summary>
	private void HandleInterstitialClosed(object sender, EventArgs args) {
		// Closing an ad immediately requests the next one, so a later ShowInterstitial can find it
		// loaded; the caller's close action runs after that reload has started.
		Debug.Log ("AdMobインタースティシャル広告を閉じた");

		// インタースティシャル再生成
		_hasClosedInterstitial = true;
		CreateAndLoadInterstitial ();

		// 閉じるイベントの呼び出し
		if (this.OnCloseInterstitialEvent != null) {
			// クローズイベントが登録されていた場合
			this.OnCloseInterstitialEvent ();

			// 閉じるイベントの初期化
			this.OnCloseInterstitialEvent = null;
		}

		// 生成失敗イベントのクリア
		this.FailDisplayInterstitialEvent = null;
	}
	#endregion
}
