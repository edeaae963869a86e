/*
 * Runs one battle scene as a per-frame state machine. StartBattle loads the player and enemy data,
 * prepares the hidden smoke effect and starts the UpdateBattle coroutine. That coroutine calls
 * UpdateBattleStep every frame until the Result step reports the end, then passes the win flag to
 * the MapController. The outcome is read from GameModel before any animation plays. Random damage
 * ticks only decide when the cutin starts, and finalAttack then forces the chosen winner.
 */
using UnityEngine;
using System.Collections;

public class BattleWindow : MonoBehaviour {

	/// <summary>
	/// Steps advance in declared order, each only when its cutin, timer or tap condition is met.
	/// </summary>
	enum BattleStep{
		Start,
		Fight,
		Battle,
		Cutin,
		FinalAttack,
		ResultCutin,
		Wait,
		Result,
		End
	}


	private float m_time;

	[SerializeField]
	private ResultWindow m_ReultWindow_PreFab;
	private ResultWindow m_resultWindow;

	[SerializeField]
	private BattleNeko myNeko;
	[SerializeField]
	private BattleNeko enemyNeko;

	[SerializeField]
	private BattleCutin battleCutin;

	[SerializeField]
	private InputProxy inputProxy;

	[SerializeField]
	private UISprite tapTextSprite;

	[SerializeField]
	private BackgroundImage bgImage;

	private BattleStep battleStep;

	private MapController Controller;

	[SerializeField]
	private ParticleSystem SmokeFxPrefab;

	private ParticleSystem smokeFx;

	/// <summary>
	/// Seconds left in the FinalAttack step before the gong and result cutin; set to 1 when the
	/// final attack lands.
	/// </summary>
	private float waitFx;

	/// <summary>
	/// Seconds until each cat takes its next random hit: seeded to 1–2 s when the Battle step
	/// begins, then reset to 0.5–1.5 s after each hit.
	/// </summary>
	private float myNekoDamageInterval;
	private float enemyNekoDamageInterval;

	/// <summary>
	/// Read once in StartBattle from the battle model, so the result is fixed before the fight is
	/// animated.
	/// </summary>
	private bool isWin;

	/// <summary>
	/// Must run before the battle ends, because UpdateBattle calls Controller.EndBattle when the
	/// last step finishes.
	/// </summary>
	public void Initialize( MapController controller )
	{
		Controller = controller;
	}

	public void StartBattle()
	{
		// The ResultCutin step destroys the smoke object, so each battle creates its own.
		createSmoke();

		gameObject.SetActive(true);

		m_time = 0;
		battleStep = BattleStep.Start;
		battleCutin.gameObject.SetActive(false);

		//ネコと敵のデータ作成
		MyNekoMasterData myData = GameModel.Instance.MyNeko.GetNowMyNekoMasterData();
		EnemyMasterData enemyData = GameModel.Instance.Battle.GetEnemyData();

		// The player's cat is drawn at size 300 with no offset, while the enemy's size and offset
		// come from its master data.
		myNeko.SetParam( myData.ImageName, 300, Vector3.zero, GameModel.Instance.User.NekoName );
		enemyNeko.SetParam( enemyData.EnemyBodyImageName, enemyData.EnemyBodySize, new Vector3(enemyData.BodyOffsetX, enemyData.BodyOffsetY, 0), enemyData.EnemyName );

		isWin = GameModel.Instance.Battle.isWin();

		battleCutin.SetNekoImage( myData.ImageName, enemyData.EnemyBodyImageName );

		// The coroutine yields once per frame until UpdateBattleStep sets isEnded.
		StartCoroutine( "UpdateBattle" );
	}

	IEnumerator UpdateBattle()
	{
		while(true)
		{
			m_time += Time.deltaTime;
			bool isEnded;
			UpdateBattleStep( out isEnded );

			if( isEnded )
			{
				// The reported result is the flag read at start, not anything derived from the HP
				// values.
				Controller.EndBattle( isWin );
				break;
			}

			yield return null;
		}
	}

	private void playFightCutin( )
	{
		battleCutin.gameObject.SetActive(true);
		battleCutin.PlayFight();
	}

	private void createSmoke()
	{
		// 煙 タップを示すエフェクトを生成
		smokeFx = Instantiate(SmokeFxPrefab, Vector3.zero, Quaternion.identity) as ParticleSystem;
		smokeFx.transform.parent = transform;
		smokeFx.transform.localScale = new Vector3(1f, 1f, 1f);
		// Placed 200 units below this window's local position.
		smokeFx.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y - 200f, this.transform.localPosition.z);
		// Kept hidden until the Fight step ends and the cats appear.
		smokeFx.gameObject.SetActive( false );
	}

	private void calcDamage()
	{
		// Set if either cat is hit this frame, so the background shakes once even when both hits
		// land together.
		bool isImpact = false;

		myNekoDamageInterval -= Time.deltaTime;
		if(myNekoDamageInterval <= 0f){
			// Unity's integer Random.Range excludes the maximum, so a hit deals 10 to 19; the
			// float overload includes both ends, so the next hit comes 0.5 to 1.5 s later.
			myNeko.Damage(Random.Range(10, 20));
			myNekoDamageInterval = Random.Range(0.5f, 1.5f);
			isImpact = true;
		}

		enemyNekoDamageInterval -= Time.deltaTime;
		if(enemyNekoDamageInterval <= 0f){
			enemyNeko.Damage(Random.Range(10, 20));
			enemyNekoDamageInterval = Random.Range(0.5f, 1.5f);
			isImpact = true;
		}

		if(isImpact)
		{
			bgImage.Shake();
		}
	}

	private bool isStartCutin()
	{
		// Returns true once either cat's HP fraction is at or below 0.25; for example 0.2 starts
		// the cutin, while 0.3 does not.
		float myNekoHpPer = myNeko.GetHPPer();
		float enemyNekoHpPer = enemyNeko.GetHPPer();

		if(myNekoHpPer <= 0.25f || enemyNekoHpPer <= 0.25f){
			return true;
		}
		return false;
	}

	private void cutin()
	{
		battleCutin.gameObject.SetActive(true);
		battleCutin.Play(isWin);
		// Both cats stay hidden while the cutin plays; finalAttack shows them again.
		myNeko.gameObject.SetActive(false);
		enemyNeko.gameObject.SetActive(false);
	}

	private void finalAttack()
	{
		if(isWin)
		{
			// The loser takes a fixed 100 damage, and End is told which side won.
			enemyNeko.Damage(100);
			myNeko.End(true);
			enemyNeko.End(false);
		}else{
			myNeko.Damage(100);
			myNeko.End(false);
			enemyNeko.End(true);
		}

		myNeko.gameObject.SetActive(true);
		enemyNeko.gameObject.SetActive(true);

		bgImage.Shake();
	}

	private void playResultAnim()
	{
		battleCutin.gameObject.SetActive(true);
		battleCutin.PlayResultCutin(isWin);
	}

	private void openResultWindow()
	{
		//ResultWindow 生成
		m_resultWindow = Instantiate(m_ReultWindow_PreFab) as ResultWindow;
		m_resultWindow.transform.parent = transform;
		m_resultWindow.SetParam(isWin);
		//ResultWindow 表示
		m_resultWindow.transform.localPosition = this.transform.localPosition;
		m_resultWindow.transform.localScale = new Vector3(1f, 1f, 1f);
		GameModel.Instance.ShowMobageAdIconList();
	}

	/// <summary>
	/// Each case checks its exit condition, does the one-time transition work and picks nextStep.
	/// The new step is stored only after the switch, so its handling starts on the next frame.
	/// </summary>
	private void UpdateBattleStep(out bool isEnded)
	{
		isEnded = false;
		BattleStep nextStep = battleStep;

		switch(battleStep){
		case BattleStep.Start:
			playFightCutin();
			nextStep = BattleStep.Fight;
			break;
		case BattleStep.Fight:
			// Waits for the fight cutin started in the Start step to finish.
			if(battleCutin.isEnd()){
				battleCutin.gameObject.SetActive(false);
				myNeko.PlayStartAnim();
				enemyNeko.PlayStartAnim();
				nextStep = BattleStep.Battle;

				smokeFx.gameObject.SetActive( true );
				smokeFx.Play();

				// First hits land 1 to 2 seconds into the Battle step.
				myNekoDamageInterval = Random.Range(1f ,2f);
				enemyNekoDamageInterval = Random.Range(1f ,2f);
			}
			break;
		case BattleStep.Battle:
			calcDamage();

			if(isStartCutin())
			{
				smokeFx.gameObject.SetActive( false );
				smokeFx.Pause();

				cutin();
				nextStep = BattleStep.Cutin;
			}
			break;
		case BattleStep.Cutin:
			if(battleCutin.isEnd()){

				AudioManager.Instance.PlayCutinEnd();

				smokeFx.gameObject.SetActive( true );
				smokeFx.Play();
				smokeFx.Stop();

				battleCutin.gameObject.SetActive(false);
				finalAttack();
				// Gives a one-second pause after the final attack before the gong and the result
				// cutin.
				waitFx = 1f;
				nextStep = BattleStep.FinalAttack;
			}
			break;
		case BattleStep.FinalAttack:
			waitFx -= Time.deltaTime;
			if(waitFx <= 0f){

				AudioManager.Instance.PlayGongEnd();

				playResultAnim();
				nextStep = BattleStep.ResultCutin;
			}
			break;
		case BattleStep.ResultCutin:
			if(battleCutin.isEnd()){

				// 消す
				Destroy( smokeFx.gameObject );

				tapTextSprite.gameObject.SetActive(true);
				nextStep = BattleStep.Wait;
			}
			break;
		case BattleStep.Wait:
			// Waits for a tap only after the tap prompt is shown.
			if(inputProxy.IsTap()){

				battleCutin.gameObject.SetActive(false);
				tapTextSprite.gameObject.SetActive(false);
				openResultWindow();
				nextStep = BattleStep.Result;
			}
			break;
		case BattleStep.Result:
			// m_resultWindow exists only after openResultWindow in the Wait step. isEnded then
			// stops the coroutine loop.
			if(m_resultWindow.isEnd()){
				GameModel.Instance.HideMobageAdIconList();
				isEnded = true;
			}
			break;
		}
		battleStep = nextStep;
	}
}
