/*
 * On the first stage, waits until any fade finishes, then pops up the how-to dialog once and
 * records in AppData that it was shown.
 */
using System.Collections;
using UnityEngine;

public class GameScene1 : GameScene {
    private IEnumerator Start() {
        if (!AppData.DidShowFirstHowto) {
            yield return new WaitUntil(() => !SingletonMonoBehaviour<FadeManager>.Instance.ShowsFade);

            var dialog = Instantiate(DialogPrefabs.GetHowToDialogPrefab);
            SingletonMonoBehaviour<FadeManager>.Instance.PopUpDialog(dialog);
            AppData.DidShowFirstHowto = true;
        }
    }
}
