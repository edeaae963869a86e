/*
 * Lazily created hub, reached through Instance, that owns the master tables, the single
 * UserDataRapper shared by every model, and the models built over it. Setup order matters.
 * SetCommonObject must come first, because master loading, saving, loading and all UI calls do
 * nothing without it. Masters must be bound before CreateUserData reads its defaults from
 * SmallMaster. InitModels must run before CreateUserData, which sets the background through User.
 * Everything else forwards notifications, localization, audio, dialogs and analytics, and
 * analytics is gated by a stored opt-in flag.
 */
using UnityEngine;
using System;
using Random = System.Random;
using System.Collections.Generic;

public class GameModel
{
    public static class TutorialStep { public const int Status_OpenFoodMenu = 6; }
    //外部からのアクセス用(Tutorial挟ませるのが目的)
    public event Action TutorialClosed;

    /// <summary>
    /// Bridge to scene-side services. Every forwarding method checks it for null and otherwise does
    /// nothing or returns false.
    /// </summary>
    private CommonObject commonObject;

    private static GameModel _instance = null;
    /// <summary>
    /// The constructor sets nothing, so all real state comes from the later setup calls on this
    /// instance.
    /// </summary>
    public static GameModel Instance
    {
		get
		{
			if (_instance == null)
			{
				_instance = new GameModel();
			}
			return _instance;
		}
    }

    //初期化が終了しているかどうか
    public bool IsInitialize { get; private set; }
    //Setup時に選ばれた言語
    public string CurrentLanguage { get; private set; }
    //データ読み込み以降においてIsFirstPlayという時はこの変数で。
    public bool IsFirstPlay { get; private set; }
    //TitleScreenを表示するか？デフォルトはtrueでtrue状態でクレジットからタイトルスクリーンに戻ったらfalseにする(毎回タイトルスクリーンに戻らないように)
    public bool ShowTitleScreen { get; set; }
    //SceneRestartManagerのStartで引かせて、ゲームシーンを開始する時にCurtenを左に開いた状態にする
    public bool IsSceneStartLeftOutCurten { get; set; }

    public GameModel()
    {
    }

    /// <summary>
    /// The tables start empty and are filled by LoadMasters. EnemyMaster is private and is read
    /// only by CreateUserData and UpgradeEnemyData.
    /// </summary>
    public FacilityMaster FacilityMaster = new FacilityMaster();
    public AreaMaster AreaMaster = new AreaMaster();
    private EnemyMaster EnemyMaster = new EnemyMaster();
    public SmallMaster SmallMaster = new SmallMaster();
    public PlateMaster PlateMaster = new PlateMaster();
    public MyNekoMaster MyNekoMaster = new MyNekoMaster();
    public StaffRollMaster StaffRollMaster = new StaffRollMaster();
    public InformationMaster InformationMaster = new InformationMaster();
    public StrengthDifferenceMaster StrengthDefferenceMaster = new StrengthDifferenceMaster();
    public PresentMaster PresentMaster = new PresentMaster();
    public FortuneMaster FortuneMaster = new FortuneMaster();

    /// <summary>
    /// Binds each table from the text asset at its resource path. Nothing is loaded when no common
    /// object is set.
    /// </summary>
    public void LoadMasters()
    {
        if (commonObject != null)
        {
            FacilityMaster.Bind(commonObject.LoadMasterTextAsset("master/FacilityMaster"));
            AreaMaster.Bind(commonObject.LoadMasterTextAsset("master/AreaMaster"));
            EnemyMaster.Bind(commonObject.LoadMasterTextAsset("master/EnemyMaster"));
            SmallMaster.Bind(commonObject.LoadMasterTextAsset("master/SmallMaster"));
            PlateMaster.Bind(commonObject.LoadMasterTextAsset("master/PlateMaster"));
            MyNekoMaster.Bind(commonObject.LoadMasterTextAsset("master/MyNekoMaster"));
            StaffRollMaster.Bind(commonObject.LoadMasterTextAsset("master/StaffRollMaster"));
            InformationMaster.Bind(commonObject.LoadMasterTextAsset("master/InformationMaster"));
            StrengthDefferenceMaster.Bind(commonObject.LoadMasterTextAsset("master/StrengthDifferenceMaster"));
            PresentMaster.Bind(commonObject.LoadMasterTextAsset("master/PresentMaster"));
            FortuneMaster.Bind(commonObject.LoadMasterTextAsset("master/FortuneMaster"));
        }
    }

    /// <summary>
    /// Reads the same tables as .txt files under adjustDataPath/Resources/master. It still needs
    /// the common object set, even though the reads do not go through it.
    /// </summary>
    public void LoadMasters(string adjustDataPath)
    {
        if (commonObject != null)
        {
            FacilityMaster.Load(adjustDataPath + "/Resources/master/FacilityMaster.txt");
            AreaMaster.Load(adjustDataPath + "/Resources/master/AreaMaster.txt");
            EnemyMaster.Load(adjustDataPath + "/Resources/master/EnemyMaster.txt");
            SmallMaster.Load(adjustDataPath + "/Resources/master/SmallMaster.txt");
            PlateMaster.Load(adjustDataPath + "/Resources/master/PlateMaster.txt");
            MyNekoMaster.Load(adjustDataPath + "/Resources/master/MyNekoMaster.txt");
            StaffRollMaster.Load(adjustDataPath + "/Resources/master/StaffRollMaster.txt");
            InformationMaster.Load(adjustDataPath + "/Resources/master/InformationMaster.txt");
            StrengthDefferenceMaster.Load(adjustDataPath + "/Resources/master/StrengthDifferenceMaster.txt");
            PresentMaster.Load(adjustDataPath + "/Resources/master/PresentMaster.txt");
            FortuneMaster.Load(adjustDataPath + "/Resources/master/FortuneMaster.txt");
        }
    }

    public UserModel User;
    public FacilityModel Facility;
    public MapModel Map;
    public FoodModel Food;
    public PlateModel Plate;
    public MyNekoModel MyNeko;
    public BattleModel Battle;
    public SettingModel Setting;
    public EnemyModel Enemy;

    /// <summary>
    /// Every model receives this same wrapper. Swapping its userData on load or create changes what
    /// all models see without rebuilding them.
    /// </summary>
    private UserDataRapper UserData = new UserDataRapper();
    private List<ModelBase> _modelContainer = new List<ModelBase>();

    /// <summary>
    /// Disposes any models already listed, builds one model of each kind over the shared wrapper,
    /// calls Initialize on every listed model, and only then sets IsInitialize.
    /// </summary>
    public void InitModels()
    {
        foreach(var model in _modelContainer)
        {
            model.Dispose();
        }
        _modelContainer.Clear();

        User = new UserModel(UserData);
        _modelContainer.Add(User);

        Facility = new FacilityModel(UserData);
        _modelContainer.Add(Facility);

        Map = new MapModel(UserData);
        _modelContainer.Add(Map);

        Food = new FoodModel(UserData);
        _modelContainer.Add(Food);

        Plate = new PlateModel(UserData);
        _modelContainer.Add(Plate);

        MyNeko = new MyNekoModel(UserData);
        _modelContainer.Add(MyNeko);

        Battle = new BattleModel(UserData);
        _modelContainer.Add(Battle);

        Setting = new SettingModel(UserData);
        _modelContainer.Add(Setting);

        Enemy = new EnemyModel(UserData);
        _modelContainer.Add(Enemy);

        foreach (var model in _modelContainer)
        {
            model.Initialize();
        }

        IsInitialize = true;
    }

    //ユーザーデータを初期値で作成する（InitModelsから分離）
    public void CreateUserData()
    {
        // Replaces any existing user data with a fresh record seeded from the first SmallMaster
        // row.
        UserData.userData = new UserData();
        this.UserData.userData.FoodLimit = (UInt64)SmallMaster.GetData().defaultFoodLimit;
        this.UserData.userData.nekoWeight = SmallMaster.GetData().defaultNekoWeight;
        this.UserData.userData.maximumWeight = SmallMaster.GetData().defaultNekoWeight;
        // The default area starts occupied and is recorded as the last occupied area, matching
        // what MapModel.ResetArea restores.
        this.UserData.userData.isAreaOccupiedArray[SmallMaster.GetData().defaultAreaID] = true;
        this.UserData.userData.lastOccupiedAreaID = SmallMaster.GetData().defaultAreaID;
        this.UserData.userData.PlayStartTime = DateTime.Now.ToString();
        this.UserData.userData.GohanzaraLevel = 1;      // 初期のごはんざらレベル
        this.UserData.userData.RoundCount = 1;          // 抽選会は起動時にチェックされるが格納のために用意
        this.UserData.userData.currentPresentId = 0;    //初回なのでIDは0,　EventModel.NextRoundで1に更新
        this.UserData.userData.oneTapClickFood = SmallMaster.GetData().defaultOneTapAddFood;
        this.UserData.userData.FortuneSpanHours = SmallMaster.GetData().fortuneSpanHours;
        this.UserData.userData.FortuneWinProbablity = SmallMaster.GetData().fortuneWinProbablity;
        this.UserData.userData.FortuneWinProbablityByCombo = SmallMaster.GetData().fortuneWinProbablityByCombo;
        // Turns analytics on for new data; CanLogAnalytics reads this key.
        PlayerPrefs.SetInt("AllowGA", 1);

        // Set only here, so it is true only when fresh data was made in this run, including after
        // a failed load.
        IsFirstPlay = true;
        var data = AreaMaster.GetData(UserData.userData.lastOccupiedAreaID);
        User.SelectBackGroundName = data.BackGroundImageName;
        // Rivals start from the master rows; UpgradeEnemyData later swaps in rescaled clones.
        this.UserData.userData.enemyData = this.EnemyMaster.Data;
    }

    //UserDataをJsonに変換してSaveDataとして取得（QuitApplicationの前に引かれている）
    public string GetSaveData()
    {
        // Returns null before any user data exists.
        if (UserData.userData == null) return null;
        return CustomJsonMapper.ToJson(UserData.userData);
    }

    //Jsonのデータを読み込んでUserDataにする(UserData.userData変更)
    //読み込みに失敗した場合はUserDataを新規作成して保存する
    public void LoadDataToJson(string json)
    {
        // Any exception while parsing falls back to fresh data that is saved at once, so data that
        // cannot be read is overwritten rather than tried again. This fallback needs the models
        // built, because CreateUserData writes through User.
        try
        {
            UserData.userData = CustomJsonMapper.ToObject<UserData>(json);
        }
        catch
        {
            CreateUserData();
            Save();
        }
    }

    public void SetCommonObject(CommonObject obj)
    {
        commonObject = obj;
    }

    public void Save()
    {
        if (commonObject != null)
        {
            commonObject.Save();
        }
    }

    public bool Load()
    {
        if (commonObject != null)
        {
            // Returns false when no common object is set, so callers cannot tell that case apart
            // from a failed load.
            return commonObject.Load();
        }

        return false;
    }

		
	// シーンが移動したときに切り替える読み込みカーテン
	public void AutoInCurten(bool isLeft, string nextScene = null)
	{
		if (commonObject != null )
		{
		    commonObject.AutoInCurten( isLeft, nextScene );
		}
	}

    //== コール回数を記録しておき、一定ラインで吠える⇒BattleResultScene(勝ったときだけになっているが、負けてもいいかもしれない)で呼ばれる
    public void CheckAndExecReviewPrompt()
    {
        if (commonObject != null)
        {
            commonObject.CheckAndExecReviewPrompt();
        }
    }

    //モバゲー広告ポップアップ(GameTimeScene.Start)　event.filtersのクリアのため通知漏れを防ぐために回数は数えずいつでも呼んでいいようにしている
    public void CheckAndLaunchPopup()
    {
        if (commonObject != null)
        {
            commonObject.CheckAndLaunchPopup();
        }
    }

    #region localization
    //Initializeが呼ばれる前に他でGameTextが参照される事態が発生していまうのでメソッドにすることで取得時に初期化してもらっています。
    public bool HasLocalization()
    {
        // CurrentLanguage stays null until SetupLocalization runs.
        return CurrentLanguage != null;
    }

    public void SetupLocalization()
    {
        LocalizationManager.Setup();
        CurrentLanguage = LocalizationManager.GetCurrentLanguage();
    }

    public string GetText(string key, params object[] replacement)
    {
        // Localization is set up on the first text request, so text can be fetched before the
        // startup setup runs.
        if (!HasLocalization())
        {
            SetupLocalization();
        }

        return LocalizationManager.Get(key, replacement);
    }

    //デバッグボードから呼ばれている
    public void ToggleLanguage()
    {
        // Any other value, including null, switches to Japanese.
        if (CurrentLanguage == "Japanese")
        {
            LocalizationManager.ChangeLanguage("English");
            CurrentLanguage = "English";
        }
        else
        {
            LocalizationManager.ChangeLanguage("Japanese");
            CurrentLanguage = "Japanese";
        }
    }
    #endregion

    #region audio
    public void SetupAudio()
    {
        AudioManager.Instance.Setup();
        AudioManager.Instance.PlayNextBGM();
    }
    #endregion

    #region notifications
    public void ScheduleFullFoodNotification()
    {
        if (Food == null)
        {
            return;
        }
        // Seconds until the stock is full. Nothing is scheduled when the models are not built, the
        // stock is full, or nothing is produced, because each of these gives 0 here.
        int interval = (int)Food.GetTimeToFull();
        if (interval > 0)
        {
            LocalNotificationManager.Instance.ScheduleLocalNotification(LocalizationManager.GetText("foodFullLNTitle"), LocalizationManager.GetText("foodFullLNMessage"), interval, Constants.fullFoodNotificationId);
        }
    }

    public void ScheduleComebackNotification()
    {
        // Uses a fixed wait from Constants, not the food state.
        LocalNotificationManager.Instance.ScheduleLocalNotification(LocalizationManager.GetText("userComebackLNTitle"), LocalizationManager.GetText("userComebackLNMessage"), Constants.userComebackNotificationWaitTime, Constants.comebackNotificationId);
    }

    public void CancelAllLocalNotifications()
    {
        // Cancels both reminder kinds by their ids.
        LocalNotificationManager.Instance.CancelAllLocalNotifications(Constants.fullFoodNotificationId);
        LocalNotificationManager.Instance.CancelAllLocalNotifications(Constants.comebackNotificationId);
    }
    #endregion

    #region UI
        /// <summary>
        /// This method and the UI methods that follow only forward to the common object and do
        /// nothing when it is missing.
        /// </summary>
        public void ShowInformationBar(string type)
        {
            if (commonObject != null)
            {
                commonObject.ShowInformationBar(type);
            }
        }

        public void HideInformationBar()
        {
            if (commonObject != null)
            {
                commonObject.HideInformationBar();
            }
        }

        public void SetEnableSettingButton(bool isEnable)
        {
            if (commonObject != null)
            {
                commonObject.SetEnableSettingButton(isEnable);
            }
        }

		public void ShowMobageAdIconList()
		{
			if( commonObject != null )
			{
				commonObject.ShowMobageAdIconList();
			}
		}

		public void HideMobageAdIconList()
		{
			if( commonObject != null )
			{
				commonObject.HideMobageAdIconList();
			}
		}

		public void ShowDialog( string titleText, string text, CommonDialog.ButtonInfo rightButton, CommonDialog.ButtonInfo leftButton = null)
		{
			if( commonObject != null )
			{
				commonObject.ShowDialog( titleText, text, rightButton, leftButton );
			}
		}

    public void CloseDialog()
    {
        if (commonObject != null)
        {
            commonObject.CloseDialog();
        }
    }


    public bool ShowTutorial(int Id)
    {
        if (commonObject != null)
        {
            // Returns false when no common object is set.
            return commonObject.ShowTutorial(Id);
        }
        return false;
    }

    public void CloseTutorial()
    {
        if (commonObject != null)
        {
            commonObject.CloseTutorial();
        }

        // Listeners are told even when no common object was set to close anything.
        if (TutorialClosed != null)
        {
            TutorialClosed();
        }
    }

    #endregion

    #region analytics

    /// <summary>
    /// Each Log method builds its event with GoogleAnalyticsEventHelper and sends it under a fixed
    /// title. The MapComplete methods share one title and differ only in the event they build.
    /// </summary>
    public void LogShareAnalytics(string shareType, int presentId)
	{
		LogAnalytics("Share", GoogleAnalyticsEventHelper.CreateShareEvent(shareType, presentId));
	}

    public void LogBattleAnalytics(bool isWin, int areaId, int round, int weight )
    {
        LogAnalytics("Battle", GoogleAnalyticsEventHelper.CreateBattleResultEvent(isWin, areaId, round, weight) );
    }

    public void LogMapCompleteWeightAnalytics(int round, int weight)
    {
        LogAnalytics("MapComplete", GoogleAnalyticsEventHelper.CreateMapCompleteWeightEvent(round, weight));
    }

    public void LogMapCompleteKarikariAnalytics(int round, int eatenAmount)
    {
        LogAnalytics("MapComplete", GoogleAnalyticsEventHelper.CreateMapCompleteKarikariEvent(round, eatenAmount));
    }

    public void LogMapCompleteWinsAnalytics(int round, int wins)
    {
        LogAnalytics("MapComplete", GoogleAnalyticsEventHelper.CreateMapCompleteWinsEvent(round, wins));
    }

    public void LogMapCompleteLossesAnalytics(int round, int losses)
    {
        LogAnalytics("MapComplete", GoogleAnalyticsEventHelper.CreateMapCompleteLossesEvent(round, losses));
    }

    public void LogMapCompleteTimeAnalytics(int round, int hours, int minutes)
    {
        LogAnalytics("MapComplete", GoogleAnalyticsEventHelper.CreateMapCompleteTimeEvent(round, hours, minutes));
    }

    public void LogIconListAnalytics()
    {
        LogAnalytics("AdIconListTap", GoogleAnalyticsEventHelper.CreateIconListTapEvent());
    }

    public void LogSuggestedGameTapAnalytics()
    {
        LogAnalytics("SuggestedGame", GoogleAnalyticsEventHelper.CreatePopupTapEvent());
    }

    public void LogSuggestedGameDismissAnalytics()
    {
        LogAnalytics("SuggestedGame", GoogleAnalyticsEventHelper.CreatePopupDismissEvent());
    }

    private void LogAnalytics(string logTitle, GoogleAnalyticsEvent gaEvent)
    {
        // When logging is not allowed, only a debug line is written, and the event text is added
        // only if the event is not null.
        if (CanLogAnalytics())
        {
            GoogleAnalytics.instance.LogEvent(logTitle, gaEvent);
            Debug.Log("GA logged event: " + logTitle + " " + gaEvent.ToString());
        }
        else
        {
            if (gaEvent != null)
            {
                Debug.Log("GA count not log event: " + logTitle + " " + gaEvent.ToString());
            }
            else
            {
                Debug.Log("GA count not log event: " + logTitle);
            }
        }
    }

    public void LogSceneChangeAnalytics(string sceneName)
    {
        if (CanLogAnalytics())
        {
            // Scene views are sent through LogScreen, not as events, under the same opt-in check.
            GoogleAnalytics.instance.LogScreen(sceneName, false, null);
            Debug.Log("GA logged scene: " + sceneName);
        }
        else
        {
            Debug.Log("GA count not log scene: " + sceneName);
        }
    }

    bool CanLogAnalytics()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so analytics stays off until
        // CreateUserData stores 1. The analytics instance must also exist.
        return GoogleAnalytics.instance && PlayerPrefs.GetInt("AllowGA") == 1;
    }

    #endregion

    public void UpgradeEnemyData()
    {
        // Needs InitModels to have run so that Enemy exists.
        Enemy.UpgradeEnemyData(EnemyMaster);
    }
}
