/*
 * Base for stage scenes. A touch on the Player leads to GameClear, and stage-specific failures
 * call GameFailed. Each of these builds a result dialog, pops it up through FadeManager and fades
 * its parts in. Subclasses add stage events and run MoveTarget as a coroutine to slide UI pieces,
 * optionally hiding them and running a callback at the end.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

// ゲーム画面の機能を構成するスクリプト
public class GameScene : SceneBase {
    [SerializeField]
    protected ItemFolder itemFolder;

    [SerializeField]// ゲーム内に表示するDialogのPrefabsを束ねたクラス
    private GameSceneDialogPrefabs dialogPrefabs;

    public ItemFolder ItemFolder {
        get { return itemFolder; }
    }

    public GameSceneDialogPrefabs DialogPrefabs {
        get { return dialogPrefabs; }
    }

    // クリアした時の処理
    public virtual void GameClear(Player.PlayerKind playerKind) {
        // 勝利時の効果音を再生する
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySe(AudioData.AudioName.SeWin);

        // Progress unlocks the stage after the current one; AppData keeps the highest stage
        // reached, so replaying an earlier stage locks nothing again.
        AppData.TodaysClearCount++;

        // Example: clearing stage 3 stores 4 as the maximum stage number.
        AppData.MaxStageNumber = AppData.StageNumber + 1;

        // ゲームの結果表示用のダイアログを生成する
        var dialog = Instantiate(dialogPrefabs.GameClearDialogPrefab);
        var dialogScript = dialog.GetComponent<GameResultDialog>();
        dialogScript.SetClearImage(playerKind);
        SingletonMonoBehaviour<FadeManager>.Instance.FadeInAnimationDialog(dialog); // ポップアップさせる
        dialogScript.FadeInParts(0.5f);
    }

    // 失敗した時の処理
    public virtual void GameFailed() {
        // 失敗時の効果音を再生する
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySe(AudioData.AudioName.SeLose);

        // ゲームの結果表示用のダイアログを生成する
        var dialog = Instantiate(dialogPrefabs.GameOverDialogPrefab);
        var dialogScript = dialog.GetComponent<GameResultDialog>();
        dialogScript.SetLoseImage(AppData.GetDemonKind());
        SingletonMonoBehaviour<FadeManager>.Instance.FadeInAnimationDialog(dialog); // ポップアップさせる
        dialogScript.FadeInParts(0.5f);
    }

    // 主人公が元の大きさになり屋敷の外に出る処理
    public virtual float DemonClearAnimation() {
        // Player waits this many seconds before it swaps to the clear sprite; the base returns 0,
        // so there is no delay unless a subclass overrides it.
        float time = 0;
        return time;
    }

    // オブジェクト移動を汎用的にする共通処理
    protected virtual IEnumerator MoveTarget(RectTransform target, Vector2 moveDistance, bool eraseTarget = false, UnityAction finishedEvent = null, float moveSpeed = 1, float delayTime = 0f) {
        // The optional delay runs before the start position is read, so the move begins from
        // wherever the target sits at that moment.
        yield return new WaitForSeconds(delayTime);

        var startPosition = target.anchoredPosition;
        var animationTime = 0.0f;
        var endPosition = startPosition + moveDistance;
        var currentPosition = target.anchoredPosition;

        while (true) {
            currentPosition = Vector2.Lerp(startPosition, endPosition, animationTime);

            // The last frame snaps to endPosition, so the move never stops short of the full
            // distance.
            if (animationTime >= 1) {
                target.anchoredPosition = endPosition;
                break;
            }

            target.anchoredPosition = currentPosition;
            yield return null;
            // animationTime reaches 1 after 1/moveSpeed seconds: speed 0.5 takes about two
            // seconds, 0.8 about 1.25.
            animationTime += Time.deltaTime * moveSpeed;
        }

        // Hiding happens only after arrival, and before finishedEvent runs.
        if (eraseTarget) {
            target.gameObject.SetActive(false);
        }

        if (finishedEvent != null) {
            finishedEvent.Invoke();
        }
    }
}
