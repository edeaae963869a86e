/*
 * Plays the battle cut-in: a random win or lose animation, then "Fight" and result animations that
 * also swap the caption sprite. The black background shows only during the opening animation.
 * Completion is tracked by a flag that each play method clears and End sets, and callers poll it
 * through isEnd. The remaining public methods only trigger AudioManager sounds.
 */
using UnityEngine;

/// <summary>
/// 戦闘カットイン
/// </summary>
public class BattleCutin : MonoBehaviour {

    //カットインの背景
    [SerializeField]
    private UISprite cutinBG;
    [SerializeField]
    private UISprite blackBG;

    //カットイン文字
    [SerializeField]
    private UISprite textSprite;
    
    //ネコの画像
    [SerializeField]
    private NekoImage myNeko;
    [SerializeField]
    private NekoImage enemyNeko;
    
    //カットインアニメーション
    [SerializeField]
    private Animator cutinAnim;

    //アニメーション終了フラグ
    private bool animEnd;

    [SerializeField]
    private int winAnimationNums = 5;

    [SerializeField]
    private int loseAnimationNums = 5;


    /// <summary>
    /// ネコの画像を設定する
    /// </summary>
    /// <param name="myNekoName"></param>
    /// <param name="enemyNekoName"></param>
    public void SetNekoImage(string myNekoName, string enemyNekoName ) {

        // Both cats are drawn at size 300 with no offset.
        myNeko.SetImage(myNekoName, 300, Vector3.zero);
        enemyNeko.SetImage(enemyNekoName, 300, Vector3.zero);
    }

    /// <summary>
    /// カットイン演出
    /// </summary>
    public void Play( bool isWin )
    {
        // Clearing the flag first means isEnd reads false until End is called for this animation.
        animEnd = false;
        cutinBG.gameObject.SetActive( true );
        blackBG.gameObject.SetActive( true );

        if ( isWin )
        {
            // Random.Range with ints excludes its upper bound, hence the +1. With winAnimationNums
            // 5, the state played is one of "Win1" to "Win5", so the Animator needs a state for
            // each number.
            int winAnimNumber = Random.Range( 1, winAnimationNums + 1 );

            string winAnimation = "Win" + winAnimNumber;
            cutinAnim.Play( winAnimation );
        }
        else
        {
            // The same inclusive range applies here, giving "Lose1" up to "Lose" followed by
            // loseAnimationNums.
            int loseAnimNumber = Random.Range( 1, loseAnimationNums + 1 );

            string loseAnimation = "Lose" + loseAnimNumber;
            cutinAnim.Play( loseAnimation );
        }

        AudioManager.Instance.PlayCutinStart();
    }

    /// <summary>
    /// Fight演出
    /// </summary>
    public void PlayFight()
    {
        textSprite.spriteName = "battle_tx_fight";

        animEnd = false;
        cutinAnim.Play( "Fight" );

        // The black background shown by Play is removed once the fight animation starts.
        blackBG.gameObject.SetActive( false );
    }

    /// <summary>
    /// リザルトカットイン
    /// </summary>
    public void PlayResultCutin( bool isWin )
    {
        if ( isWin )
        {
            textSprite.spriteName = "battle_tx_win";

            cutinAnim.Play( "WinResult" );
        }
        else
        {
            textSprite.spriteName = "battle_tx_lose";

            cutinAnim.Play( "LoseResult" );
        }

        // Each result animation clears the finished flag again, so isEnd waits for End to be
        // called after this animation.
        animEnd = false;
        blackBG.gameObject.SetActive( false );
    }

    /// <summary>
    /// アニメーション終了通知受け取り処理
    /// </summary>
    public void End()
    {
        animEnd = true;
    }


    /// <summary>
    /// アニメーションが終了しているかどうか
    /// </summary>
    /// <returns></returns>
    public bool isEnd()
    {
        return animEnd;
    }

    /// <summary>
    /// カットイン演出アクティブ変更
    /// </summary>
    /// <param name="isActive"></param>
    public void SetActive( bool isActive )
    {
        gameObject.SetActive( isActive );
    }


    public void GongStart() {
        AudioManager.Instance.PlayGongStart();
    }

    public void CutinStart()
    {
        AudioManager.Instance.PlayCutinStart();
    }


    public void CutinCat()
    {
        AudioManager.Instance.PlayCutinCat();
    }

    public void CutinStrunggle()
    {
        AudioManager.Instance.PlayCutinStruggle();
    }

}
