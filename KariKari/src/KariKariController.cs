/*
 * Runs the food-clicking scene. Start initializes the scene's components, restores the super paw
 * if its facility level is above zero, and then either shows the title or skips straight into
 * play. Update forwards each frame to the neko, plate, food pile, facility, character manager and
 * combo. Taps arrive through FoodClick, which feeds the combo and spawns foods. Hiding the title
 * chains two iTween fades whose end calls OnStartKariKari. A fortune object can appear on start,
 * on resume or on a combo bonus, and fortuneKariKariInstance keeps at most one alive at a time.
 */
using UnityEngine;
using System.Collections;

public class KariKariController : MonoBehaviour 
{
	/// <summary>
	/// Facility id that AppearNewCharactor sends to the neko paw instead of the character manager;
	/// Start also checks this facility's level.
	/// </summary>
	private const int SUPER_NEKO_PAW_FACILITY_ID = 8;

	[SerializeField] private GameObject uiButtonPrefab = null;

	[SerializeField] private NekoPaw nekoPaw;
	[SerializeField] private FoodFactory foodFactory;
	[SerializeField] private MyNeko myneko;
	[SerializeField] private KariKari.Plate plate;
	[SerializeField] private BackgroundImage backGround;
	[SerializeField] private MountKariKari mountKariKari;
	[SerializeField] private Facility facility;
	[SerializeField] private FacilityCharaManager charaManager;
	[SerializeField] private TitleScreen titleScreen;
	[SerializeField] private Combo combo;
	/// <summary>
	/// Prefab cloned by CreateFortuneKariKari; the cast there yields null if the clone is not a
	/// FortuneKariKari.
	/// </summary>
	[SerializeField] private FortuneKariKari fortuneKariKariPrefab = null;
	[SerializeField] private FortuneWindow fortuneWindow = null;

	/// <summary>
	/// The single live fortune object; while it is non-null CreateFortuneKariKari refuses to make
	/// another, and DeleteFortuneKariKari clears it.
	/// </summary>
	private FortuneKariKari fortuneKariKariInstance = null;
	[SerializeField] private bool showPlateArrow = true;

	[SerializeField] private UIPanel KariKariPanel;
	/// <summary>
	/// Fetched in Start from the title screen; hideTitleScreenUpdate writes its alpha during the
	/// fade.
	/// </summary>
	private UIPanel TitlePanel;
	/// <summary>
	/// Set by the first OnStartKariKari so that the later call from the fade's end does nothing.
	/// </summary>
	private bool isStartedKariKari = false;
	[SerializeField] private UIPanel FacilityPanel;

	[SerializeField] private UIButton loginButton;

	[SerializeField] private Agreement agreement;
	[SerializeField] private TransitionButton battleTransitionButton;
	
	void Start ()
	{
		nekoPaw.Initialize(this);
		foodFactory.Initialize();
		// -1 for both sizes means no fixed size, so MyNeko scales the cat from the model's width
		// and height base.
		myneko.Initialize (-1, -1, true);
		plate.Initialize(this);
		mountKariKari.Initialize();
		facility.Initialize();
		titleScreen.Initialize(this);
		charaManager.Initialize();
		backGround.Initiliaze();
		combo.Initialize();
		fortuneWindow.Initialize();

		FacilityItem superNekoPawFacilityItem = GameModel.Instance.Facility.GetFacilityData(SUPER_NEKO_PAW_FACILITY_ID);
		// A missing record or level 0 leaves the super paw off; isFast true passes the fast flag,
		// since this restores saved state rather than a new unlock.
		if (superNekoPawFacilityItem != null && 0 < superNekoPawFacilityItem.level ) {
			AppearNewCharactor(SUPER_NEKO_PAW_FACILITY_ID, true);
		}
		// Subscribed after the restore above, so later facility changes reach AppearNewCharactor
		// through this callback.
		facility.AppearChara = AppearNewCharactor;		// Facilityのイベント通知
		
		GameModel.Instance.CheckAndLaunchPopup();
		// The sprite path is the "BackGround/" folder plus the user's chosen background name,
		// loaded from Resources.
		backGround.SetSpriteImage (Resources.Load<Sprite>("BackGround/" + GameModel.Instance.User.SelectBackGroundName) );
		// Must run before HideTitleScreen in the else branch, because that starts a fade whose
		// update callback uses TitlePanel.
		TitlePanel = titleScreen.GetComponent<UIPanel>();
		if (GameModel.Instance.ShowTitleScreen){
			ShowTitleScreen();
		}else{
			HideTitleScreen();
			OnStartKariKari();
		}
	}

	public void FoodClick()
	{
		if(GameModel.Instance.Food.IsFoodLimit() == false)		// Foodが満タンの場合はComboとしてカウントしない
		{
			combo.AddCombo();
			// Only a bonus combo adds extra food, shows the bonus label, plays the paw combo and
			// rolls the combo fortune.
			if(combo.isComboBonus())
			{
				ulong bonusFood = combo.GetComboBonus();
				GameModel.Instance.Food.AddFoods(bonusFood);
				combo.ShowBonusLabel(bonusFood);

				nekoPaw.Combo();
				CheckFortuneKariKariOnCombo();
			}
		}

		// Foods are spawned even when the store is full; for example, OneClickFood 3 gives three
		// CreateFoodByClick calls per tap, and 0 gives none.
		for (int oneClickCounter = 0; oneClickCounter < GameModel.Instance.Food.OneClickFood; oneClickCounter++) 
		{
			foodFactory.CreateFoodByClick ();
		}
	}

	/// <summary>
	/// Routes an unlocked facility: the super paw id enables the paw, and any other id makes the
	/// character manager show that facility's character.
	/// </summary>
	private void AppearNewCharactor(int facilityId, bool isFast)
	{
		if(facilityId == SUPER_NEKO_PAW_FACILITY_ID){
			nekoPaw.EnableSuperNekoPaw(isFast);
		}else{
			charaManager.AppearChara (facilityId, isFast);
		}
	}

	void Update () 
	{
		// The model's size is passed as the fixed size here; MyNeko hands these arguments only to
		// the tap trigger, while the sprite uses the size stored at Initialize.
		myneko.UpdateMyNeko (GameModel.Instance.MyNeko.GetWidthBase(), GameModel.Instance.MyNeko.GetHeightBase());
		plate.UpdatePlate ();
		mountKariKari.UpdateMountKariKari ();
		facility.UpdateFacility ();
		charaManager.UpateFacilityCharaManager ();
		combo.UpdateCombo ();
	}

	public bool WillShowPlateArrow()
	{
		// The arrow needs the inspector switch on, the plate at rest and the title flag cleared.
		return showPlateArrow && !plate.PlateIsMoving() && !GameModel.Instance.ShowTitleScreen;
	}

	/// <summary>
	/// Shows the title over a hidden game panel, adds the debug-build buttons and the login button.
	/// </summary>
	private void ShowTitleScreen()
	{
		GameModel.Instance.ShowMobageAdIconList();
		titleScreen.gameObject.SetActive(true);
		KariKariPanel.gameObject.SetActive(false);
		ShowDebugDataResetButton();
		ShowLoginButton();

	}
	/// <summary>
	/// iTween calls the update and completion handlers by their string names on this object, so
	/// renaming either method breaks the fade.
	/// </summary>
	public void HideTitleScreen()
	{
		GameModel.Instance.HideMobageAdIconList();
		HideLoginButton();
        
		Hashtable param = new Hashtable();
		param.Add("from",1f);
		param.Add("to",0f);                    
		param.Add("time",0.5f);
		param.Add("easetype",iTween.EaseType.easeOutSine);
		param.Add("onupdatetarget",this.gameObject);
		param.Add("onupdate","hideTitleScreenUpdate");
		param.Add("oncompletetarget",this.gameObject);
		param.Add("oncomplete","hideTitleScreenComplete");
		// Fades the value from 1 to 0 over 0.5 s with ease-out sine; hideTitleScreenUpdate applies
		// each step to TitlePanel.alpha.
		iTween.ValueTo(titleScreen.gameObject,param);
		
		// Cleared at once, not when the fade ends, so WillShowPlateArrow can turn true while the
		// title is still fading out.
		GameModel.Instance.ShowTitleScreen = false;
		myneko.SetUpNekoComment();
		battleTransitionButton.InitializeBattleButton();
	}

	private void hideTitleScreenUpdate(float value)
	{
		TitlePanel.alpha = value;
	}

	/// <summary>
	/// Swaps the title for the game panel at alpha 0, then fades the game panel in over 0.5 s and
	/// ends in OnStartKariKari.
	/// </summary>
	private void hideTitleScreenComplete()
	{
		titleScreen.gameObject.SetActive(false);
		KariKariPanel.gameObject.SetActive(true);
		KariKariPanel.alpha = 0;
		// FacilityPanel starts hidden and jumps to full alpha on the first fade step.
		FacilityPanel.alpha = 0;
		
		Hashtable param = new Hashtable();
		param.Add("from",0f);
		param.Add("to",1f);                    
		param.Add("time",0.5f);
		param.Add("easetype",iTween.EaseType.easeOutSine);
		param.Add("onupdatetarget",this.gameObject);
		param.Add("onupdate","showKariKariPanelUpdate");
		param.Add("oncompletetarget",this.gameObject);
		param.Add("oncomplete","OnStartKariKari");
		iTween.ValueTo(KariKariPanel.gameObject,param);
	}

	private void showKariKariPanelUpdate(float value)
	{
		KariKariPanel.alpha = value;
		FacilityPanel.alpha = 1; // Facilityだけここで同時に表示する
	}

	private void OnStartKariKari()
	{
		// With the title skipped, both Start and the title's fade-out end call this; it runs once.
		if (isStartedKariKari)
		{
			return;
		}
		// The flag is set before the calls below, so a re-entrant call also returns early.
		isStartedKariKari = true;
		GameModel.Instance.ShowInformationBar("karikari");
		CheckFortuneKariKariOnStart();
		ShowTutorial();
	}
	
	private void ShowTutorial()
	{
		StartCoroutine(ShowTutorialSub());
	}
	
	/// <summary>
	/// Waits one second after play starts, then asks the model to show the first scene tutorial.
	/// </summary>
	private IEnumerator ShowTutorialSub()
	{
		yield return new WaitForSeconds(1f);
		GameModel.Instance.ShowTutorial(TutorialScreen.TUTORIAL_KARIKARI_01);
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		// On resume the start fortune check is rolled again; CreateFortuneKariKari ignores it if a
		// fortune object already exists.
		if(pauseStatus == false)		// 状態；復帰
		{
			CheckFortuneKariKariOnStart();
		}
	}

	private void CheckFortuneKariKariOnStart()
	{
		if(GameModel.Instance.User.CheckFortuneWinOnSceneStart() == true)
		{
			CreateFortuneKariKari();
		}
	}

	private void CheckFortuneKariKariOnCombo()
	{
		if(GameModel.Instance.User.CheckFortuneWinOnCombo() == true)
		{
			CreateFortuneKariKari();
		}
	}

	/// <summary>
	/// Spawns the fortune object only when none exists and all tutorials have ended, attaches it to
	/// the game panel, wires its tap and end-position callbacks, and plays the show sound.
	/// </summary>
	private void CreateFortuneKariKari()
	{
		if(this.fortuneKariKariInstance != null){ return; }		// 作られている時は新規作成しない
		if(GameModel.Instance.User.IsAllTutorialEnded() == false){ return; }
		FortuneKariKari fortuneKariKari = Instantiate(this.fortuneKariKariPrefab) as FortuneKariKari;
		if(fortuneKariKari != null)
		{
			fortuneKariKari.Initialize(this.KariKariPanel.gameObject);
			fortuneKariKari.onTapped = OnFortuneKariKariTap;
			fortuneKariKari.onReachEndPos = OnFortuneKariKariEndPos;
			this.fortuneKariKariInstance = fortuneKariKari;
			AudioManager.Instance.PlayFortuneShow();
		}
		else
		{
			Debug.LogError("Failed to Instantiate Fortune KariKari");
		}
	}

	/// <summary>
	/// A second call finds the field null and does nothing, so both the tap path and the
	/// end-position path may call it.
	/// </summary>
	private void DeleteFortuneKariKari()
	{
		if(this.fortuneKariKariInstance != null)
		{
			if(this.fortuneKariKariInstance.gameObject != null)
			{
				Destroy(this.fortuneKariKariInstance.gameObject);
			}
			this.fortuneKariKariInstance = null;
		}
	}

	/// <summary>
	/// The fortune is pulled at the moment of the tap; the window opens half a second later.
	/// </summary>
	private void OnFortuneKariKariTap()
	{
		FortuneMasterData fortuneMasterData = GameModel.Instance.User.PullFortune();
		StartCoroutine(ShowFortuneKariKariWindow(fortuneMasterData));
	}

	private void OnFortuneKariKariEndPos()
	{
		DeleteFortuneKariKari();
	}

	private IEnumerator ShowFortuneKariKariWindow(FortuneMasterData fortuneMasterData)
	{
		yield return new WaitForSeconds(0.5f);
		// If the object reached its end position during the wait, it was already deleted and this
		// call does nothing.
		DeleteFortuneKariKari();
		fortuneWindow.Open(fortuneMasterData);
	}

	/// <summary>
	/// Only in debug builds, adds two buttons to the title from the generic button prefab: the left
	/// one wipes PlayerPrefs and the cached save file and recreates user data, and the right one
	/// opens the SDK logout dialog.
	/// </summary>
	void ShowDebugDataResetButton()
	{
		if ( Debug.isDebugBuild ) {
			GameObject uiRoot = GameObject.Find ("UI Root");
			UICamera uiCamera = uiRoot.GetComponentInChildren<UICamera> ();
			Camera camera = uiCamera.GetComponent<Camera> ();

			GameObject buttonLeft = Instantiate (this.uiButtonPrefab) as GameObject;
			buttonLeft.transform.parent = titleScreen.transform;
			buttonLeft.transform.localScale = new Vector3 (1f, 1f, 1f);
			// World y is set to 80% of the UI camera's orthographic half-height; the next line
			// replaces only local x and z and keeps the local y this produced.
			buttonLeft.transform.position = new Vector3(0f, camera.orthographicSize * 0.8f, 0f );
			buttonLeft.transform.localPosition = new Vector3 (-260f, buttonLeft.transform.localPosition.y, 0f);
			UIButton uiButtonLeft = buttonLeft.GetComponent<UIButton> ();
			uiButtonLeft.onClick.Add (new EventDelegate (() => {
				PlayerPrefs.DeleteAll ();
				System.IO.File.Delete (Application.temporaryCachePath + "/save.dat");
				GameModel.Instance.CreateUserData ();
			}));
			UISprite buttonSpriteLeft = buttonLeft.GetComponent<UISprite> ();
			buttonSpriteLeft.width = 100;
			buttonSpriteLeft.height = 50;
			// Sprite depth 101 and label depth 102 keep the label drawn above its button.
			buttonSpriteLeft.depth = 101;
			UILabel labelLeft = buttonLeft.GetComponentInChildren<UILabel> ();
			labelLeft.text = GameModel.Instance.GetText ("datareset");
			labelLeft.fontSize = 15;
			labelLeft.depth = 102;
		
			GameObject buttonRight = Instantiate (this.uiButtonPrefab) as GameObject;
			buttonRight.transform.parent = titleScreen.transform;
			buttonRight.transform.localScale = new Vector3 (1f, 1f, 1f);
			buttonRight.transform.position = new Vector3(0f, camera.orthographicSize * 0.8f, 0f );
			buttonRight.transform.localPosition = new Vector3 (260f, buttonRight.transform.localPosition.y, 0f);
			UIButton uiButtonRight = buttonRight.GetComponent<UIButton> ();
			uiButtonRight.onClick.Add (new EventDelegate (() => {
				MobageSDKFacade.ShowLogoutDialog();
			}));
			UISprite buttonSpriteRight = buttonRight.GetComponent<UISprite> ();
			buttonSpriteRight.width = 100;
			buttonSpriteRight.height = 50;
			buttonSpriteRight.depth = 101;
			UILabel labelRight = buttonRight.GetComponentInChildren<UILabel> ();
			labelRight.text = GameModel.Instance.GetText ("logout");
			labelRight.fontSize = 15;
			labelRight.depth = 102;
		}
	}
	
	/// <summary>
	/// The login button and the agreement are shown only when the SDK has no login session, and
	/// both are left alone when no login button is assigned.
	/// </summary>
	void ShowLoginButton()
	{
		if(loginButton != null)
		{
			loginButton.GetComponentInChildren<UILabel>().text = GameModel.Instance.GetText("login");
			loginButton.gameObject.SetActive(!MobageSDKFacade.HasLoginSession);
            agreement.gameObject.SetActive(!MobageSDKFacade.HasLoginSession);
		}
	}
	
	void HideLoginButton()
	{
		if(loginButton != null)
		{
			loginButton.gameObject.SetActive(false);
		}
	}
}
