/*
 * Handles the title menu buttons: slides the view right or left between rooms, or stores a chosen
 * stage and opens its pre-stage scene.
 */
using UnityEngine;

public class ChangePanel : ChangeRoom
{
	// マネージャー
    [SerializeField]
    private TitleScene titleScene;

    public void OnClickStartButton()
    {
        StartMoveRoom(moveDistanceRight, null);
    }

	public void OnClickTitleButton()
	{
		StartMoveRoom(moveDistanceLeft, null);
    }

    public void OnClickStageButton(int stageNumber)
    {
        AppData.StageNumber = stageNumber;
        titleScene.ChangeGameBeforeScene();
    }
}
