/*
 * Fills the hint text when the dialog starts. If AppData says the hint can't be shown, an ad
 * failure message is set in Japanese or English and nothing else happens. Otherwise the message is
 * chosen by AppData.StageNumber: stages 2 to 20 each have their own text, and any other number,
 * including 1, gets a general tip about tapping chests.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintDialog : DialogBase{

    // ヒントメッセージのテキスト
    [SerializeField]
    Text hintMessage;

    // Use this for initialization
    void Start () {
        // MenuDialog sets CanDisplayHint just before creating this dialog: true after the
        // interstitial closes, false when it fails to show.
        if (!AppData.CanDisplayHint)
        {
            // Language comes from AppData.IsJapanese; every other language gets the English
            // strings.
            if (AppData.IsJapanese)
            {
                // The text is assigned once in Start, so AppData changes made after the dialog
                // appears do not update it.
                hintMessage.text = "広告を表示できません。電波の良いところで再度お試し下さい。";
            }
            else
            {
                hintMessage.text = "Can't display Ad. Please try again at the place of good connection.";
            }
            // Returning here keeps the stage hint hidden when the ad did not play.
            return;
        }

        // The Japanese and English switches cover the same stage numbers, so a new stage needs a
        // case in both.
        if (AppData.IsJapanese)
        {
            // Stage numbers without a case, such as 1 or anything above 20, fall through to the
            // default message.
            switch (AppData.StageNumber)
            {
                case 2:
                    hintMessage.text = "ハシゴを使えば木の上にも手が届く。";
                    break;
                case 3:
                    hintMessage.text = "恐れるな！直接親父を狙うんだ！";
                    break;
                case 4:
                    hintMessage.text = "コマンドを覚えて正しく入力。";
                    break;
                case 5:
                    hintMessage.text = "猫じゃらしで猫も親父もどかせ！";
                    break;
                case 6:
                    hintMessage.text = "コーラを振り回して破裂させちまえ！";
                    break;
                case 7:
                    // The embedded \n characters force line breaks at chosen points in the Text
                    // component.
                    hintMessage.text = "風船は栗で\n割るんだ。";
                    break;
                case 8:
                    hintMessage.text = "壺も何度か叩けば割れる。";
                    break;
                case 9:
                    hintMessage.text = "チャンネルは３回変えないと。";
                    break;
                case 10:
                    hintMessage.text = "ときどきスワイプでタンスが動かせ\nるよ。";
                    break;
                case 11:
                    hintMessage.text = "岩は３個どかせば\nちょうどいい。";
                    break;
                case 12:
                    hintMessage.text = "餌をペットハウスに置いて猫をおびき\n出せ。";
                    break;
                case 13:
                    hintMessage.text = "猫が後ろを振り返ったその先には何が？";
                    break;
                case 14:
                    hintMessage.text = "クワガタでロープを切れ。";
                    break;
                case 15:
                    hintMessage.text = "木の幹に何か隠れていないか？";
                    break;
                case 16:
                    hintMessage.text = "目覚まし時計で\nオヤジを起こせ！";
                    break;
                case 17:
                    hintMessage.text = "木で川に橋を作った後に糸を切れ。";
                    break;
                case 18:
                    hintMessage.text = "スマホとかじゃ長押しでアイテムをコピーできるんだよ。";
                    break;
                case 19:
                    hintMessage.text = "川の幅の狭いところならタップでジャンプできるよ！";
                    break;
                case 20:
                    hintMessage.text = "車の後ろの床下に鍵を隠してるよ。";
                    break;
                default:
                    hintMessage.text = "タンスや気になるところをタップして友達を探そう。";
                    break;
            }
        }
        else
        {
            // The English texts are written separately rather than derived from the Japanese ones,
            // so edits must be made in each block.
            switch (AppData.StageNumber)
            {
                case 2:
                    hintMessage.text = "You can reach even the top of the tree if you put the ladder.";
                    break;
                case 3:
                    hintMessage.text = "Target he directly with a water gun!";
                    break;
                case 4:
                    hintMessage.text = "Remember the command and enter it correctly.";
                    break;
                case 5:
                    hintMessage.text = "Kick out a cat and the man with the setaria.";
                    break;
                case 6:
                    hintMessage.text = "Shake the coke and explode!";
                    break;
                case 7:
                    hintMessage.text = "Break the balloon with a chestnut.";
                    break;
                case 8:
                    hintMessage.text = "It will break if you knock the pot a few times.";
                    break;
                case 9:
                    hintMessage.text = "You have to change the channel 3 times.";
                    break;
                case 10:
                    hintMessage.text = "Sometimes you can move a chest with swipe.";
                    break;
                case 11:
                    hintMessage.text = "It is good just to remove 3 rocks.";
                    break;
                case 12:
                    hintMessage.text = "Put the bait in the pet house and lure out the cat.";
                    break;
                case 13:
                    hintMessage.text = "What is there cats looked back?";
                    break;
                case 14:
                    hintMessage.text = "Let's cut the rope with stag beetle!";
                    break;
                case 15:
                    hintMessage.text = "Does someone hide at the tree trunk?";
                    break;
                case 16:
                    hintMessage.text = "Wake up the man with an alarm clock.";
                    break;
                case 17:
                    hintMessage.text = "Cut fishing line after make the bridge with wood.";
                    break;
                case 18:
                    hintMessage.text = "You can copy items by long press in the smartphones.";
                    break;
                case 19:
                    hintMessage.text = "You can jump the river with a tap if width is narrow.";
                    break;
                case 20:
                    hintMessage.text = "Sometimes hide the key under the floor behind the car.";
                    break;
                default:
                    // Mirrors the Japanese default for unlisted stages.
                    hintMessage.text = "Tap a chest and the doubt points to find out.";
                    break;
            }
        }
    }
}
