/*
 * Checks that AppData writes its save to PlayerPrefs as SaveData JSON, and that Relaunch followed
 * by LoadGameData reads it back, starting from defaults of stage 1 and sound on.
 */
using UnityEngine;
using Xunit;

public class SaveDataTests : World
{
	[Fact]
	public void SaveIsWrittenThroughPlayerPrefsAndReadBackByTheNextLaunch()
	{
		AppData.LoadGameData();
		Assert.Equal(1, AppData.MaxStageNumber);
		Assert.True(AppData.IsSoundOn);

		AppData.MaxStageNumber = 5;
		AppData.IsSoundOn = false;
		AppData.DidShowFirstHowto = true;
		Assert.Contains("\"maxStageNumber\":5", JsonUtility.ToJson(JsonUtility.FromJson<SaveData>(PlayerPrefs.GetString("SaveDataKey"))));

		Relaunch();
		AppData.LoadGameData();
		Assert.Equal(5, AppData.MaxStageNumber);
		Assert.False(AppData.IsSoundOn);
		Assert.True(AppData.DidShowFirstHowto);
		Assert.Equal(20, AppData.GetAchievementRate());

		// Lowering the max to 3 does not carry over to the next launch: 5 loads back.
		AppData.MaxStageNumber = 3;
		Relaunch();
		AppData.LoadGameData();
		Assert.Equal(5, AppData.MaxStageNumber);
	}
}
