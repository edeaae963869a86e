/*
 * Presents one facility as an icon with a balloon and derives its status from the game model.
 * Initialize loads master and saved data by id and refreshes the status; callers then call
 * UpdateOneFacility whenever the model changes. SetStatus pushes a status to the icon. For Buyable
 * or Addable it opens the balloon and fades the facility in, and for any other status it closes
 * the balloon. Icon taps are forwarded through onTap.
 */
using UnityEngine;

public class OneFacility : MonoBehaviour
{
	public enum Status
	{
		NotBuyable,
		Buyable,
		NotAddable,
		Addable,
		FoodLimit,
		RoundLimit,
		LevelLimit,

		Invalid,
	}

	// 施設全体のオブジェクトに対して1度でDepthをずらせるようにする
	public int DepthOffset
	{
		get { return depthOffset; }
		set
		{
			// Only the change is applied: 0 → 5 adds 5 to each sprite depth, and 5 → 3 subtracts
			// 2.
			int dep = value - depthOffset;

			balloon.uiSprite.depth += dep;
			icon.image.depth += dep;
			icon.iconFrame.uiSprite.depth += dep;

			depthOffset = value;
		}
	}

	public Status nowStatus { get; private set; }

	public int facilityId { get; private set; }
	public FacilityMasterData master { get; private set; }
	public FacilityItem data { get; private set; }

	[SerializeField] private FacilityBalloon balloon;
	[SerializeField] private FacilityIcon icon;

	[SerializeField] private TweenAlpha tweenAlpha;
	[SerializeField] private TweenScale tweenScale;

	// Depth値を全域で何分ずらすか
	private int depthOffset = 0;

	public delegate void _OnTap(OneFacility targetFacility);
	public _OnTap onTap = null;

	public delegate void OnBuyable();
	public OnBuyable onBuyable = null;

	private bool isActive = false;


	// 初期化
	public void Initialize(int _facilityId)
	{
		// 初期化
		master = null;
		data = null;
		isActive = false;
		// isActive was just cleared, so Activate runs here and sets the tween factor to 1 before
		// playing forward.
		Activate(true);

		// UpdateStatus never produces Invalid, so the first SetStatus always applies.
		nowStatus = Status.Invalid;
		facilityId = _facilityId;

		master = GameModel.Instance.FacilityMaster.GetData(facilityId);
		data = GameModel.Instance.Facility.GetFacilityData(facilityId);

		// アイコンを設定
		icon.SetImage(master.IconName);
		icon.onTap = OnIconTap;

		balloon.Initialize();

		UpdateOneFacility();
	}

	// ほかオブジェクトから呼ばれる更新
	public void UpdateOneFacility()
	{
		UpdateStatus();
	}

	// 出現状態
	public void Activate(bool isFast)
	{
		if (isActive == true) return;

		tweenAlpha.enabled = true;

		if (isFast == true) {
			tweenAlpha.tweenFactor = 1.0f;
		}

		tweenAlpha.Play(true);

		isActive = true;
	}
	// 非表示状態
	public void Deactivate(bool isFast)
	{
		if (isActive == false) return;

		tweenAlpha.enabled = true;

		if (isFast == true) {
			tweenAlpha.tweenFactor = 0.0f;
		}

		tweenAlpha.Play(false);

		isActive = false;
	}

	/// <summary>
	/// ゲームモデルの情報から状態を判断する
	/// </summary>
	private void UpdateStatus()
	{
		data = GameModel.Instance.Facility.GetFacilityData(facilityId);

		ulong nowFood = GameModel.Instance.Food.NowFood;
		ulong buyCost = GameModel.Instance.Facility.GetBuyCost(facilityId);

		int nowLevel = 0, maxLevel = 1;
		if (data != null) {
			nowLevel = data.level;
			maxLevel = master.MaxLevel;
		}

		// 購入前
		if (data == null) {
			if (buyCost > nowFood) {
				SetStatus(Status.NotBuyable);

			} else {
				SetStatus(Status.Buyable);

				// チュートリアル始めのため
				if (facilityId == 1) {
					GameModel.Instance.ShowTutorial(1);
				}
			}

		// 購入後
		} else {
			int round = GameModel.Instance.Map.GetRound();

			ulong limit = GameModel.Instance.Food.FoodLimit;

			// レベル上限
			if (nowLevel >= maxLevel) {
				SetStatus(Status.LevelLimit);
			// 回数制限絡み
			} else if (round < 2) {
				SetStatus(Status.RoundLimit);
			// 食材制限絡み
			} else if (limit < buyCost) {
				SetStatus(Status.FoodLimit);
			// 現在食材不足
			} else if (nowFood < buyCost) {
				SetStatus(Status.NotAddable);
			
			} else {
				SetStatus(Status.Addable);
			}
		}
	}

	private void SetStatus(Status status)
	{
		// A repeated status skips the balloon, fade and icon updates.
		if (status == nowStatus) return;

		// 購入可能
		if (status == Status.Buyable || status == Status.Addable) {
			balloon.Open();
			Activate(false);

		} else {
			balloon.Close();
		}

		icon.SetStatus(status);

		nowStatus = status;
	}

	private void OnIconTap()
	{
		if (onTap != null) {
			onTap(this);
		}
	}

}
