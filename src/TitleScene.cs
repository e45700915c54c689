using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TitleScene : SceneBase 
{
	[SerializeField]
    private GameObject howToDialogBase;
	[SerializeField]
	private SoundButton soundButton;
    [SerializeField]
    private GameObject reviewDialog;

	void Awake()
	{
        Debug.unityLogger.logEnabled = false;
	}

    private void Start()
    {
        if (!AppData.HasInitialized)
        {
            Application.targetFrameRate = 60;
            AppData.LoadGameData();
            Debug.Log("ゲームデータ初期化:" + AppData.MaxStageNumber);
            AppData.HasInitialized = true;

            RankingUtility.Auth();

            AdMobManager.Instance.ShowBanner();
#if !UNITY_EDITOR && UNITY_ANDROID
            NativePlugins.Instance.InitAndroidAudioFocusListener();
#endif
        }
        UpdateBGM();

		soundButton.UpdateSoundButton();

        if (AppData.CanDisplayReview)
        {
            AppData.CanDisplayReview = false;
            StartCoroutine(ShowReviewDialog());
        }
    }

    private IEnumerator ShowReviewDialog()
    {
        yield return new WaitWhile(() => FadeManager.Instance.ShowsFade);

        GameObject dialog = Instantiate(reviewDialog) as GameObject;
        FadeManager.Instance.PopUpDialog(dialog);
    }

	public void OnClickHowToButton()
    {
        GameObject dialog = Instantiate(howToDialogBase) as GameObject;
        FadeManager.Instance.PopUpDialog(dialog);
    }
}
