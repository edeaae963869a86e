/*
 * Builds and owns the shared UI for every scene and routes game-wide requests to it. Awake
 * registers the instance with GameModel, then creates the curtain panel, the top panel holding the
 * information bar and settings button, the dialog and the tutorial window under the UI Root's
 * camera. Start then picks up the review, popup and ad-icon components from the same GameObject.
 * App pause and quit drive reminder scheduling, music and saving. The remaining methods pass calls
 * through to the objects created here.
 */
using UnityEngine;

using System.Text;
using System.IO;

public class CommonObject : MonoBehaviour {


		[SerializeField]
		private GameObject curtenPanelPrefab;

		[SerializeField]
		private GameObject CommonPanelPrefab;

		[SerializeField]
		private GameObject CommonDialogPrefab;

		[SerializeField]
		private TutorialWindow TutorialWindowPrefab;

		private GameObject commonPanel;
		private CurtenManager curtenManager;
		private InformationBar informationBar;
		private SettingOpenButton settingButton;
		private RequestAppReview requestAppReview;
		private SuggestAppPopup suggestAppPopup;
		private ShowMobageAdIconList adIconList;
		private CommonDialog commonDialog;
		private TutorialWindow tutorialWindow;

		void Awake(){
			GameModel.Instance.SetCommonObject (this);

			// All UI objects are created only when a GameObject named "UI Root" exists; without it
			// the fields stay null and the show and close methods below throw
			// NullReferenceException.
			GameObject uiRoot = GameObject.Find ("UI Root");
			if(uiRoot != null){
				GameObject curtenPanel = Instantiate (curtenPanelPrefab) as GameObject;
				curtenPanel.transform.parent = uiRoot.GetComponentInChildren<UICamera>().transform;
				curtenPanel.transform.localScale = new Vector3(1,1,1);

				curtenManager = curtenPanel.GetComponent<CurtenManager>();

				commonPanel = Instantiate (CommonPanelPrefab) as GameObject;
				commonPanel.transform.parent = uiRoot.GetComponentInChildren<UICamera>().transform;
				commonPanel.transform.localScale = new Vector3(1,1,1);
				// A world y equal to the camera's orthographicSize puts the panel's pivot on the
				// top edge of the view; the next line then drops it 40 local units below that
				// edge.
				commonPanel.transform.position = new Vector3(0,uiRoot.GetComponentInChildren<UICamera>().GetComponent<Camera>().orthographicSize,0);
				commonPanel.transform.localPosition = new Vector3(commonPanel.transform.localPosition.x, commonPanel.transform.localPosition.y-40f, commonPanel.transform.localPosition.z);
				informationBar = commonPanel.GetComponentInChildren<InformationBar>();
				settingButton = commonPanel.GetComponentInChildren<SettingOpenButton>();
				commonPanel.SetActive(false);

				//Dialog
				GameObject dialog = Instantiate (CommonDialogPrefab) as GameObject;
				commonDialog = dialog.GetComponent<CommonDialog>();
				commonDialog.transform.parent = uiRoot.GetComponentInChildren<UICamera>().transform;
				commonDialog.transform.localScale = new Vector3(1,1,1);
				commonDialog.transform.localPosition = new Vector3(0,0,0);
				commonDialog.gameObject.SetActive(false);

				//Tutorial
				tutorialWindow = Instantiate (TutorialWindowPrefab) as TutorialWindow;
				tutorialWindow.transform.parent = uiRoot.GetComponentInChildren<UICamera>().transform;
				tutorialWindow.transform.localScale = new Vector3(1,1,1);
				tutorialWindow.transform.localPosition = new Vector3(0,0,0);
				tutorialWindow.Initialize();
			}
		}

		// Use this for initialization
		void Start () {
			// These are looked up in Start rather than Awake, so the review, popup and ad-icon
			// pass-throughs need Start to have run first.
			requestAppReview = this.gameObject.GetComponent<RequestAppReview>();
			suggestAppPopup = this.gameObject.GetComponent<SuggestAppPopup>();
			adIconList = this.gameObject.GetComponent<ShowMobageAdIconList>();
		}

		void OnApplicationPause (bool pauseStatus)
		{
			// Going to the background schedules reminders and saves; coming back cancels all
			// pending local notifications and reloads what Save last wrote.
			if(pauseStatus){
				//通知関連の予約
				GameModel.Instance.ScheduleComebackNotification();
				GameModel.Instance.ScheduleFullFoodNotification();
				AudioManager.Instance.PauseMusic();
				Save();
			}else{
				//通知関連をキャンセル
				GameModel.Instance.CancelAllLocalNotifications();
				AudioManager.Instance.ResumeMusic();
				Load();
			}
		}

		void OnApplicationQuit(){
			Save();
		}

		public void Save(){
			var datString = GameModel.Instance.GetSaveData();
			// A null save string skips both the file and PlayerPrefs, leaving the previous save
			// untouched.
			if(datString == null){
				return;
			}
			// FileMode.Create truncates any earlier save.dat; the same string is then mirrored
			// into PlayerPrefs, which Load reads first.
			using (var stream = new StreamWriter(File.Open(Application.temporaryCachePath + "/save.dat", FileMode.Create, FileAccess.Write, FileShare.None), Encoding.UTF8))
			{
				stream.Write(datString);
			}

			PlayerPrefs.SetString("SaveData",datString);
			PlayerPrefs.Save ();

			Debug.Log(datString);
		}

		public bool Load(){

			// Any exception, including a missing save.dat when PlayerPrefs has no key, returns
			// false instead of propagating.
			try{
				// PlayerPrefs wins whenever the key exists; the cache file is read only as a
				// fallback.
				if(PlayerPrefs.HasKey("SaveData")){
					string datString = PlayerPrefs.GetString("SaveData");
					GameModel.Instance.LoadDataToJson(datString);
					Debug.Log(datString);
					return true;
				}else{
					using (var stream = new StreamReader(File.OpenRead(Application.temporaryCachePath + "/save.dat"), Encoding.UTF8))
					{
						string datString = stream.ReadToEnd();
						GameModel.Instance.LoadDataToJson(datString);
						Debug.Log(datString);
					}
					return true;
				}


			}catch{
				return false;
			}
		}

		public void CheckAndExecReviewPrompt(){
			requestAppReview.CheckAndExecReviewPrompt();
		}

		public void CheckAndLaunchPopup(){
			suggestAppPopup.CheckAndLaunchPopup();
		}

		public void AutoInCurten(bool isLeft, string nextScene){
			curtenManager.AutoIn(isLeft, nextScene);
		}

		public string LoadMasterTextAsset(string path){
			// The path is relative to a Resources folder and carries no extension; if no TextAsset
			// is found there, the cast gives null and .text throws.
			TextAsset textAsset = Resources.Load (path) as TextAsset;
			return textAsset.text;
		}

		public void ShowInformationBar(string type){
			// The panel is activated before the bar is told to show so the bar's carousel
			// coroutine can start; hiding goes in the reverse order.
			commonPanel.SetActive(true);
			informationBar.ShowInformationBar(type);
		}

		public void HideInformationBar(){
			informationBar.HideInformationBar();
			commonPanel.SetActive(false);
		}

		public void SetEnableSettingButton(bool isEnable){
			settingButton.SetButtonEnable(isEnable);
		}

		public void ShowMobageAdIconList(){
			adIconList.Show();
		}
		public void HideMobageAdIconList(){
			adIconList.Hide();
		}

		public void ShowDialog(string titleText, string text, CommonDialog.ButtonInfo rightButton, CommonDialog.ButtonInfo leftButton){
			commonDialog.Show(titleText, text, rightButton, leftButton);
		}

		public void CloseDialog(){
			commonDialog.Close();
		}
		
		/// <summary>
		/// チュートリアル表示
		/// </summary>
		/// <returns><c>true</c>, if tutorial was shown, <c>false</c> otherwise.</returns>
		/// <param name="id">識別Id.</param>
		public bool ShowTutorial(int id){
			return tutorialWindow.Open(id);
		}
		/// <summary>
		/// チュートリアル終了
		/// </summary>
		public void CloseTutorial(){
			tutorialWindow.Close(false);
		}
}
