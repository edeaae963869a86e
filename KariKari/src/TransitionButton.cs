/*
 * Drives the button that leads to the battle screen. A click marks the map as checked, plays the
 * transition sound, locks the map camera and starts the curtain. After InitializeBattleButton, a
 * repeating check opens the tutorial balloon while the player has not yet used the button and can
 * beat an enemy. When the cat is confident enough, it also starts a looping blink made of chained
 * iTween fades.
 */
using UnityEngine;
using System.Collections;

public class TransitionButton : MonoBehaviour
{
	[SerializeField]
	private UIButton selfButton; // ボタン
	[SerializeField]
	private BrimmedFont selfLabel; // 文言
	[SerializeField]
	private UISprite blink; // きらめき
	[SerializeField]
	private TutorialBalloon tutorialBalloon; // 吹き出し

	private float timeToStartTutorialCheck = 12.0f;
	private float checkTutorialRepeatRate = 10.0f;

	private float lastCheckNekoWeight; // 最後に対決画面に遷移したネコ重量

	private bool isAlreadyBlink;
	private int blinkCount;

	void Start ()
	{
		// Replaces the serialized reference with the UIButton on this object, so the click handler
		// is attached to that button.
		selfButton = gameObject.GetComponent<UIButton> ();
		selfButton.onClick.Add (new EventDelegate (() => {
			// Marking the map as checked stops CheckUpdateBattleTutorial from showing the balloon
			// from now on.
			GameModel.Instance.User.StillMapCheckedConfidenceLevel = true;
			AudioManager.Instance.PlayTransition();
			GameModel.Instance.Map.LockCamera (true);
			GameModel.Instance.AutoInCurten (true);
		}));

		selfLabel.text = LocalizationManager.GetSceneText ("transitionButton");
		if (tutorialBalloon != null) {
			tutorialBalloon.Initialize ();
		}
	}

	public void ShowTutorialBalloon()
	{
		tutorialBalloon.Open();
	}

	public void HideTutorialBalloon()
	{
		tutorialBalloon.Close();
	}

	public void InitializeBattleButton()
	{
		// Called by method name: the first check runs 12 s after this call, then every 10 s.
		InvokeRepeating( "CheckUpdateBattleTutorial", timeToStartTutorialCheck, checkTutorialRepeatRate );
	}

	public void CheckUpdateBattleTutorial()
	{
		float nowNekoWeight = GameModel.Instance.Food.NekoWeight;
		// The balloon needs an unchecked map, a weight above lastCheckNekoWeight and a beatable
		// enemy. The blink also needs a blink sprite and a confidence level of at least
		// Constants.ConfidenceLevelsVery.
		if ( GameModel.Instance.User.StillMapCheckedConfidenceLevel == false && 
			nowNekoWeight > lastCheckNekoWeight && 
			GameModel.Instance.User.HasBeatableEnemy() ) {
			ShowTutorialBalloon();
			if ( (blink != null) && (GameModel.Instance.User.MyNekoConfidenceLevel() >= Constants.ConfidenceLevelsVery) ) {
				StartCoroutine( StartBlink() );
			}
		}
	}

	IEnumerator StartBlink()
	{
		// The 10 s check can request the blink again and again; this flag keeps a single blink
		// loop running.
		if (isAlreadyBlink) {
			yield break;
		}
		isAlreadyBlink = true;
		blink.gameObject.SetActive (true);
		// Each 4 s cycle plays two flashes of 0.3 s in and 0.3 s out (1.2 s), then stays dark for
		// the remaining 2.8 s.
		while (true) {
			blinkCount = 0;
			FadeIn ();
			yield return new WaitForSeconds (4.0f);
		}
	}

	void FadeIn()
	{
		Hashtable param = new Hashtable ();
		param.Add ("from", 0.0f);
		param.Add ("to", 0.8f);
		param.Add ("time", 0.3f);
		param.Add ("easetype", iTween.EaseType.easeOutSine);
		// iTween calls onupdate and oncomplete by method name on this object, so colorUpdate and
		// fadeinComplete must keep these names.
		param.Add ("onupdatetarget", gameObject);
		param.Add ("onupdate", "colorUpdate");
		param.Add ("oncompletetarget", gameObject);
		param.Add ("oncomplete", "fadeinComplete");

		iTween.ValueTo(blink.gameObject, param);
	}

	void colorUpdate(float alpha)
	{
		// Only alpha changes; the sprite's tint is kept.
		blink.color = new Color(blink.color.r, blink.color.g, blink.color.b, alpha);
	}

	void fadeinComplete()
	{
		FadeOut ();
	}

	void FadeOut()
	{
		Hashtable param = new Hashtable ();
		param.Add ("from", 0.8f);
		param.Add ("to", 0.0f);
		param.Add ("time", 0.3f);
		param.Add ("easetype", iTween.EaseType.easeOutSine);
		param.Add ("onupdatetarget", gameObject);
		param.Add ("onupdate", "colorUpdate");
		param.Add ("oncompletetarget", gameObject);
		param.Add ("oncomplete", "fadeoutComplete");
		
		iTween.ValueTo(blink.gameObject, param);
	}

	void fadeoutComplete()
	{
		// A count of 1 after the first fade-out starts the second flash; 2 ends the pair until
		// StartBlink resets the count.
		blinkCount++;
		if (blinkCount < 2) {
			FadeIn ();
		}
	}
}
