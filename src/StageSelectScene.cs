/*
 * Lets the player choose a stage. Buttons past the highest unlocked stage are disabled and greyed.
 * The chosen stage's button is tinted and its thumbnail shown. Choosing the stage that is already
 * selected, or tapping the thumbnail, stores the number and opens the pre-stage scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StageSelectScene : SceneBase
{
	[SerializeField]
	private Image stageThumbnail;
	[SerializeField]
	private List<Sprite> stageThumbnailImages;

    [SerializeField]
    private List<Button> stageButtons;
    [SerializeField]
    private List<Text> stageTitles;

    private int selectedStageNumber = -1;
    private readonly Color selectedButtonColor = new Color(1, 0.92f, 0.71f);

	// Use this for initialization
	void Start () 
    {
        InitStageButtons();
	}

    public void InitStageButtons()
    {
        Color openStageColor = new Color(0, 0, 0.5f, 1);
        Color isOpenedStageColor = new Color(0.7f, 0.7f, 0.7f, 0.5f);

        for (int i = 0; i < stageButtons.Count; i++)
        {
            // Index i is stage i+1, so with MaxStageNumber 3 only indices 0 to 2 stay enabled.
            if (i > AppData.MaxStageNumber - 1)
            {
                stageButtons[i].interactable = false;
                stageTitles[i].color = isOpenedStageColor;
            }
            else
            {
                stageButtons[i].interactable = true;
                stageTitles[i].color = openStageColor;
            }
        }

        stageTitles.Clear();
        stageTitles = null;

        // Preselects the last played stage; selectedStageNumber starts at -1, so this first call
        // is never treated as a repeat.
        SelectStage(AppData.StageNumber);
    }

	public void OnClickStageButton(int stageNumber)
    {
        AudioManager.Instance.PlaySe(AudioData.AudioName.SeButton);
        SelectStage(stageNumber);
    }

    private void SelectStage(int stageNumber)
    {
		// A second tap on the stage that is already selected starts it instead of selecting it
		// again.
		if (selectedStageNumber != stageNumber)
		{
			selectedStageNumber = stageNumber;

            // Zero or negative numbers skip the thumbnail, whose list is indexed from 0 for stage
            // 1.
            if (selectedStageNumber > 0)
            {
                stageThumbnail.sprite = stageThumbnailImages[stageNumber - 1];
            }

			for (int i = 0; i < stageButtons.Count; i++)
			{
                // Only the button for the chosen stage gets the selected tint; all others reset to
                // white.
                if (i == stageNumber - 1)
                {
                    stageButtons[i].image.color = selectedButtonColor;
                }
                else
                {
                    stageButtons[i].image.color = Color.white;
                }
			}
		}
		else
		{
			GotoGameStage();
		}
    }

    public void OnClickStageThumbnail()
    {
        if (selectedStageNumber == 0)
            return;

        AudioManager.Instance.PlaySe(AudioData.AudioName.SeButton);
		GotoGameStage();
    }

	private void GotoGameStage()
	{
        AppData.StageNumber = selectedStageNumber;
		ChangeGameBeforeScene();
	}
}
