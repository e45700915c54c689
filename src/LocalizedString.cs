/*
 * Builds the share message, choosing Japanese or English by AppData.IsJapanese and appending
 * AppData's achievement rate followed by a percent sign.
 */
using UnityEngine;

/// <summary>
/// 各言語の切り替え設定
/// </summary>
public static class LocalizedString
{
    #region Share
    // シェアメッセージ
    public static string Share_Message
    {
        get
        {
            if (AppData.IsJapanese)
            {
                return "サクッと遊べるゆるーい脱出ゲーム「かくれんぼ」攻略率" + AppData.GetAchievementRate() + "%";
            }
            else {
                return "Funny Escape room game \"Hide and seek\". Achievement rate " + AppData.GetAchievementRate() + "%";
			}
        }
    }
    #endregion

}
