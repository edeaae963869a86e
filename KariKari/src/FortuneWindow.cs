/*
 * Shows the reward popup for a fortune item. Initialize binds the OK button and hides the window
 * at once. Open activates the window, fills icon, title, units and before/after numbers from the
 * master data, records the item with the user model and plays the open animation. The button
 * closes it only from the idle state, and a coroutine waits for hide before deactivating.
 */
using UnityEngine;
using System.Collections;

public class FortuneWindow : MonoBehaviour
{
	[SerializeField] private UIButton okButton;
	[SerializeField] private UILabel okButtonLabel;

	[SerializeField] private UISprite iconSprite;
	[SerializeField] private BrimmedFont upText;

	[SerializeField] private UILabel fromNum;
	[SerializeField] private UILabel fromUnit;

	[SerializeField] private UILabel toNum;
	[SerializeField] private UILabel toUnit;

	[SerializeField] private Fade fade;

	[SerializeField] private Animator animator;


	public void Initialize()
	{
		okButton.onClick.Clear();
		okButton.onClick.Add (new EventDelegate (CloseByButton));

		CloseWindow(true);
	}

	private void SetContents(FortuneMasterData masterData)
	{
		iconSprite.spriteName = masterData.NameIcon;
		upText.text = masterData.NameTitle;
		fromUnit.text = masterData.NameUnit;
		toUnit.text = masterData.NameUnit;

		okButtonLabel.text = LocalizationManager.GetText( "fortuneOkButton" );



		// Types not handled below leave fromNum and toNum showing an earlier window's text. All
		// shown numbers are read before the item is recorded.
		FortuneType fortuneType = (FortuneType)masterData.Type;

		// タイプに合うものを埋める
		switch ( fortuneType )
		{
			case FortuneType.Plus_KariKari:
			{
				ulong max = GameModel.Instance.Food.FoodLimit;
				// The bonus is a share of the limit and the result is capped at it: limit 1000,
				// rate 0.25 and current 900 show 900 → 1000 instead of 1150.
				ulong plusCount = (ulong)((float)max * masterData.Plus_KariKariRate);
				ulong now = GameModel.Instance.Food.NowFood;
				ulong next = now + plusCount;
				
				if (next > max)
				{
					next = max;
				}
				
				fromNum.text = now.ToString();
				toNum.text = next.ToString();
				break;
			}

			case FortuneType.Plus_KariKariLimit:
			{
				ulong now = GameModel.Instance.Food.FoodLimit;
				// The limit grows by the rate, e.g. 1000 at rate 0.5 shows 1500, capped at
				// Constants.MaxKariKariLimit.
				ulong next = (ulong)((float)now * (masterData.Plus_KariKariLimitRate + 1));
				
				if(next >= Constants.MaxKariKariLimit)
				{
					next = Constants.MaxKariKariLimit;
				}
				
				fromNum.text = now.ToString();
				toNum.text = next.ToString();
				break;
			}

			case FortuneType.Plus_PlateLevel:
			{
				// The level gain is kept to what remains, e.g. level 8 of 10 with +5 shows only
				// +2. The numbers shown are the eat-food maximums at the two levels.
				int currentLevel = GameModel.Instance.Plate.GetNowLevel();
				int maxLevel = GameModel.Instance.Plate.GetMaxLevel();
				int plusLevel = masterData.Plus_PlateLevel;
				
				// 範囲に収める
				plusLevel = Mathf.Clamp(plusLevel, 0, maxLevel - currentLevel);
				
				if (plusLevel == 0)
				{
				    Debug.LogWarning( "add plate level is 0" );
				}
				
				fromNum.text = GameModel.Instance.Plate.GetNowEatFoodMax().ToString();
				toNum.text = GameModel.Instance.Plate.GetLevelEatFoodMax(currentLevel + plusLevel).ToString();
				break;
			}

			case FortuneType.Plus_TapKariKari:
			{
				int now = GameModel.Instance.Food.OneClickFood;
				
				fromNum.text = now.ToString();
				toNum.text = (now + masterData.Plus_TapKariKari).ToString();
				break;
			}
			
		}


		// 蓄積データ
		GameModel.Instance.User.AddFortuneItem(masterData);


	}

	/// <summary>
	/// アニメを再生しつつ表示
	/// </summary>
	/// <param name="masterData"></param>
	public void Open(FortuneMasterData masterData)
	{
		gameObject.SetActive(true);
		fade.Open(false);

		SetContents(masterData);

		animator.Play("open");

		AudioManager.Instance.PlayFortuneGet();
	}

	/// <summary>
	/// ボタンUIから呼ばれる処理
	/// </summary>
	private void CloseByButton()
	{
		// Presses during the open or close animation are ignored.
		if( animator.GetCurrentAnimatorStateInfo(0).IsName("idle") == true )
		{
			CloseWindow(false);
		}
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	/// <param name="isFast"></param>
	private void CloseWindow(bool isFast)
	{
		fade.Close(isFast);

		if( isFast )
		{
			// The fast path jumps the animator to hide and deactivates at once, with no sound.
			animator.Play("hide", 0, 0);
			gameObject.SetActive( false );
		}
		else
		{
			animator.Play("close");
			StartCoroutine(ClosedCheck());

			AudioManager.Instance.PlayDecideNormal();
		}
	}

	private IEnumerator ClosedCheck()
	{
		AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
		// Checked once per frame after close starts; the object stays active until the animator
		// reports hide.
		while (stateInfo.IsName( "hide" ) == false)
		{
			yield return null;
			stateInfo = animator.GetCurrentAnimatorStateInfo(0);
		}

		gameObject.SetActive( false );
	}
}
