/*
 * Runs the map scene. Start sets up the child components and subscribes to game events, which
 * OnDispose removes. It also shows the round, pans to the last occupied area and plays a first
 * zoom-in. When that zoom ends, the scene builds the selectable areas, plays a pending occupation
 * animation if one is needed, and then starts the per-frame UpdateMap loop. A double tap toggles
 * zoom, guarded by isZoomIn, isBetweenZoom and LockTapZoom. Battles go OnBattleButton,
 * StartBattle, EndBattle, and end in AreaComplete once every area is taken.
 */
using UnityEngine;
using System.Collections;

public class MapController : CustomMonoBehaviour
{
    //--------------------------------------
    // Variables
    //--------------------------------------

    // 広域マップ　拡大縮小割合
    private const float mapSizeZoomOut = 0.65f;
    /// <summary>
    /// Map scale while zoomed in. Zoomed out uses 0.65, so the clamp rectangle is scaled by 0.65 /
    /// 1.5, about 0.433.
    /// </summary>
    private const float mapSize = 1.5f;

    /// <summary>
    /// マップズームイン時間
    /// </summary>
    private const float zoomTime = 0.3f;

    /// <summary>
    /// マップズーム遅延時間
    /// </summary>
    private const float zoomDelayTime = 0.5f;
	
	/// <summary>
	/// バトルウィンドウ
	/// </summary>
    [SerializeField]
    private BattleWindow battleWindow;

	/// <summary>
	/// エリア情報ウィンドウ
	/// </summary>
    [SerializeField]
    private AreaInfoWindow areaInfoWIndow;

	/// <summary>
	/// エリアマップ
	/// </summary>
    [SerializeField]
    private AreaMap areaMap;

	/// <summary>
	/// マイネコ
	/// </summary>
    [SerializeField]
    private MyNeko myneko;

	/// <summary>
	/// カメラマネージャー
	/// </summary>
    [SerializeField]
    private CameraManager cameraManager;

	/// <summary>
	/// ラウンド数ラベル
	/// </summary>
    [SerializeField]
    private UILabel roundLabel;

	/// <summary>
	/// ラベルベースのゲームオブジェクト
	/// </summary>
    [SerializeField]
    private GameObject roundLabelBase;

	/// <summary>
	/// トータルリザルトウィンドウ
	/// </summary>
    [SerializeField]
    private TotalResultWindow totalResult;

	/// <summary>
	/// 背景画像
	/// </summary>
    [SerializeField]
    private BackgroundImage backGround;

	/// <summary>
	/// マイネコの固定サイズ（幅）
	/// </summary>
    [SerializeField]
    private int myNekoFixSizeWidth;

	/// <summary>
	/// マイネコの固定サイズ（高さ）
	/// </summary>
    [SerializeField]
    private int myNekoFixSizeHeight;

	/// <summary>
	/// マイネコのコメントオブジェクト
	/// </summary>
    [SerializeField]
    private GameObject NekoComment;

	/// <summary>
	/// パネル画像
	/// </summary>
    [SerializeField]
    private GameObject mapPanel;

	/// <summary>
	/// 陣地保有率のプログレスバー
	/// </summary>
    [SerializeField]
    private MapProgressBar progressBar;

	/// <summary>
	/// ズームセンサー
	/// </summary>
    [SerializeField]
    private WidgetPressSencor zoomSencor;

	/// <summary>
	/// マップがズームしているか
	/// </summary>
    private bool isZoomIn = false;

	/// <summary>
	/// マップがズーム中か
	/// </summary>
    private bool isBetweenZoom = false;

    // 拡大縮小ロックフラグ.
    private bool LockTapZoom = false;

    //--------------------------------------
    // Methods
    //--------------------------------------
    /// <summary>
    /// Start
    /// </summary>
    private void Start()
    {
        ///////////////////////////////////////////////////
        // 初期化
        ///////////////////////////////////////////////////
        cameraManager.Initialize();
        backGround.Initiliaze();
        battleWindow.Initialize(this);
        areaInfoWIndow.Initialize(this);
        areaMap.Initialize(this);
        totalResult.Initialize(this);
        myneko.Initialize(myNekoFixSizeWidth, myNekoFixSizeHeight, true);

        // A double tap on the sensor toggles zoom. ToggleZoom ignores it while LockTapZoom is set
        // or a zoom tween is running.
        zoomSencor.onDoubleTap = ToggleZoom;

        battleWindow.gameObject.SetActive(false);
        areaInfoWIndow.gameObject.SetActive(false);
        totalResult.gameObject.SetActive(false);

        // チュートリアル終了時のイベント
        GameModel.Instance.TutorialClosed += OnTutorialClosed;

        // 広域マップの拡大縮小ロックを行うR
        GameModel.Instance.Map.LockCameraEvent += OnLockCameraEvent;

        // 破棄時にイベントを解除する
        OnDispose += () =>
        {
            // Removing the handlers on dispose stops GameModel from calling into a destroyed
            // controller.
            GameModel.Instance.TutorialClosed -= OnTutorialClosed;
            GameModel.Instance.Map.LockCameraEvent -= OnLockCameraEvent;
        };

        // カーテンが開くまでの回想に使用
        // マップ更新時間
        int round = GameModel.Instance.Map.GetRound();
        // Label and base show only from round 2 on; round 1 hides both.
        roundLabel.gameObject.SetActive(round != 1);
        roundLabelBase.SetActive(round != 1);

        roundLabel.text = string.Format(LocalizationManager.GetText("round"), round);

        // 背景の設定
        backGround.SetSpriteImage(Resources.Load<Sprite>("BackGround/" + GameModel.Instance.User.SelectBackGroundName));

		// MapSceneの時だけ項目が違うのでここで変更
        GameModel.Instance.ShowInformationBar("map");

        // 直近で陣地を占領していたらそこにマップを中央に移動する
        Vector3 areaPos = areaMap.GetAreaPosition(GameModel.Instance.Map.LastOccupiedAreaID);
        // Scaled by mapSize because the map is about to grow to 1.5. The pan uses the same delay
        // and time as the first zoom, so both run together.
        cameraManager.MoveCameraPosition(areaPos * mapSize, zoomDelayTime, zoomTime);

        // 初期ズイーン　終了まで手動ズームはロック
        LockTapZoom = true;
        // Manual zoom stays locked until StartMapUpdate. The first zoom finishes in
        // FirstZoomComplete, which carries on the scene setup.
        ZoomIn(true);
    }

    private void OnLockCameraEvent(bool isLock)
    {
        // Stops any camera tween first. While zoomed out the camera stays locked whatever isLock
        // says.
        cameraManager.StopCamera();

        if (!isZoomIn)
        {
            cameraManager.LockCamera(true);
        }
        else
        {
            cameraManager.LockCamera(isLock);
        }
    }

    /// <summary>
    /// ズームインする	
    /// </summary>
    private void ZoomIn(bool isInitialZoom = false)
    {
        // A zoom already in progress makes this a no-op; only the completion callback clears
        // isBetweenZoom.
        if (isBetweenZoom) return;

        // tweenのstop
        iTween.Stop(this.gameObject);

        Hashtable table = new Hashtable();
        table.Add("x", mapSize);
        table.Add("y", mapSize);
        table.Add("time", zoomTime);
        // iTween calls the oncomplete method by name on this object, so FirstZoomComplete and
        // ZoomComplete must keep those names.
        table.Add("oncompletetarget", this.gameObject);

        if (isInitialZoom)
        {
            table.Add("delay", zoomDelayTime);
            table.Add("oncomplete", "FirstZoomComplete");
        }
        else
        {
            table.Add("oncomplete", "ZoomComplete");
        }

        table.Add("easetype", iTween.EaseType.easeOutSine);
        iTween.ScaleTo(areaMap.gameObject, table);

        // Full-size clamp rectangle for the 1.5 scale.
        cameraManager.moveRectScale = 1.0f;

        // Set when the tween starts, not when it ends, so ToggleZoom and OnLockCameraEvent see the
        // target state at once.
        isZoomIn = true;
        isBetweenZoom = true;
    }

    /// <summary>
    /// ズームアウトする
    /// </summary>
    private void ZoomOut()
    {
        if (isBetweenZoom) return;

        // tweenのstop
        iTween.Stop(this.gameObject);

        Hashtable table = new Hashtable();
        table.Add("x", mapSizeZoomOut);
        table.Add("y", mapSizeZoomOut);
        table.Add("time", zoomTime);
        table.Add("easetype", iTween.EaseType.easeOutSine);
        table.Add("oncompletetarget", this.gameObject);
        table.Add("oncomplete", "ZoomComplete");
        iTween.ScaleTo(areaMap.gameObject, table);

        // Example: 0.65 / 1.5 gives about 0.433, shrinking the clamp rectangle together with the
        // map.
        cameraManager.moveRectScale = mapSizeZoomOut / mapSize;

        isZoomIn = false;
        isBetweenZoom = true;
    }

    /// <summary>
    /// ズームを切り替える
    /// </summary>
    public void ToggleZoom()
    {
        // 拡大縮小がロックされているか拡大縮小途中時
        if (LockTapZoom || isBetweenZoom) return;

        // ズーム中なら引いてズーム範囲外になるのを防ぐためカメラ位置を戻す
        if (isZoomIn)
        {
            // Zooming out also recentres the camera at the origin over zoomTime and locks it.
            // Zooming in unlocks it.
            ZoomOut();
            cameraManager.MoveCameraPosition(new Vector3(0, 0, 0), 0, zoomTime);

            // ズームアウトするときカメラを動かなくする
            cameraManager.LockCamera(true);
        }
        else
        {
            ZoomIn();

            cameraManager.LockCamera(false);
        }
    }

    /// <summary>
    /// 最初のズーム終了時　陣地の取返しチェック
    /// </summary>
    private void FirstZoomComplete()
    {
        // Clears the tween flag; manual zoom is still blocked until StartMapUpdate clears
        // LockTapZoom.
        isBetweenZoom = false;

        // ズーム終了時にselcatbleAreaを作る
        areaMap.BuildSelectableAreaList();

        // 陣地の占領演出
        if (GameModel.Instance.Map.IsNeedOccupyAnimation())
        {
            // ズーム不可にする
            zoomSencor.enabled = false;
            // Camera, tap selection and the zoom sensor stay locked until UpdateMapOccupyEvent
            // finishes.
            cameraManager.LockCamera(true);
            areaMap.LockTapSelect = true;
			
			// 占領シーン開始
            areaMap.SelectAreaByAreaID(GameModel.Instance.Map.LastOccupiedAreaID);
            StartCoroutine(UpdateMapOccupyEvent());
        }
        else
        {
            StartMapUpdate();
        }
    }

    private void ZoomComplete()
    {
        isBetweenZoom = false;
	}

    private IEnumerator UpdateMapOccupyEvent()
    {
        // A fixed two-second pause with the area selected before the occupation is shown.
        yield return new WaitForSeconds(2.0f);

        areaMap.OccupyArea(GameModel.Instance.Map.LastOccupiedAreaID);
        // Cleared so the animation does not play again on the next visit.
        GameModel.Instance.Map.SetNeedOccupyAnimation(false);

        // ズーム可能にする
        zoomSencor.enabled = true;

        cameraManager.LockCamera(false);
        areaMap.LockTapSelect = false;

        StartMapUpdate();
    }

    private void StartMapUpdate()
    {
        // Manual zoom is allowed from here on, though AreaComplete sets the lock again.
        LockTapZoom = false;

        // 全取り後ならクリアシーン
        if (GameModel.Instance.Map.IsCompleteArea())
        {
            AreaComplete();
        }
        else
        {
            // Started by name; UpdateMap runs until it is stopped or the object is disabled.
            StartCoroutine("UpdateMap");
        }
        
        // When tutorial 4 is shown the camera stays locked until OnTutorialClosed unlocks it.
        if (GameModel.Instance.ShowTutorial(4))
        {
            cameraManager.LockCamera(true);
        }
    }

    /// <summary>
    /// マップの更新
    /// </summary>
    private IEnumerator UpdateMap()
    {
        // One pass per frame, after rendering, for as long as the coroutine lives.
        while (true)
        {
            // マイネコの更新
            myneko.UpdateMyNeko(myNekoFixSizeWidth, myNekoFixSizeHeight);

            // カメラの更新
            cameraManager.UpdateCamera();

            // 移動したらエリア情報を閉じる
            if (cameraManager.IsMove() && cameraManager.Input && areaInfoWIndow.IsOpen)
            {
                // Closes only when the camera moved, the input proxy is assigned and the window is
                // open.
                areaInfoWIndow.CloseAreaInfo();
            }

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// マップチュートリアル終了
    /// </summary>
    private void OnTutorialClosed()
    {
        cameraManager.LockCamera(false);
    }

    /// <summary>
    /// InputProxyのロックを設定する
    /// </summary>
    /// <param name="isLock">If set to <c>true</c> is lock.</param>
    public void LockInputProxy(bool isLock)
    {
        // Forwards the lock to the camera's input proxy.
        cameraManager.Input.Lock = isLock;
    }

    //--------------------------------------
    // Battle Methods
    //--------------------------------------
    // バトル開始ボタン
    public void OnBattleButton(int areaId, bool isEnemyHeavy )
    {
        // Confirmation is asked only when the enemy is heavy and the battle model already holds
        // this same area ID. Every other case starts the battle at once.
        if( isEnemyHeavy )
        {
            if (GameModel.Instance.Battle.GetAreaID().HasValue)
            {
                int? nowBattleAreaId = GameModel.Instance.Battle.GetAreaID();
                //前回戦い始める途中で逃げたら、そのエリアバトル開始ボタンを押すと、ダイアログ出して確認する
                if (nowBattleAreaId == areaId)
                {
                    //  バトルスタートのボタンが連打されないようにロック
                    cameraManager.LockCamera(true);

                    // The camera stays locked while the dialog is open. "StopBattle" unlocks it;
                    // the forced path leaves it locked, and StartBattle locks it anyway.
                    GameModel.Instance.ShowDialog(
                        LocalizationManager.Get("confirmBattle"),
                        LocalizationManager.Get("confirmBattleMessage"),                        
                        new CommonDialog.ButtonInfo(LocalizationManager.Get("ForcingBattle"),() =>
                        {
                            StartBattle();
                        }),
                        new CommonDialog.ButtonInfo( LocalizationManager.Get("StopBattle"),() =>
                        {
                            cameraManager.LockCamera(false);                     
                        })
                    );
                }    
                else
                {
                    StartBattle();    
                }
            }
            else
            {
                StartBattle();
            }
        }else
        {
            StartBattle();
        }
    }

    /// <summary>
    /// バトル用のBGMを再生する
    /// </summary>
    private IEnumerator PlayBattleBGM()
    {
        // Starts the battle music 0.1 seconds after the battle begins.
        yield return new WaitForSeconds(0.1f);
        AudioManager.Instance.PlayBattleBGM();
    }

    // バトル開始
    private void StartBattle()
    {
        Area area = areaMap.GetNowSelectedArea();
        // Without a selected area nothing happens, not even the music.
        if (area == null) return;

        StartCoroutine(PlayBattleBGM());

        AreaMasterData areaData = GameModel.Instance.AreaMaster.GetData(area.areaID);
        EnemyMasterData enemyData = GameModel.Instance.Enemy.GetData(areaData.EnemyId);
        // SetBattleData decides the outcome and applies its rewards and weight loss here, before
        // the battle window plays.
        GameModel.Instance.Battle.SetBattleData(enemyData, area.areaID);

        areaInfoWIndow.gameObject.SetActive(false);
        areaMap.gameObject.SetActive(false);
        // Hides the map UI so only the battle view shows.
        mapPanel.gameObject.SetActive(false);

        ChangeBackGroundImage(areaData.BackGroundImageName);
        battleWindow.StartBattle();

		// BattleSceneの時だけ項目が違うのでここで変更
        GameModel.Instance.ShowInformationBar("battle");

        //プレイヤー操作ロックする
        //タッチすると地震になるのでマップ動かす
        cameraManager.LockCamera(true);

        GameModel.Instance.SetEnableSettingButton(false);

        // Saved after SetBattleData has updated the models.
        GameModel.Instance.Save();
    }

    // 戦闘終了
    public void EndBattle(bool isWin)
    {
        // The outcome is read from the battle model, not from the isWin argument. The method
        // returns when no area is held.
        int? areaId = GameModel.Instance.Battle.GetAreaID();
        int foodLimit = GameModel.Instance.Battle.GetAddFoodLimit();
        float weight = GameModel.Instance.Battle.GetWeightDelta();

        if (!areaId.HasValue) return;

        // バトルが終ったら広域マップを表示しておく
        areaMap.gameObject.SetActive(true);

        // 現在地を占領する
        if (GameModel.Instance.Battle.isWin())
        {
            // 占領したフラグを立てる
            GameModel.Instance.Map.SetOccupyArea(areaId.Value);

            // 占領後で占領シーンにするフラグを立てておく
            GameModel.Instance.Map.SetNeedOccupyAnimation(true);
        }

        // 占領率の更新
        progressBar.UpdateValue();

        // 占領シーンを見せていない
        if (GameModel.Instance.Map.IsCompleteArea())
        {
            // With every area taken, occupation is applied at once and the flag cleared, so no
            // occupation animation plays later.
            areaMap.OccupyArea(areaId.Value);
            GameModel.Instance.Map.SetNeedOccupyAnimation(false);

            // 現在地を占領していた場合はクリアシーン   
            AreaComplete();
        }
        else
        {
            // 即座にカーテンを上げて演出する
            GameModel.Instance.AutoInCurten(true, null);
        }
    }

    // クリアシーンへ
    private void AreaComplete()
    {
        battleWindow.gameObject.SetActive(false);

        // ズームイン状態だとトータルリザルトの選択がしにくいので戻す
        ZoomOut();
        // ZoomOut does nothing while a zoom tween is running, but the recentre is issued either
        // way.
        cameraManager.MoveCameraPosition(new Vector3(0, 0, 0), 0, zoomTime);

        // トータルリザルト中はロック
        cameraManager.LockCamera(true);
        // Manual zoom stays locked through the total result; only StartMapUpdate clears it.
        LockTapZoom = true;

        // エリア選択を解除しておく
        areaMap.OnSelectForward();

        ChangeBackGroundImage("sresult_bg_win");

        totalResult.gameObject.SetActive(true);
        totalResult.ShowTotalResult();
    }
   
    /// <summary>
    /// 戦闘終わり演出の更新
    /// </summary>
    private IEnumerator BattleEndEffectUpdate(float winTime)
    {
        while (true)
        {
            // 必要なら勝利時間を減らしていく
            if ( winTime > 0f )
            {
                // Counts down by frame time. If winTime starts at 0 or below, this branch never
                // runs and the loop keeps yielding every frame.
                winTime -= Time.deltaTime;

                if ( winTime <= 0f )
                {
                    // 選択していたエリアを未選択にする
                    areaMap.OnSelectForward();

                    // マップを触れるようにする
                    cameraManager.LockCamera(false);

                    // カーテンを開ける
                    GameModel.Instance.AutoInCurten(true, null);
                    // Leaves the coroutine once the curtain is requested.
                    break;
                }
            }           

            yield return null;
        }
    }

    /// <summary>
    /// エリア情報ウィンドウを開く
    /// </summary>
    public void OnOpenAreaInfoWindow()
    {
        Area area = areaMap.GetNowSelectedArea();

        // No selected area means no window.
        if (area == null) return;

        bool canBattle = areaMap.CanBattle(area.areaID);

        areaInfoWIndow.ShowAreaInfo(area.areaID, canBattle);
    }

    /// <summary>
    /// ネココメントを表示する
    /// </summary>
    /// <param name="comment"></param>
    public void ShowMyNekoComment(string comment)
    {
        // Activated before the lookup because GetComponentInChildren skips inactive objects by
        // default.
        NekoComment.SetActive(true);
        NekoComment.GetComponentInChildren<UILabel>().text = comment;
    }

    /// <summary>
    /// ネココメントを閉じる
    /// </summary>
    public void CloseMyNekoComment()
    {
        NekoComment.SetActive(false);
    }

    /// <summary>
    /// 背景画像の更新
    /// </summary>
    public void UpdateBackGroundImage()
    {
        backGround.SetSpriteImage(Resources.Load<Sprite>("BackGround/" + GameModel.Instance.User.SelectBackGroundName));

		// Lets the replaced sprite be freed once nothing references it.
		Resources.UnloadUnusedAssets();
    }

    public void ChangeBackGroundImage(string imageName)
    {
        // imageName is a sprite name under Resources/BackGround.
        backGround.SetSpriteImage(Resources.Load<Sprite>("BackGround/" + imageName));

		Resources.UnloadUnusedAssets();
    }

	/// <summary>
	/// ゲーム再スタート
	/// </summary>
    public void RestartGame()
    {
        // トータルリザルト終わったらアナリティクス送信
        totalResult.LogCompleteParamToAnalytics();

        // ラウンドって次 
        GameModel.Instance.Map.UpdateRound();

        // エリア選択を解除しておく
        areaMap.OnSelectForward();

        ChangeBackGroundImage("sresult_bg_lose");
    
        GameModel.Instance.UpgradeEnemyData();
    }

	/// <summary>
	/// トータルリザルト終わった際の終了イベント
	/// </summary>
	public void EndTotalResult()
	{
		// Only raises the curtain; nothing else is reset here.
		GameModel.Instance.AutoInCurten(true, null);
	}
}
