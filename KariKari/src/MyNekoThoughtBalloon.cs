/*
 * A balloon that shows a localized comment chosen from a confidence level before it opens.
 * Open(float) maps the level onto four bands set by the Constants thresholds, looks up the key's
 * text through GameModel.GetText, and passes the text to Open(string). Open(string) sets the label
 * when one is assigned and then calls the base Open.
 */
using UnityEngine;
using KariKari;

public class MyNekoThoughtBalloon : BaseBalloon
{
    [SerializeField]
    private UILabel commentText;

    public void Open(float confidenceLevel)
    {
        // コメント生成
        var key = string.Empty;
        // Below the half threshold, the balloon does not open at all.
        if (confidenceLevel < Constants.ConfidenceLevelsHalf)
        {
            // 批判のコメントは生成しない
            return;
        }
        else if (confidenceLevel < Constants.ConfidenceLevelsMore)
        {
            key = "nekoCommentHalfConfident";
        }
        else if (confidenceLevel < Constants.ConfidenceLevelsVery)
        {
            key = "nekoCommentMoreConfident";
        }
        else if (confidenceLevel < Constants.ConfidenceLevelsAlwaysWin)
        {
            key = "nekoCommentVeryConfident";
        }
        else
        {
            key = "nekoCommentAlwaysWin";
        }

        key = GameModel.Instance.GetText(key);

        Open(key);
    }

    /// <summary>
    /// new hides the base Open(string), so a call made through a BaseBalloon reference reaches the
    /// base version instead.
    /// </summary>
    public new void Open(string comment)
    {
        if (commentText != null)
        {
            commentText.text = comment;
        }

        Open();
    }

    private void PlayState(string stateName)
    {
        animator.Play(stateName);
        // Records the state name in the inherited lastPlayState field.
        lastPlayState = stateName;
    }

    public void UpdateCommentBalloon(Vector3 localPosition)
    {
        transform.localPosition = localPosition;
    }
}
