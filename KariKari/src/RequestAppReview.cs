/*
 * Shows a review request dialog when the prompt time stored in PlayerPrefs is absent or has
 * passed. Choosing review opens the store page and stores Never, which stops all later prompts;
 * choosing later stores a time two days ahead.
 */
using System;
using UnityEngine;

/// <summary>
/// AppReviewを催促するManager
/// </summary>
public class RequestAppReview : MonoBehaviour {

    /// <summary>
    /// AppStoreレビューURL
    /// </summary>
    private const string APPSTORE_REVIEW_URL = "http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?pageNumber=0&sortOrdering=1&type=Purple+Software&mt=8&id=";

    /// <summary>
    /// レビューが終了してか就はNever
    /// </summary>
    private const string DONE_REVIEW = "Never";

    ///初期化
    public void Initialize()
    {

    }

    ///レビュー催促を表示
    public void CheckAndExecReviewPrompt()
    {
       if (IsShouldReview())
       {
           // The win counter is reset whenever the dialog appears, whichever button is chosen
           // afterwards.
           GameModel.Instance.User.NumWinsSincePopup = 0;
           GameModel.Instance.ShowDialog(
                LocalizationManager.GetText("appreviewtitle"),
                LocalizationManager.GetText("appreviewmessage"),
                new CommonDialog.ButtonInfo(LocalizationManager.Get("review"), LaunchReviewStore),
                new CommonDialog.ButtonInfo(LocalizationManager.Get("later"), WillLaunchNextTime)
            );
       }
    }

    ///表示するか
    private bool IsShouldReview() {
        //レビュー判定PlayerPrefs
        string timeToPromptReview = PlayerPrefs.GetString("TimeToPromptReview", null);

        //timeToPromptReviewがnull
        if (string.IsNullOrEmpty(timeToPromptReview)) {
            //表示
            return true;
        }

        //DONE_REVIEWが登録されていたら
        if (timeToPromptReview.Equals(DONE_REVIEW)) {
            return false;
        }
        
        //現在時刻がtimeToPromptReviewより未来か
        return DateTime.Parse(timeToPromptReview).CompareTo(DateTime.Now) <= 0;
    }

    ///ストアURLに飛ぶ
    private void LaunchReviewStore() {
        Application.OpenURL (Constants.PlayStoreURL + "&reviewId=0");
        PlayerPrefs.SetString("TimeToPromptReview", DONE_REVIEW);
        // Save writes the change to disk at once instead of waiting for the app to quit.
        PlayerPrefs.Save();
    }

    ///次回またはと言われた時
    private void WillLaunchNextTime() {
        //2日後を設定
        string twoDaysFromNow = DateTime.Now.AddDays(2).ToString();
        // Written with DateTime.ToString and read back with DateTime.Parse, both under the current
        // culture, so the text must stay parseable in the culture in use.
        PlayerPrefs.SetString("TimeToPromptReview", twoDaysFromNow);
        PlayerPrefs.Save();
    }
}
