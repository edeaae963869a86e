/*
 * Counts rapid taps. Each AddCombo within 0.5 s of the last counted tap adds one, up to 999;
 * otherwise the count restarts at 1. The display appears from the second tap. UpdateCombo, called
 * repeatedly, hides the display once the gap has passed and counts down the bonus label's 2
 * seconds. isComboBonus flags every 20th count and the cap.
 */
using UnityEngine;
using KariKari;

/// <summary>
/// カリカリ画面でのコンボ情報を記録・加算するクラス
/// </summary>
public class Combo : MonoBehaviour {

	[SerializeField]
	private UILabel comboLabel;

	[SerializeField]
	private Numbers numbers;

	[SerializeField]
	private UILabel bonusLabel;

	[SerializeField]
	private BrimmedFont bonusBrimmedFont;

	// 最大コンボ数
	private ulong maxComboCount = 999;

	// リセットインターバル
	private float resetIntervalTime = 0.5f;

	// ボーナス表示時間
	private float showBonusInterval = 2f;

	// コンボ表示フラグ
	private bool isShowCombo = false;

	private bool isShowBonus = false;
	private float showBonusTime;

	// コンボ数
	private ulong comboCount = 0;

	// 最終タップを取っている時間
	private float lastTapTime = 0;

	/// <summary>
	/// コンボクラスの初期化
	/// </summary>
	public void Initialize()
	{
		numbers.Initialize(new Numbers.InitParam());

		comboLabel.text = LocalizationManager.GetText("combo");

		disableCombo();
	}

	/// <summary>
	/// コンボ表示を消す
	/// </summary> 
	private void disableCombo()
	{
		numbers.gameObject.SetActive(false);
		comboLabel.gameObject.SetActive(false);
		bonusLabel.gameObject.SetActive(false);
		isShowCombo = false;
	}

	/// <summary>
	/// コンボ表示
	/// </summary>
	private void showCombo()
	{
		numbers.gameObject.SetActive(true);
		comboLabel.gameObject.SetActive(true);
		isShowCombo = true;
	}

	/// <summary>
	/// コンボをリセットするかどうか
	/// </summary>
	/// <returns>リセットするかどうか</returns>
	private bool isResetCombo()
	{
		float now = Time.time;

		// Taps at 0.0 s and 0.3 s continue the combo; a tap at 0.9 s comes 0.6 s after the last
		// one, so the count restarts.
		if (now - lastTapTime >= resetIntervalTime)
		{
			return true;
		}

		return false;
	}

	public void ShowBonusLabel(ulong bonusKariKari)
	{
		bonusLabel.gameObject.SetActive(true);

		showBonusTime = showBonusInterval;

		bonusLabel.text = LocalizationManager.GetText("comboBonus", bonusKariKari);

		bonusBrimmedFont.text = bonusLabel.text;

		isShowBonus = true;
	}

	/// <summary>
	/// コンボ状況を更新する
	/// </summary>
	public void UpdateCombo()
	{
		// コンボ数が0だったら何もしない
		if (comboCount <= 0)
		{
			// With a zero count nothing is shown, and the bonus countdown also waits.
			return;
		}

		if (isResetCombo())
		{
			// Hiding leaves the count as is; the next AddCombo zeroes it through the same check.
			disableCombo();
		}


		if (isShowBonus)
		{
			showBonusTime -= Time.deltaTime;

			if (showBonusTime <= 0)
			{
				isShowBonus = false;
				bonusLabel.gameObject.SetActive(false);
			}
		}

	}

	/// <summary>
	/// コンボを加算する
	/// </summary>
	public void AddCombo()
	{
		if (isResetCombo())
		{
			comboCount = 0;
		}

		// At 999, taps stop refreshing lastTapTime, so the count resets on the first tap 0.5 s
		// after the 999th.
		if (comboCount < maxComboCount)
		{
			lastTapTime = Time.time;

			comboCount++;

			// A single tap never shows the display.
			if (!isShowCombo && comboCount >= 2)
			{
				showCombo();
			}


			// コンボ表示を変更
			numbers.SetNumber(comboCount);
		}
	}

	public ulong GetComboBonus()
	{
		return comboCount;
	}

	public bool isComboBonus()
	{
		if (comboCount > 0)
		{
			// True at 20, 40 and so on up to 980, and at 999.
			if (comboCount % 20 == 0)
			{
				return true;
			}
			else if (comboCount == maxComboCount)
			{
				return true;
			}
		}

		return false;
	}

}
