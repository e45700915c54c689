/*
 * Plays the short scene before each stage. It picks which character sprite is the seeker and which
 * the hider by stage parity, shows the localized day label, then runs a scripted exchange of
 * fading speech bubbles before loading the stage's game scene. Start launches StartGame and keeps
 * its handle in beforeGameAction, which SkipAction uses to stop it early. Both paths clear the
 * handle before changing scene, so any later skip returns at once. FadeInMessage and
 * FadeOutMessage are shared with subclasses for their own scripts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BeforeGameScene : SceneBase 
{
    [SerializeField]
    private Text stageNameText;
    [SerializeField]
    protected Text demonMsgText;
    [SerializeField]
    protected Text playerMsgText;
    [SerializeField]
    private Image player;
    [SerializeField]
    private Image demon;
    [SerializeField]
    private Sprite boyImag;
    [SerializeField]
    private Sprite guirlImage;

    protected IEnumerator beforeGameAction;

	private void Start () 
    {
        UpdateBGM();

        // Odd stages give the demon the boy sprite and the player the girl sprite, and even stages
        // swap them: stage 3 has a boy demon, stage 4 a girl demon.
        if (AppData.StageNumber % 2 == 1)
        {
            demon.sprite = boyImag;
            player.sprite = guirlImage;
        }
        else
        {
            demon.sprite = guirlImage;
            player.sprite = boyImag;
        }

        if (AppData.IsJapanese)
        {
            stageNameText.text = AppData.StageNumber + "かいめ";
        }
        else 
        {
            stageNameText.text = "Day " + AppData.StageNumber;
        }

        // The handle is stored so SkipAction can stop this exact coroutine.
        beforeGameAction = StartGame();
        StartCoroutine(beforeGameAction);
    }

    public void SkipAction()
    {
        // Null once the story has finished or been skipped, which prevents a second scene change.
        if (beforeGameAction == null)
            return;

        StopCoroutine(beforeGameAction);
        beforeGameAction = null;
        ChangeGameScene();
    }

    private IEnumerator StartGame () 
    {
        // Waits for the scene fade to end so the first bubble is not hidden behind it.
        while (FadeManager.Instance.ShowsFade)
            yield return null;

        float showMessageTime = 0.4f;

        yield return null;
        {
			List<string> messageList;
            if (AppData.IsJapanese)
            {
                messageList = new List<string>();

                messageList.Add("もうーいいかい？");
                messageList.Add("まーだだよー！");
                messageList.Add("もうーいいよ！");
            }
            else 
            {
				messageList = new List<string>();

				messageList.Add("Are you ready?");
				messageList.Add("No, not yet!");
				messageList.Add("Yes!");
			}

	        yield return StartCoroutine(FadeInMessage(demonMsgText, messageList[0]));
	        yield return new WaitForSeconds(showMessageTime);
	        // Started without yield, so this fade-out runs alongside the next fade-in on the other
	        // bubble.
	        StartCoroutine(FadeOutMessage(demonMsgText));

	        yield return StartCoroutine(FadeInMessage(playerMsgText, messageList[1]));
	        yield return new WaitForSeconds(showMessageTime);
	        StartCoroutine(FadeOutMessage(playerMsgText));

	        // No fade-out follows the last two bubbles, so both stay visible until the scene
	        // changes.
	        yield return StartCoroutine(FadeInMessage(demonMsgText, messageList[0]));
	        yield return new WaitForSeconds(showMessageTime);

	        yield return StartCoroutine(FadeInMessage(playerMsgText, messageList[2]));
		}
        yield return new WaitForSeconds(0.1f);

        // Cleared before the scene change so a late SkipAction call returns instead of loading the
        // scene again.
        beforeGameAction = null;
        ChangeGameScene();
	}

    /// <summary>
    /// Resets alpha to zero, sets the text, then raises alpha by 2 per second, clamped at 1. A full
    /// fade takes about half a second, e.g. 30 frames at 60 frames per second.
    /// </summary>
    protected IEnumerator FadeInMessage(Text text, string message)
    {
        Color color = text.color;
        color.a = 0;
        text.color = color;

        text.text = message;

        while (text.color.a < 1)
        {
            color.a += 2f * Time.deltaTime;

            if (color.a >= 1)
            {
                color.a = 1;
            }

            text.color = color;
            yield return null;
        }
    }

	/// <summary>
	/// Lowers alpha from its current value by 2 per second until it reaches 0. A text already at
	/// alpha 0 ends on the first check.
	/// </summary>
	protected IEnumerator FadeOutMessage(Text text)
	{
		Color color = text.color;

		text.color = color;

		while (text.color.a > 0)
		{
            color.a -= 2f * Time.deltaTime;

			if (color.a <= 0)
			{
				color.a = 0;
			}

			text.color = color;
			yield return null;
		}
	}
}
