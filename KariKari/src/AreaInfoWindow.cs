/*
 * Shows the detail window for a map area chosen on the map. The window shows the area's name and
 * thumbnail, the opponent, a speech balloon, reward info and one action button. The opponent is an
 * enemy from master data, or the player's own neko when the area has no enemy. Initialize must run
 * first: it stores the MapController that later calls use, and it hooks press sensors that lock
 * map input while the window is touched. ShowAreaInfo rebuilds the contents and rewires the action
 * button each time it opens the window: occupied areas get a set-background button, and other
 * areas get an attack button enabled by canBattle. CloseAreaInfo hides the window and the neko
 * comment that ShowAreaInfo asked the controller to show.
 */
using UnityEngine;

/// <summary>
/// マップ上で、エリアを選択したらエリアの情報を表示するウィンドウクラス
/// </summary>
public class AreaInfoWindow : MonoBehaviour
{
    //親のマップコントローラー
    private MapController Controller;

    // -- エリア情報 -- //
    [SerializeField] private UILabel areaName;
    [SerializeField] private UISprite areaThumbnailImage;

    // -- 敵情報 -- //
    [SerializeField] private UILabel enemyInfoText;
    [SerializeField] private UILabel enemyName;
    [SerializeField] private UILabel weight;
    [SerializeField] private UISprite enemyImage;

    // -- 各種ボタン -- //
    [SerializeField] private UIButton backButton;
    [SerializeField] private UIButton areaActionButton;
    [SerializeField] private UILabel areaActionButtonText;

    //バトル猫の吹き出し--------
    [SerializeField] private GameObject balloon;
    [SerializeField] private UILabel enemyComment;

    //背景----------------------
    [SerializeField] private UISprite WindowBackGround;

    //制覇時の報酬情報-------------
    [SerializeField] private RewardInfo rewardInfo;

    /// <summary>ウィンドウが開いているかどうか</summary>
    public bool IsOpen
    {
        // IsOpen follows the GameObject's own active flag, which ShowAreaInfo and CloseAreaInfo
        // toggle; activeSelf ignores whether any parent is active.
        get { return gameObject.activeSelf; }
    }

    //制覇ボタン用
    private float actionButtonYOffset;

    /// <summary>ウィンドウを閉じるボタンなどをロックしてるカウント</summary>
    private int lockCount;

    /// <summary>
    ///ウィンドウの初期化
    /// </summary>
    /// <param name="controller"></param>
    public void Initialize( MapController controller )
    {
        // The controller is used by CloseAreaInfo, by both action-button delegates and by
        // OnPressCommon, which does nothing while this is still null.
        Controller = controller;

        // The back button closes through CloseAreaInfo, so the close sound plays and the neko
        // comment is hidden exactly as for any other close.
        backButton.onClick.Add( new EventDelegate( () =>
                                                   {
                                                       CloseAreaInfo();
                                                   } ) );

        //条件付きのタップを設定
        UICamera.fallThrough = gameObject;

        //ウィンドウの背景と各ボタンにPressセンサーを付ける
        AddWidgetPressSencor( WindowBackGround.gameObject );
        // Each of these three objects gets its own sensor routed to OnPressCommon, so holding a
        // finger on the window background or on either button keeps map input locked until
        // release.
        AddWidgetPressSencor( backButton.gameObject );
        AddWidgetPressSencor( areaActionButton.gameObject );

        lockCount = 0;

        // The back button's UIPlayAnimation components are switched off, so a click plays none of
        // their animations; closing is done only by deactivating the window in CloseAreaInfo.
        UIPlayAnimation[] animations = backButton.GetComponents<UIPlayAnimation>();
        
        foreach (var anim in animations)
        {
            anim.enabled = false;
        }
    }

    /// <summary>
    /// WidgetPressSencorを追加する
    /// </summary>
    /// <param name="go">押したときに検知するゲームオブジェクト</param>
    private void AddWidgetPressSencor( GameObject go )
    {
        // Each call adds a fresh WidgetPressSencor component to the given object and points its
        // onPress at OnPressCommon.
        WidgetPressSencor sencor = go.AddComponent<WidgetPressSencor>();
        sencor.onPress = OnPressCommon;
    }

    /// <summary>
    /// ウィンドウを閉じる
    /// </summary>
    public void CloseAreaInfo()
    {
        // The close sound is started before the window is deactivated, and the controller then
        // hides the neko speech bubble that ShowAreaInfo may have opened.
        AudioManager.Instance.PlayPopupClose();

        gameObject.SetActive( false );
        Controller.CloseMyNekoComment();
    }

    /// <summary>
    /// ウィンドウを開く
    /// </summary>
    /// <param name="areaId">エリアID</param>
    /// <param name="canBattle">バトルする場合はtrue</param>
    public void ShowAreaInfo( int areaId, bool canBattle )
    {
        AudioManager.Instance.PlayPopupOpen();

        //エリアIDからそのエリアの情報と敵の情報を持ってくる
        AreaMasterData areaData = GameModel.Instance.AreaMaster.GetData( areaId );
        // A null enemy result is handled below as the player's own neko area, whose balloon is
        // hidden and whose weight comes from the food model.
        EnemyMasterData enemyData = GameModel.Instance.Enemy.GetData( areaData.EnemyId );

        //現在のエリアIDがすでに制覇しているエリアか「マイネコ」のエリアIDかを持ってくる
        bool isOccipied = GameModel.Instance.Map.IsOccupiedArea( areaId );

        gameObject.SetActive( true );

        areaName.text = areaData.AreaName;
        areaThumbnailImage.spriteName = areaData.ThumbnailImageName;

        //「マイネコ」以外のとき
        if ( enemyData != null )
        {
            enemyName.text = enemyData.EnemyName;
            enemyInfoText.text = enemyData.EnemyInfoText;
            enemyImage.spriteName = enemyData.EnemyBodyImageName;
            weight.text = enemyData.GetEnemyWeight() + "Kg";

            //吹き出し処理
            balloon.SetActive(true);

            //セリフのコメント
            if ( isOccipied )
            {
                //すでにクリアしていたら
                enemyComment.text = enemyData.EnemyLoseComment;
            }
            else
            {
                // For areas not yet occupied, the line comes from GetEnemyComment, which picks it
                // by weight difference; occupied areas show the enemy's losing line instead.
                enemyComment.text = GetEnemyComment( enemyData );
            }
        }

        //「マイネコ」のとき
        else
        {
            //マイネコのマスターデータを取得
            MyNekoMasterData nekoData = GameModel.Instance.MyNeko.GetNowMyNekoMasterData();

            enemyName.text = GameModel.Instance.User.NekoName;
            // The localized template is filled through string.Format with the neko's name as its
            // only argument.
            enemyInfoText.text = string.Format( LocalizationManager.GetText( "myNekoInformationText" ), GameModel.Instance.User.NekoName );

            enemyImage.spriteName = nekoData.ImageName;
            // The player's weight is fixed at three decimals, so a NekoWeight of 2.5 shows as
            // "2.500Kg", while the enemy branch above uses default number formatting.
            weight.text = GameModel.Instance.Food.NekoWeight.ToString( "F3" ) + "Kg";

            //吹き出し処理
            balloon.SetActive(false);
        }

        // The same window is reused for every area, so the old delegate must go; without this, one
        // click would run the handlers of every area shown before.
        areaActionButton.onClick.Clear();

        if ( isOccipied )
        {
            //背景のy幅を調整
            WindowBackGround.height = 500;

            //報酬情報表示部を非表示に
            rewardInfo.gameObject.SetActive( false );

            //「マイネコボタンにイベントデリゲートの追加」
            areaActionButton.onClick.Add( new EventDelegate( () =>
                                                             {
                                                                 // The delegate captures this opening's areaData, so
                                                                 // it always sets this area's background. It then
                                                                 // leaves the button in the same disabled "already
                                                                 // set" state that the check below shows when the
                                                                 // window is reopened.
                                                                 AudioManager.Instance.PlayDecideStrong();

                                                                //背景画像を変更するイベント送信
                                                                GameModel.Instance.User.SelectBackGroundName = areaData.BackGroundImageName;
                                                                 Controller.UpdateBackGroundImage();

                                                                 areaActionButton.isEnabled = false;
                                                                 areaActionButtonText.text = LocalizationManager.GetText( "alreadySetBackGroundButtonText" );
                                                             } ) );

            //現在まだ反映していないならば
            if ( areaData.BackGroundImageName != GameModel.Instance.User.SelectBackGroundName )
            {
                // The button stays clickable only while this area's background differs from the
                // user's current selection.
                areaActionButton.isEnabled = true;
                areaActionButtonText.text = LocalizationManager.GetText( "setBackGroundButtonText" );
            }
            else
            {
                areaActionButton.isEnabled = false;
                areaActionButtonText.text = LocalizationManager.GetText( "alreadySetBackGroundButtonText" );
            }

            //マイネコの場合のボタン位置
            float yOffset = 100 - actionButtonYOffset;
            // actionButtonYOffset records how far the button already sits above its normal spot,
            // so moving by 100 minus that value always ends exactly 100 up. From 0 it moves by
            // +100; a second occupied opening in a row moves it by 0.
            areaActionButton.transform.localPosition = new Vector3( areaActionButton.transform.localPosition.x, areaActionButton.transform.localPosition.y + yOffset, areaActionButton.transform.localPosition.z );

            // Storing 100 lets the normal branch below move the button back down by the same
            // amount.
            actionButtonYOffset = 100;
        }
        else
        {
            //背景のy幅を調整
            WindowBackGround.height = 600;

            //報酬情報表示部を表示に
            rewardInfo.gameObject.SetActive( true );
            // This branch reads enemyData throughout: RewardInfo picks plate-level or food-limit
            // text from it, and the attack delegate reads its weight.
            rewardInfo.SetParam( enemyData );


            //攻撃ボタンにイベントデリゲートの追加
            areaActionButton.onClick.Add( new EventDelegate( () =>
                                                             {
                                                                 AudioManager.Instance.PlayDecideStrong();
                                                                 // The second argument is true when the enemy is
                                                                 // heavier than the player's neko; for example, 3.0
                                                                 // against 2.5 gives true, and equal weights give
                                                                 // false.
                                                                 Controller.OnBattleButton( areaId, enemyData.GetEnemyWeight() > GameModel.Instance.Food.NekoWeight );
                                                             }
                                                            ) );

            // The attack delegate is attached even when battle is not allowed; disabling the
            // button is what keeps it from being used.
            areaActionButton.isEnabled = canBattle;

            //攻撃ボタン表示
            if ( canBattle )
            {
                areaActionButtonText.text = LocalizationManager.GetText( "attackButtonText" );

                //吹き出し
                Controller.ShowMyNekoComment( GetMyNekoComment( enemyData ) );
            }
            else
            {
                //攻撃できない場合
                areaActionButtonText.text = LocalizationManager.GetText( "nonAttackButtonText" );
                // This line comes from GameModel.GetText rather than from LocalizationManager like
                // the button texts.
                Controller.ShowMyNekoComment( GameModel.Instance.GetText( "notAttackNekoComment" ) );

            }

            //通常の場合のボタン位置
            areaActionButton.transform.localPosition = new Vector3( areaActionButton.transform.localPosition.x, areaActionButton.transform.localPosition.y - actionButtonYOffset, areaActionButton.transform.localPosition.z );

            // Zero marks the button as back at its base position, which the occupied branch
            // measures from the next time it runs.
            actionButtonYOffset = 0;
        }
    }

    /// <summary>
    /// 敵ネコのセリフを獲得する
    /// </summary>
    /// <param name="enemyData">敵データ</param>
    /// <returns>敵のセリフ</returns>
    private string GetEnemyComment( EnemyMasterData enemyData )
    {
        //敵の体重とマイネコの体重の差から条件を持ってくる
        StrengthDifferenceType difference =
            GameModel.Instance.StrengthDefferenceMaster.GetDifferenceType( GameModel.Instance.Food.NekoWeight,
                                                                           enemyData.GetEnemyWeight() );

        // A difference type outside the four cases below leaves the empty string as the result.
        string comment = string.Empty;
        switch ( difference )
        {
            //自分が圧倒的に負けているとき
            case StrengthDifferenceType.AlwaysLose:
                comment = enemyData.WarningComment1;
                break;
            //相手が勝てる可能性が高いとき
            case StrengthDifferenceType.MaybeLose:
                comment = enemyData.WarningComment2;
                break;
            //自分が勝てる可能性が高いとき
            case StrengthDifferenceType.MaybeWin:
                comment = enemyData.WarningComment3;
                break;
            //自分が圧倒的に勝てるとき
            case StrengthDifferenceType.AlwaysWin:
                comment = enemyData.WarningComment4;
                break;
        }

        return comment;
    }

    /// <summary>
    /// マイネコのセリフを獲得する
    /// </summary>
    /// <param name="enemyData">敵データ</param>
    /// <returns>マイネコのセリフ</returns>
    private string GetMyNekoComment( EnemyMasterData enemyData )
    {
        // The cases are the same as in GetEnemyComment, but the lines come from the current
        // my-neko master data, so the player's cat comments on the same matchup.
        MyNekoMasterData nekoData = GameModel.Instance.MyNeko.GetNowMyNekoMasterData();

        //敵の体重とマイネコの体重の差から条件を持ってくる
        StrengthDifferenceType difference = GameModel.Instance.StrengthDefferenceMaster.GetDifferenceType( GameModel.Instance.Food.NekoWeight, enemyData.GetEnemyWeight() );

        string comment = string.Empty;
        switch ( difference )
        {
            //自分が圧倒的に負けているとき
            case StrengthDifferenceType.AlwaysLose:
                comment = nekoData.WarningComment1;
                break;
            //相手が勝てる可能性が高いとき
            case StrengthDifferenceType.MaybeLose:
                comment = nekoData.WarningComment2;
                break;
            //自分が勝てる可能性が高いとき
            case StrengthDifferenceType.MaybeWin:
                comment = nekoData.WarningComment3;
                break;
            //自分が圧倒的に勝てるとき
            case StrengthDifferenceType.AlwaysWin:
                comment = nekoData.WarningComment4;
                break;
        }

        return comment;
    }
    
    /// <summary>
    /// 各ボタンのコールバック汎用
    /// </summary>
    /// <param name="isDown"></param>
    private void OnPressCommon(bool isDown)
    {
        // A press on any sensored object locks the controller's input and the release unlocks it;
        // presses before Initialize are ignored because the controller is still null.
        if (Controller != null)
        {
            if (isDown)
                Controller.LockInputProxy(true);

            else
                Controller.LockInputProxy(false);
        }
    }
}
