/*
 * Runs the end-of-map summary screen. Open fills the complete panel with wins, losses, food eaten,
 * play time and weight, keeps integer copies for analytics, starts the open animation and sets
 * TOTAL_RESULT. The first PressNextButton swaps confetti for smoke and hides the button. Update
 * then waits five seconds in EFFECT before setRebelParam shows the rebel panel and sets REBEL, and
 * a further press sets END. TotalResultWindow polls isRebel and isEnd to react to those steps.
 */
using UnityEngine;

public class TotalResult : MonoBehaviour {

    public enum STEP
    {
	    TOTAL_RESULT,
	    EFFECT,
	    REBEL,
	    END,
        RESTART,
    }

    [SerializeField]
    private GameObject complete;

    [SerializeField]
    private GameObject rebel;

    [SerializeField]
    private GameObject share;

    [SerializeField]
    private GameObject supporter;

    [SerializeField]
    private UISprite titleTextBG;
    [SerializeField]
    private UILabel titleText;

    [SerializeField]
    private NekoImage nekoImage;
    [SerializeField]
    private NekoImage grayScaleNekoImage;

    [SerializeField]
    private UILabel battleText;

    [SerializeField]
    private UILabel karikariText;

    [SerializeField]
    private UILabel timeText;

    [SerializeField]
    private UILabel weightText;

    [SerializeField]
    private UILabel rebelMessage;

    [SerializeField]
    private UILabel rebelBody;

    [SerializeField]
    private EffectSpawner effect;

    [SerializeField]
    private UIButton button;

    [SerializeField]
    private UITweener openAnim;

    [SerializeField]
    private UITweener ribonAnim;

    [SerializeField]
    private UILabel shareText;

    [SerializeField]
    private UILabel supporterText;

    [SerializeField]
    private ShareController shareController;

    /// <summary>
    /// Seconds spent in the EFFECT step; at 5 the rebel panel opens.
    /// </summary>
    float waitTime;

    /// <summary>
    /// Integer values captured by setCompleteParam for LogCompleteParamToAnalytics, so logging only
    /// has real values after Open.
    /// </summary>
    int logRound;
    int logWeight;
    int logEatenAmount;
    int logWins;
    int logLosses;
    int logMinutes;
    int logHours;

    STEP step;


	public void Open()
	{
		// BGMを止める
		AudioManager.Instance.StopBGM();

		setCompleteParam();

		openAnim.gameObject.SetActive(true);
		openAnim.Play();

		AudioManager.Instance.PlayConquest();

		step = STEP.TOTAL_RESULT;
	}

    public void LogCompleteParamToAnalytics()
    {
        // ログ
		GameModel.Instance.LogMapCompleteWeightAnalytics(logRound, logWeight);
		GameModel.Instance.LogMapCompleteKarikariAnalytics(logRound, logEatenAmount);
		GameModel.Instance.LogMapCompleteWinsAnalytics(logRound, logWins);
		GameModel.Instance.LogMapCompleteLossesAnalytics(logRound, logLosses);
		GameModel.Instance.LogMapCompleteTimeAnalytics(logRound, logHours, logMinutes);
    }

	private void setCompleteParam()
	{
		titleText.text = GameModel.Instance.GetText( "areaComplete" );

		logWins = GameModel.Instance.User.GetBattleWin();
		logLosses = GameModel.Instance.User.GetBattleLose();
		logRound = GameModel.Instance.Map.GetRound();

		battleText.text = GameModel.Instance.GetText("completeBattle", logWins, logLosses);

		// Convert.ToInt32 rounds to the nearest integer, with halves going to even.
		logEatenAmount = System.Convert.ToInt32( GameModel.Instance.Food.TotalFood );
		karikariText.text = GameModel.Instance.GetText("completeKariKari", GameModel.Instance.Food.TotalFood);

		// Elapsed local time since the stored start string. DateTime.Parse throws FormatException
		// if that string cannot be parsed.
		System.TimeSpan time = System.DateTime.Now - System.DateTime.Parse(GameModel.Instance.User.PlayStartTime);

		// TotalHours is truncated to whole hours, while Minutes is only the 0–59 component; 1 day
		// 2 h 5 min gives 26 hours and 5 minutes.
		logHours = (int)time.TotalHours;
		logMinutes = time.Minutes;
		timeText.text = GameModel.Instance.GetText("completeTime", logHours, logMinutes);

		logWeight = System.Convert.ToInt32( GameModel.Instance.Food.NekoWeight );
		weightText.text = GameModel.Instance.GetText("completeWeight", GameModel.Instance.Food.NekoWeight);

		MyNekoMasterData masterData = GameModel.Instance.MyNeko.GetNowMyNekoMasterData();
		nekoImage.SetImage(masterData.ImageName, 300, Vector3.zero);
		grayScaleNekoImage.SetImage(masterData.ImageName, 160, Vector3.zero);

		shareText.text = GameModel.Instance.GetText( "shareComplete" );

		shareController.ShowShare(GameModel.Instance.GetText("completeShareTextTitle"), GameModel.Instance.GetText("completeShareTextMessage", GameModel.Instance.User.NekoName));

		complete.SetActive(true);
	}

	private void setRebelParam()
	{
		titleText.text = GameModel.Instance.GetText( "rebelTitle" );
		rebelMessage.text = GameModel.Instance.GetText( "rebelMessage" );
		rebelBody.text = GameModel.Instance.GetText( "rebelBody" );

		// リボルトは青スプライト
		titleTextBG.spriteName = "sresult_pl_blue";

		complete.SetActive(false);
		rebel.SetActive(true);

		ribonAnim.gameObject.SetActive(true);
		ribonAnim.enabled = true;
		ribonAnim.Play();

		// The supporter panel appears only in round 1.
		if (GameModel.Instance.Map.GetRound() == 1)
		{
			supporterText.text = GameModel.Instance.GetText("completeSupporterText");
			supporter.SetActive(true);
		}

		// Shows the button again after the TOTAL_RESULT press hid it.
		button.gameObject.SetActive(true);

		// REBEL is the step TotalResultWindow waits for before restarting the game.
		step = STEP.REBEL;
	}
	
	public void PlayConfetti()
	{
		effect.PlayConfetti();
	}
	
	public void PressNextButton()
	{
		// A press during EFFECT only plays the sound; that step is left by Update.
		switch( step )
		{
		case STEP.TOTAL_RESULT:
			effect.StopConfetti();
			effect.PlaySmoke();

			// BGMを戻す
			AudioManager.Instance.PlayBattleBGM();

			button.gameObject.SetActive( false );

			share.SetActive( false );

			step = STEP.EFFECT;
			break;
		case STEP.EFFECT:
			break;
		case STEP.REBEL:
			step = STEP.END;
			break;
		}

		AudioManager.Instance.PlayDecideNormal();
	}
	
	public bool isEnd()
	{
		return step == STEP.END;
	}

    public bool isRebel()
    {
        return step == STEP.REBEL;
    }
	
	void Update()
	{
		if (step == STEP.EFFECT)
		{
			waitTime += Time.deltaTime;
			// setRebelParam changes step to REBEL, so this block runs once.
			if (waitTime >= 5.0f)
			{
				effect.StopSmoke();
				
				setRebelParam();
			}
		}
	}
}
