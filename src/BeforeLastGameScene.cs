/*
 * Replaces the usual exchange with a longer scripted scene for the final stage. After a short
 * delay a car animation plays, and when it calls OnFinishedMoveInCar the music switches and the
 * story coroutine starts. The story fades the enemy in, swaps car door sprites, plays speech
 * bubbles and an attack animation, marks the event as watched, and loads the game scene. It reuses
 * the base fade helpers and the beforeGameAction handle. Before the car arrives that handle is
 * null, so the inherited SkipAction does nothing until the story has begun.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BeforeLastGameScene : BeforeGameScene
{
	[SerializeField]
    private Animator car;
    [SerializeField]
    private Sprite carDoorOpenImage;
    [SerializeField]
    private Sprite carDoorAllOpenImage;
    [SerializeField]
    private Image enemy;
	[SerializeField]
	private Image boy;
	[SerializeField]
	private Image girl;
	[SerializeField]
	private Sprite afraidBoyImage;
	[SerializeField]
	private Sprite afraidGirlImage;
    [SerializeField]
    private GameObject skipButton;

	// Use this for initialization
	void Start () 
    {
        // The skip button is only shown to players who have already seen this story.
        if (AppData.DidWatchLastEvent)
        {
            skipButton.SetActive(true);
        }

        AudioManager.Instance.StopBgm();
        // Invoke finds MoveInCar by its name string, so renaming that method would break the call
        // without an error.
        Invoke("MoveInCar", 0.5f);
	}

    private void MoveInCar()
    {
        car.Play("MoveIn");
    }

    /// <summary>
    /// Called when the car's move-in animation ends, so the music and story wait for the car to
    /// arrive.
    /// </summary>
    public void OnFinishedMoveInCar()
    {
        AppData.CurrentAudioName = AudioData.AudioName.BgmHiphop;
        AudioManager.Instance.PlayBgm(AppData.CurrentAudioName, true);

        beforeGameAction = BeforeLastGameStory();
        StartCoroutine(beforeGameAction);
    }

	private IEnumerator BeforeLastGameStory()
	{
        yield return new WaitForSeconds(0.2f);

        Image carImage = car.GetComponent<Image>();
        carImage.sprite = carDoorOpenImage;

        // Raises the enemy's alpha by 0.02 per frame, a frame-rate-dependent fade of about 50
        // frames. The loop stops once alpha reaches 1.
        while (true)
        {
            Color enemyColor = enemy.color;
            enemyColor.a += 0.02f;

            if (enemy.color.a >= 1)
            {
                enemyColor.a = 1;
                enemy.color = enemyColor;

                break;
            }

            enemy.color = enemyColor;
            yield return null;
        }

		List<string> messageList;

        if (AppData.IsJapanese)
        {
            messageList = new List<string>();

			messageList.Add("ねー公園てどこか\n知ってるかな？");
			messageList.Add("おじさんを案内して\nくれないかな？");
			messageList.Add("さー車に乗って！");
			messageList.Add("きゃー！");
			messageList.Add("たすけてー！");
        }
        else
        {
			messageList = new List<string>();

			messageList.Add("Hello!\nwhere is the park?");
			messageList.Add("Could you tell\nme the location?");
			messageList.Add("Get in the car!");
			messageList.Add("No!");
			messageList.Add("Help!");
        }            

		yield return StartCoroutine(FadeInMessage(demonMsgText, messageList[0]));
		yield return new WaitForSeconds(1f);
		yield return StartCoroutine(FadeOutMessage(demonMsgText));

		yield return new WaitForSeconds(0.5f);

		yield return StartCoroutine(FadeInMessage(demonMsgText, messageList[1]));
		yield return new WaitForSeconds(1f);
		yield return StartCoroutine(FadeOutMessage(demonMsgText));

        yield return new WaitForSeconds(0.5f);

        carImage.sprite = carDoorAllOpenImage;

		yield return StartCoroutine(FadeInMessage(demonMsgText, messageList[2]));
		yield return new WaitForSeconds(1f);
		yield return StartCoroutine(FadeOutMessage(demonMsgText));

		// The attack animation and the frightened sprites are set just before the children's cry,
		// so they appear together.
		enemy.GetComponent<Animator>().Play("Attack");

		boy.sprite = afraidBoyImage;
		girl.sprite = afraidGirlImage;

		yield return StartCoroutine(FadeInMessage(playerMsgText, messageList[3]));
		yield return new WaitForSeconds(1f);
		yield return StartCoroutine(FadeOutMessage(playerMsgText));

		yield return StartCoroutine(FadeInMessage(playerMsgText, messageList[4]));

		yield return new WaitForSeconds(2f);

        // Set only when the story reaches its end, and this flag is what makes Start show the skip
        // button on later visits.
        if (!AppData.DidWatchLastEvent)
        {
            AppData.DidWatchLastEvent = true;
        }

        beforeGameAction = null;
		ChangeGameScene();
	}
}
