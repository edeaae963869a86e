/*
 * Drives one cat in the battle scene: a start tween, attack tweens at random intervals, an HP bar
 * and a final win or lose pose. Status moves from START to BATTLE in EndStartAnim and to END in
 * End. Update counts down to the next attack only in BATTLE while no attack tween is running, and
 * EndBattleAnim re-arms that timer. SetParam resets HP and status for a new battle, and Start
 * records the home position and which side the cat is on.
 */
using UnityEngine;

public class BattleNeko : MonoBehaviour {

    // 戦闘状態
    enum BattleNekoStatus
    {
        START,
        BATTLE,
        WAIT,
        END
    }

    // 攻撃方向
    enum BattleDirection
    {
        RIGHT,
        LEFT,
    }

    // 攻撃アニメーションタイプ
    enum BattleAnim
    {
        TYPE1,
        TYPE2,
        TYPE_MAX
    }

    // ネコ画像
    [SerializeField]
    private NekoImage nekoImage;

    // 開始アニメーション
    [SerializeField]
    private UITweener startAnim;

    // 攻撃アニメーション
    [SerializeField]
    private UITweener[] battleAnim;

    // HPバー
    [SerializeField]
    private ProgressBarController hpBar;

    // 現在HP
    private int hp;

    // 最大HP
    private int maxHp;

    // 初期位置
    private Vector3 defaultLocalPosition;

    // アニメーションまでの時間
    private float battleAnimTime;

    // 戦闘状態
    private BattleNekoStatus status = BattleNekoStatus.START;

    // 戦闘方向
    private BattleDirection battleDirection;

    // アニメーション再生フラグ
    private bool isPlayAnim;

    // アニメーションタイプ
    private int animType;

    private void Update()
    {
        // The timer runs only between attacks, because isPlayAnim stays true from PlayBattleAnim
        // until EndBattleAnim.
        if ( status == BattleNekoStatus.BATTLE && !isPlayAnim )
        {
            battleAnimTime -= Time.deltaTime;
            if ( battleAnimTime <= 0f )
            {
                // アニメーション開始
                PlayBattleAnim();
            }
        }
    }

    public void SetParam( string imageName ,int size, UnityEngine.Vector3 offset, string name )
    {
        // Every battle starts at 100 out of 100.
        hp = 100;
        maxHp = 100;

        status = BattleNekoStatus.START;

        hpBar.Initialize();
        hpBar.SetName( name );

        nekoImage.SetImage( imageName, size, offset );
        nekoImage.transform.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

        isPlayAnim = false;
    }

    public void Damage( int damage )
    {
        hp -= damage;

        // The bar receives the remaining fraction; for example, 30 damage from full gives 70 / 100
        // = 0.7.
        hpBar.UpdateValue( ( float )hp / ( float )maxHp );
    }

    void Start()
    {
        status = BattleNekoStatus.START;

        // 初期化
        defaultLocalPosition = this.transform.localPosition;
        // The side is fixed once from the starting x; a cat at exactly 0 counts as right.
        if ( this.transform.localPosition.x >= 0f )
        {
            battleDirection = BattleDirection.RIGHT;
        }
        else
        {
            battleDirection = BattleDirection.LEFT;
        }
    }



    /// <summary>
    /// 演出スタート
    /// </summary>
    public void PlayStartAnim()
    {
        startAnim.gameObject.SetActive( true );

        startAnim.tweenFactor = 0;
        startAnim.enabled = true;

        startAnim.Play();
    }

    /// <summary>
    /// 攻撃アニメーション開始
    /// </summary>
    public void PlayBattleAnim()
    {
        this.transform.localPosition = defaultLocalPosition;


        // 攻撃アニメーションタイプ決定
        animType = UnityEngine.Random.Range( 0, (int)BattleAnim.TYPE_MAX );

        // 左右かたむける
        float angle = 0f;

        switch ( animType )
        {
            case (int)BattleAnim.TYPE1:
                angle = 45f;
                break;
            case (int)BattleAnim.TYPE2:
                angle = 10f;
                break;
        }
        // The tilt is mirrored by side: type 1 tilts 45 degrees and type 2 tilts 10, negative on
        // the right and positive on the left.
        if ( battleDirection == BattleDirection.RIGHT )
        {
            this.transform.eulerAngles = new UnityEngine.Vector3( 0f, 0f, -angle );
        }
        else
        {
            this.transform.eulerAngles = new UnityEngine.Vector3( 0f, 0f, angle );
        }

        nekoImage.gameObject.SetActive( true );

        battleAnim[ animType ].gameObject.SetActive( true );

        battleAnim[ animType ].tweenFactor = 0;
        battleAnim[ animType ].enabled = true;

        battleAnim[ animType ].Play();

        isPlayAnim = true;
    }

    /// <summary>
    /// 攻撃アニメーション終了
    /// </summary>
    public void EndBattleAnim()
    {
        if ( status == BattleNekoStatus.BATTLE )
        {
            nekoImage.gameObject.SetActive( false );

            // This runs only in BATTLE, so a tween ending after End does not restart attacks; the
            // next attack comes 0.5 to 2 seconds later.
            battleAnimTime = UnityEngine.Random.Range( 0.5f, 2f );

            isPlayAnim = false;
        }
    }

    /// <summary>
    /// 演出終了
    /// </summary>
    public void EndStartAnim()
    {
        nekoImage.gameObject.SetActive( false );

        this.transform.localPosition = defaultLocalPosition;

        // The first attack follows 0.5 to 1.5 seconds after the start animation, and this status
        // change is what lets Update begin counting.
        battleAnimTime = UnityEngine.Random.Range( 0.5f, 1.5f );
        status = BattleNekoStatus.BATTLE;
    }

    /// <summary>
    /// HPパーセンテージ取得
    /// </summary>
    /// <returns></returns>
    public float GetHPPer()
    {
        return ( float )hp / ( float )maxHp;
    }

    /// <summary>
    /// 終了演出
    /// </summary>
    public void End( bool isWin )
    {
        // This uses animType from the last PlayBattleAnim, which is 0 if no attack has played.
        battleAnim[ animType ].gameObject.SetActive( false );
        battleAnim[ animType ].enabled = false;

        status = BattleNekoStatus.END;

        // The cat moves to the horizontal centre and keeps its y; the winner is shown upright, and
        // the loser's image is hidden.
        this.transform.localPosition = new Vector3( 0f, defaultLocalPosition.y, 0f );

        if ( isWin )
        {
            nekoImage.gameObject.SetActive( true );

            this.transform.eulerAngles = new Vector3( 0f, 0f, 0f );
        }
        else
        {
            nekoImage.gameObject.SetActive( false );
        }
    }
}
