/*
 * Fills and drives the post-battle result panel. SetParam runs once right after the window is
 * instantiated. It stops the music, puts the two cat images in the win-side or lose-side anchors,
 * fills the texts from GameModel, logs the battle and plays the open animation. PressButton then
 * steps a three-state machine: a win goes OPEN, SHARE, END with the share panel in between, while
 * a loss goes straight from OPEN to END. BattleWindow polls isEnd to finish the battle.
 */
using UnityEngine;

public class ResultWindow : MonoBehaviour {

	/// <summary>
	/// SHARE is reached only after a win; END makes isEnd return true.
	/// </summary>
	enum STATE
	{
		OPEN,
		SHARE,
		END,
	}

	[SerializeField]
	private UISprite resultSprite;

	[SerializeField]
	private UISprite textSprite;

	[SerializeField]
	private NekoImage winNekoImage;

	[SerializeField]
	private NekoImage loseNekoImage;

	[SerializeField]
	private Transform loseTextTrans;

	[SerializeField]
	private GameObject winEffect;

	[SerializeField]
	private GameObject loseEffect;

	[SerializeField]
	private Transform winMyNekoTrans;

	[SerializeField]
	private Transform winEnemyNekoTrans;

	[SerializeField]
	private Transform loseMyNekoTrans;

	[SerializeField]
	private Transform loseEnemyNekoTrans;

	[SerializeField]
	private GameObject areaObj;

	[SerializeField]
	private UISprite areaImage;

	[SerializeField]
	private UILabel areaText;

	[SerializeField]
	private GameObject karikariObj;

	[SerializeField]
	private UILabel karikariText;

	[SerializeField]
	private ValueChange karikariValue;

	[SerializeField]
	private GameObject weightObj;

	[SerializeField]
	private UILabel weightText;

	[SerializeField]
	private ValueChange weightValue;

	[SerializeField]
	private GameObject enemyCommentObj;

	[SerializeField]
	private UILabel enemyCommentText;

	[SerializeField]
	private UILabel message;

	[SerializeField]
	private ShareController shareController;

	[SerializeField]
	private UILabel buttonLabel;

	[SerializeField]
	private UIButton button;

	[SerializeField]
	private UITweener openAnim;

	private bool isBattleWin;

	private STATE resultState;

	public void SetParam( bool isWin )
	{
		// BGMを止める
		AudioManager.Instance.StopBGM();

		resultState = STATE.OPEN;

		// Clearing first keeps repeated SetParam calls from stacking handlers, so one press runs
		// PressButton once.
		button.onClick.Clear();
		button.onClick.Add( new EventDelegate( () => PressButton( ) ) );

		isBattleWin = isWin;

		EnemyMasterData enemyData = GameModel.Instance.Battle.GetEnemyData();
		MyNekoMasterData myData = GameModel.Instance.MyNeko.GetNowMyNekoMasterData();

		float prevWeight = GameModel.Instance.Battle.GetPrevWeight();
		float nowWeight = GameModel.Instance.Food.NekoWeight;

		// The same two NekoImage objects are reused for both outcomes. winNekoImage always shows
		// the winner at size 300 and loseNekoImage the loser at 160, each reparented to its side's
		// anchor.
		if (isWin)
		{
			winNekoImage.transform.parent = winMyNekoTrans;
			winNekoImage.SetImage(myData.ImageName, 300, Vector3.zero);
			winNekoImage.transform.localPosition = Vector3.zero;

			loseNekoImage.transform.parent = winEnemyNekoTrans;
			loseNekoImage.SetImage(enemyData.EnemyBodyImageName, 160, Vector3.zero);
			loseNekoImage.transform.localPosition = Vector3.zero;

			// GetAreaID returns a nullable, and .Value throws InvalidOperationException if it
			// holds no area.
			int areaID = GameModel.Instance.Battle.GetAreaID().Value;
			AreaMasterData areaData = GameModel.Instance.AreaMaster.GetData( areaID );

			areaObj.SetActive( true );
			areaImage.spriteName = areaData.ThumbnailImageName;
			areaText.text = string.Format( GameModel.Instance.GetText( "areaCapture" ), areaData.AreaName );

			resultSprite.spriteName = "battle_tx_win";
			textSprite.spriteName = "result_tx_win";

			karikariObj.SetActive(true);

			int addPlateLevel = GameModel.Instance.Battle.GetAddPlateLevel();
			// A nonzero plate-level gain shows the plate's karikari limit before and after from
			// plate master data; otherwise the food limit before and after is shown.
			if (addPlateLevel != 0)
			{
				karikariText.text = GameModel.Instance.GetText( "karikariPlateUp" );
				karikariValue.SetUnitText( GameModel.Instance.GetText( "karikariKai" ) );

				PlateMasterData prevData = GameModel.Instance.PlateMaster.GetData(GameModel.Instance.Battle.GetPrevPlateLevel());
				PlateMasterData nowData = GameModel.Instance.PlateMaster.GetData(GameModel.Instance.Plate.GetNowLevel());

				// Cast to ulong to match ValueChange.SetValue.
				karikariValue.SetValue( (ulong)prevData.KariKariLimit, (ulong)nowData.KariKariLimit);
			}
			else
			{
				karikariText.text = GameModel.Instance.GetText( "karikariLimitUp" );
				karikariValue.SetUnitText( GameModel.Instance.GetText( "karikari" ) );
				karikariValue.SetValue( GameModel.Instance.Battle.GetPrevFoodLimit(), GameModel.Instance.Food.FoodLimit );
			}

			weightObj.SetActive(true);
			weightText.text = GameModel.Instance.GetText( "weightDown1" );
			weightValue.SetUnitText( GameModel.Instance.GetText( "kg" ) );
			weightValue.SetValueF( prevWeight, nowWeight );

			winEffect.SetActive(true);

			message.text = GameModel.Instance.GetText( "weightUpMessage" );
			buttonLabel.text = GameModel.Instance.GetText( "tapNext" );
			
			// The review prompt check runs only after tutorial 5 has finished.
			if(GameModel.Instance.User.IsTutorialEnded( 5 ))
			{
				GameModel.Instance.CheckAndExecReviewPrompt();
			}

			AudioManager.Instance.PlayWin();
		}
		else
		{
			loseNekoImage.transform.parent = loseMyNekoTrans;
			loseNekoImage.SetImage(myData.ImageName, 160, Vector3.zero);
			loseNekoImage.transform.localPosition = Vector3.zero;

			winNekoImage.transform.parent = loseEnemyNekoTrans;
			winNekoImage.SetImage(enemyData.EnemyBodyImageName, 300, Vector3.zero);
			winNekoImage.transform.localPosition = Vector3.zero;

			resultSprite.spriteName = "battle_tx_lose";
			textSprite.spriteName = "result_tx_lose";
			// Only the loss layout moves the text sprite, into loseTextTrans.
			textSprite.transform.parent = loseTextTrans;
			textSprite.transform.localPosition = Vector3.zero;

			weightObj.SetActive(true);
			weightText.text = GameModel.Instance.GetText( "weightDown2" );
			weightValue.SetUnitText( GameModel.Instance.GetText( "kg" ) );
			weightValue.SetValueF( prevWeight, nowWeight );

			enemyCommentObj.SetActive(true);
			enemyCommentText.text = enemyData.EnemyWinComment;

			loseEffect.SetActive(true);

			message.text = GameModel.Instance.GetText( "weightUpMessage" );
			buttonLabel.text = GameModel.Instance.GetText( "backToKariKari" );

			AudioManager.Instance.PlayLose();
		}

		// Both outcomes reach this tutorial and the log call. The logged weight uses
		// Convert.ToInt32, which rounds halves to even, so 52.5 logs as 52.
		GameModel.Instance.ShowTutorial( 5 );

		// ログ
		GameModel.Instance.LogBattleAnalytics(
			isWin,
			GameModel.Instance.Battle.GetAreaID().Value,
			GameModel.Instance.Map.GetRound(),
			System.Convert.ToInt32( prevWeight ) );

		openAnim.Play();
	}

	/// <summary>
	/// On a loss, shows a one-button dialog only when the user model's lose count equals exactly 1.
	/// </summary>
	public void EndOpenAnim()
	{
		if (!isBattleWin && GameModel.Instance.User.GetBattleLose() == 1)
		{
			GameModel.Instance.ShowDialog(GameModel.Instance.GetText("loseDialogTitle"), GameModel.Instance.GetText("loseDialogMessage"), new CommonDialog.ButtonInfo(GameModel.Instance.GetText("yes"), null), null);
		}
	}

	/// <summary>
	/// Bound to the button in SetParam.
	/// </summary>
	public void PressButton()
	{
		switch( resultState )
		{
		case STATE.OPEN:
			if(isBattleWin)
			{
				resultState = STATE.SHARE;

				// Hides the weight and karikari rows and the message so the share panel takes
				// their place.
				weightObj.SetActive(false);
				karikariObj.SetActive(false);

				// メッセージは消す
				message.gameObject.SetActive( false );

				shareController.gameObject.SetActive(true);
				int areaID = GameModel.Instance.Battle.GetAreaID().Value;
				AreaMasterData areaData = GameModel.Instance.AreaMaster.GetData( areaID );
				shareController.ShowShare(GameModel.Instance.GetText("shareTextTitle"), GameModel.Instance.GetText("shareTextMessage", GameModel.Instance.User.NekoName, areaData.AreaName));

				buttonLabel.text = GameModel.Instance.GetText( "backToKariKari" );
			}
			else
			{
				resultState = STATE.END;
			}
			break;
		case STATE.SHARE:
			resultState = STATE.END;

			shareController.DisableButton();
			break;
		case STATE.END:
			break;
		}

		// The decide sound plays on every press, including presses in END, which change nothing.
		AudioManager.Instance.PlayDecideNormal();
	}

	public bool isEnd()
	{
		return resultState == STATE.END;
	}
}
