/*
 * Handles the menu buttons. Replay closes the dialog and reloads the game scene, quit closes it
 * and fails the stage, how-to swaps in the tutorial dialog, and hint shows an interstitial ad
 * before swapping in the hint dialog.
 */
using UnityEngine;

public class MenuDialog : DialogBase
{
    // Use this for initialization
    void Start()
    {

    }

    public void OnClickReplayButton()
    {
        FadeManager.Instance.RemoveDialog();
        Camera.main.GetComponent<SceneBase>().ChangeGameScene();
    }

    public void OnClickQuitButton()
    {
        FadeManager.Instance.RemoveDialog();
        Camera.main.GetComponent<GameScene>().GameFailed();
    }

    public void OnClickHowToButton()
    {
        var howToDialog = Instantiate(Camera.main.GetComponent<GameScene>().DialogPrefabs.GetHowToDialogPrefab);
        FadeManager.Instance.ChangeDialog(howToDialog);
    }

    public void OnClickHintButton()
    {
        // Both callbacks are assigned before ShowInterstitial, so the hint dialog opens whether
        // the ad closes or fails, with CanDisplayHint telling it which text to show.
        AdMobManager.Instance.OnCloseInterstitialEvent = () =>
        {
             AppData.CanDisplayHint = true;
             ShowHintDialog();
        };
        AdMobManager.Instance.FailDisplayInterstitialEvent = () =>
        {             
            AppData.CanDisplayHint = false;
            ShowHintDialog();
        };
        AdMobManager.Instance.ShowInterstitial();
    }

    private void ShowHintDialog()
    {
        var hintDialog = Instantiate(Camera.main.GetComponent<GameScene>().DialogPrefabs.GetHintDialogPrefab);
        FadeManager.Instance.ChangeDialog(hintDialog);
    }
}
