/*
 * Drives a health bar where the hp gauge jumps to the new value while a damage gauge behind it
 * drains toward it over animationFrame frames.
 */
using UnityEngine;

public class ProgressBarController : MonoBehaviour {

    [SerializeField]
    private UIProgressBar hpBar; //残り体力

    [SerializeField]
    private UIProgressBar damageBar; //被ダメージゲージ

    [SerializeField]
    private UILabel name; //名前

	[SerializeField]
	private BrimmedFont brimmedFont; //名前

    [SerializeField]
    private float animationFrame = 60.0f; //アニメーションのフレーム
    
    private float subValue;

    private float targetValue;

    private float addValue;

    private bool isBarAnim = false;

    void Start()
    {
    }

    void Update()
    {
        if (isBarAnim)
        {
            damageBar.value += addValue;
            // The stop test assumes a decrease: when the value rises, the first frame already
            // meets it and the gauge snaps to the target.
            if (damageBar.value <= targetValue)
            {
                damageBar.value = targetValue;
                isBarAnim = false;
            }
        }
    }

    public void Initialize()
    {
        this.hpBar.value = 1.0f;
        this.damageBar.value = 1.0f;
       
        this.isBarAnim = false;
    }

	/// <summary>
	/// 名前を設定
	/// </summary>
	/// <param name="nameText">Name text.</param>
	public void SetName(string nameText)
	{
		name.text = nameText;
		brimmedFont.text = nameText;
	}

    public void UpdateValue(float value)
    {
        this.hpBar.value = value < 0 ? 0 : value;
        subValue = value - damageBar.value;
        // The step is per frame, not per second: dropping from 1.0 to 0.4 with 60 frames moves
        // -0.01 each Update.
        addValue = subValue / animationFrame;
        targetValue = value;
        isBarAnim = true;
        
    }
}
