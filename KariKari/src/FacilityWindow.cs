/*
 * Shows details of one selected facility in a panel built from six sections. A section is shown by
 * moving it under table and hidden by moving it under tableUnused, after which table.Reposition
 * lays out the visible ones. Selecting a target raises its DepthOffset, moves the arrow to it and
 * refreshes every section with isFirst true, which also sets the fixed texts. While the panel is
 * open, a coroutine refreshes the sections each frame so they follow the target's status. The buy
 * button checks and spends food, then reports the facility id through the action given to
 * SetOnBuiedAction.
 */
using UnityEngine;
using System.Collections;

public class FacilityWindow : MonoBehaviour
{
	// 以下インスペクタより適用

	[SerializeField] private int overFadeDepthOffset = 0;
	/// <summary>
	/// Pointer moved under the selected icon; its local x is held between arrowPosXMin and
	/// arrowPosXMax.
	/// </summary>
	[SerializeField] private GameObject arrow = null;
	[SerializeField] private float arrowPosXMin = 0.0f;
	[SerializeField] private float arrowPosXMax = 0.0f;
	/// <summary>
	/// The six sections, numbered in layout order and shown or hidden by reparenting.
	/// </summary>
	[SerializeField] private GameObject _0_Infos = null;
	[SerializeField] private GameObject _1_Cost = null;
	[SerializeField] private GameObject _2_OndedariButton = null;
	[SerializeField] private GameObject _3_RoundLimit = null;
	[SerializeField] private GameObject _4_LevelLimit = null;
	[SerializeField] private GameObject _5_GoToMapButton = null;
    /// <summary>
    /// Visible sections are children of table. Hidden ones are parked under tableUnused, so
    /// Reposition leaves no gap for them.
    /// </summary>
    [SerializeField] private UITable table;
    [SerializeField] private GameObject tableUnused;
	[SerializeField] public UIButton buttonClose;
	[SerializeField] private UIButton buttonOnedari;
	[SerializeField] private UIButton buttonGoToMap;
	[SerializeField] private UILabel buttonOnedariText;
	[SerializeField] private UILabel buttonGoToMapText;
	[SerializeField] private UILabel levelLimitText;
	[SerializeField] private UILabel roundLimitText;
	[SerializeField] private UILabel goToMapSubText;
	[SerializeField] private UILabel costNum;
	[SerializeField] private UILabel costText;
	[SerializeField] private UILabel costPrefix;
	[SerializeField] private Color buyableColor;
	[SerializeField] private Color notBuyableColor;
	[SerializeField] private UILabel infoName;
	[SerializeField] private UILabel infoKariKariText;
	[SerializeField] private UILabel infoLevelNum;
	[SerializeField] private UILabel infoLevelText;
	[SerializeField] private UILabel infoExplanationSpeed;
	[SerializeField] private UILabel infoExplanationText;
	[SerializeField] private UISprite infoIcon;
	[SerializeField] private UISprite infoIconFrame;

	/// <summary>
	/// The selected facility, or null while closed. It carries overFadeDepthOffset, which is reset
	/// to 0 when it stops being the target.
	/// </summary>
	private OneFacility targetFacility = null;
	/// <summary>
	/// Set by SetOnBuiedAction and called with the facility id after each purchase.
	/// </summary>
	private System.Action<int> OnBuiedNewFacility;

	// includes shortform only cost value.
	[SerializeField] private int shortDispCostThreshold;
	/// <summary>
	/// Horizontal scale given to costNum when the cost is above shortDispCostThreshold; at or below
	/// it, the scale is 1.
	/// </summary>
	[SerializeField] private float shortDispCostScale;
	
	/// <summary>
	/// costTextXOffset is the gap after the cost number. costNumXOffset and costNumXOffsetShort are
	/// the number's x for normal and short display.
	/// </summary>
	[SerializeField] private float costTextXOffset;
	[SerializeField] private float costNumXOffset;
	[SerializeField] private float costNumXOffsetShort;

	// 内部処理
	private bool isActive = true;

	/// <summary>
	/// isActive starts true, so the first Close, such as the one Facility.Initialize makes right
	/// after this, runs fully and sets it false.
	/// </summary>
	public void Initialize()
	{
		buttonGoToMap.onClick.Add (new EventDelegate (OnGoToMapButton));
        buttonOnedari.onClick.Add(new EventDelegate(OnBuyFacility));
	}

	public void Open(OneFacility _targetFacility)
	{
		// If already open, this only switches the target, so a second refresh coroutine is never
		// started.
		if (isActive)
		{
			SetTargetFacility(_targetFacility);
			return;
		}

		isActive = true;
		SetTargetFacility(_targetFacility);
		// The coroutine stops by itself once Close sets isActive false.
		StartCoroutine(UpdateWindow());
	}

	public bool IsActive()
	{
		return isActive;
	}
	
	public void ChangeTarget(OneFacility _targetFacility)
	{
		SetTargetFacility(_targetFacility);
	}

	/// <summary>
	/// Returns the target's DepthOffset to 0 and drops the target. The sections stay as they are
	/// until the next target refresh.
	/// </summary>
	public void Close(bool isFast)
	{
		if (!isActive)
		{
			return;
		}

		if (targetFacility != null)
		{
			targetFacility.DepthOffset = 0;
		}
		isActive = false;
		targetFacility = null;
	}

    public void SetOnBuiedAction(System.Action<int> onBuiedAction)
    {
        OnBuiedNewFacility = onBuiedAction;
    }

	private void OnGoToMapButton()	//マップに進むボタン
	{
		GameModel.Instance.AutoInCurten (true);
		AudioManager.Instance.PlayDecideStrong();
	}

	private void SetTargetFacility(OneFacility _targetFacility)
	{
		// For the same target nothing is refreshed, so tapping the open facility again does not
		// redo the fixed texts.
		if (targetFacility == _targetFacility)
		{
			return;
		}

		if (targetFacility != null)
		{
			targetFacility.DepthOffset = 0;
		}

		targetFacility = _targetFacility;
		
		if (targetFacility != null)
		{
			targetFacility.DepthOffset = overFadeDepthOffset;
		}

		// UpdateArrow reads the targetFacility field, so it must come after the assignment above.
		UpdateArrow(_targetFacility);
        // isFirst true also fills the fixed texts and shows the info section.
        UpdateWindowInternal(true);
	}

	private void OnBuyFacility()
	{
		if (targetFacility == null)
		{
			return;
		}

		// The cost is read before PurchaseFacility, so the amount consumed is the price checked
		// here. Food equal to the cost is enough, e.g. 100 food buys a cost of 100.
		ulong nowFoodNum = GameModel.Instance.Food.NowFood;
		ulong buyCost = GameModel.Instance.Facility.GetBuyCost(targetFacility.facilityId);
		if (nowFoodNum < buyCost)
		{
			return;
		}

		GameModel.Instance.Facility.PurchaseFacility(targetFacility.facilityId);
		GameModel.Instance.Food.ConsumeFoods(buyCost);

        if (OnBuiedNewFacility != null)
        {
            // Reported only after both the purchase and the payment have been made.
            OnBuiedNewFacility(targetFacility.facilityId);
        }

		GameModel.Instance.ShowTutorial(GameModel.TutorialStep.Status_OpenFoodMenu);
	}

	private IEnumerator UpdateWindow()
	{
		while(isActive)
		{
            UpdateWindowInternal(false);
			// yield null resumes on the next frame, so the sections follow status changes while
			// the window is open.
			yield return null;
		}
	}

	private void UpdateArrow(OneFacility _targetFacility)
	{
		// Saves local y and z and matches the arrow's world x to the target's. It then converts
		// back to local space and clamps x, so a target far to the right leaves the arrow at
		// arrowPosXMax with y and z unchanged.
		float tmpY = arrow.transform.localPosition.y;	//yz座標を退避
		float tmpZ = arrow.transform.localPosition.z;
		Vector3 posOrg = new Vector3(arrow.transform.position.x, arrow.transform.position.y, arrow.transform.position.z);
		posOrg.x = targetFacility.transform.position.x;
		arrow.transform.position = posOrg;
		
		Vector3 posLocal = new Vector3 (arrow.transform.localPosition.x, tmpY, tmpZ);
		posLocal.x = Mathf.Clamp(posLocal.x, arrowPosXMin, arrowPosXMax);
		arrow.transform.localPosition = posLocal;
	}

	private void UpdateWindowInternal(bool isFirst)
	{
		// Without a target nothing is refreshed, but the table is still repositioned.
		if(targetFacility != null){
            Update_0_Infos(isFirst);
	        Update_1_Cost(isFirst);
            Update_2_OndedariButton(isFirst);
            Update_3_RoundLimit(isFirst);
            Update_4_LevelLimit(isFirst);
            Update_5_GoToMapButton(isFirst);
		}
        
        // Runs after all the show and hide calls, so the layout reflects this frame's visible
        // sections.
        table.Reposition();
	}

    private void ShowInWindow(GameObject gameObject)
    {
        gameObject.SetActive(true);
        // Reparenting is what decides whether table.Reposition includes the section.
        gameObject.transform.parent = this.table.transform;
    }

    private void HideInWindow(GameObject gameObject)
    {
        gameObject.SetActive(false);
        gameObject.transform.parent = this.tableUnused.transform;
    }
    
    void Update_0_Infos(bool isFirst)
    {
        if (isFirst)
        {
            Update_0_Infos_Once();
        }
        if(targetFacility != null){
		    // No data means not built, so the section shows level 0 and the zero-rate text.
		    if (targetFacility.data == null)
		    {
                infoKariKariText.text = LocalizationManager.GetText("faciWinInfoKariKariZero");
                infoLevelNum.text = "0";
                infoLevelText.text = string.Format(LocalizationManager.GetText("faciWinInfoLevelUnitNormal"), targetFacility.master.UnitName);
            }
		    else
		    {
				// F1 gives one decimal, e.g. 3 becomes "3.0".
				string foodPerSec = GameModel.Instance.Facility.GetAddFps(targetFacility.facilityId).ToString("F1");
                infoKariKariText.text = string.Format(LocalizationManager.GetText("faciWinInfoKariKariSpeed"), foodPerSec);
                infoLevelNum.text = targetFacility.data.level.ToString();
                infoLevelText.text = string.Format(LocalizationManager.GetText("faciWinInfoLevelUnitNormal"), targetFacility.master.UnitName);
            }
        }
    }

	private void Update_0_Infos_Once()
	{
        // The info section is shown even when master is null; its fixed texts are then left as
        // they were.
        ShowInWindow(_0_Infos);
        
		if (targetFacility.master != null)
		{
			infoName.text = targetFacility.master.FacilityName;
            infoExplanationSpeed.text = string.Format(LocalizationManager.GetText("faciWInInfoExplanationSpeed"), targetFacility.master.UnitName, targetFacility.master.AddFps);
			infoExplanationText.text = targetFacility.master.Explanation;
			infoIcon.spriteName = targetFacility.master.IconName;
		}
	}
	
	private void Update_1_CostAndNum(Color color, string constTextKey)
	{
		ulong buyCost = GameModel.Instance.Facility.GetBuyCost(targetFacility.facilityId);
		bool isCostShortForm = false;
		// Strictly above the threshold; a cost equal to it still uses the normal form.
		if (buyCost > (ulong)shortDispCostThreshold)
		{
			isCostShortForm = true;
		}

		costNum.text = buyCost.ToString();
		if (isCostShortForm)
		{
			// The short form swaps the unit text for the "karikari" key, squeezes the number and
			// moves it to costNumXOffsetShort.
			costText.text = LocalizationManager.GetText("karikari");
			costNum.transform.localScale = new Vector3(shortDispCostScale, 1.0f, 1.0f);
			costNum.transform.localPosition = new Vector3(costNumXOffsetShort, costNum.transform.localPosition.y, costNum.transform.localPosition.z);
		}
		else
		{
			costText.text = LocalizationManager.GetText(constTextKey);
			costNum.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			costNum.transform.localPosition = new Vector3(costNumXOffset, costNum.transform.localPosition.y, costNum.transform.localPosition.z);
		}

		costNum.color = color;
		costText.color = color;
		// Places the text half the scaled number width past the number. With number x 10, scale
		// 0.8, width 100 and offset 4, the text x is 10 + 40 + 4 = 54.
		costText.transform.localPosition = new Vector3(costNum.transform.localPosition.x + (costNum.transform.localScale.x * costNum.width * 0.5f) + costTextXOffset, costText.transform.localPosition.y, costText.transform.localPosition.z);
	}

	private void Update_1_Cost(bool isFirst)
	{
		if (targetFacility != null)
		{
			// Buyable and Addable show the cost in buyableColor, and NotBuyable shows it in
			// notBuyableColor. FoodLimit and NotAddable add the limit prefix. Any other status,
			// such as RoundLimit or LevelLimit, hides the cost section.
			if (targetFacility.nowStatus == OneFacility.Status.Buyable || targetFacility.nowStatus == OneFacility.Status.Addable)
			{	// 購入可能
				Update_1_CostAndNum(buyableColor, "faciWinCost");
				costPrefix.text = null;
				// The section is shown or hidden only on a change, so it is not reparented every
				// frame.
				if (!(_1_Cost.activeSelf))
				{
					ShowInWindow(_1_Cost);
				}
			}
			else if (targetFacility.nowStatus == OneFacility.Status.NotBuyable)
			{	// カリカリ足りていない
				Update_1_CostAndNum(notBuyableColor, "faciWinCostNotBuyable");
				costPrefix.text = null;
				if (!(_1_Cost.activeSelf))
				{
					ShowInWindow(_1_Cost);
				}
			}
			else if (targetFacility.nowStatus == OneFacility.Status.FoodLimit || targetFacility.nowStatus == OneFacility.Status.NotAddable)
			{	// 限界  // 亞空間でかつカリカリが最大数の場合NotAddable属性が付く
				Update_1_CostAndNum(notBuyableColor, "faciWinCostLimit");
				costPrefix.text = LocalizationManager.GetText("faciWinCostLimitPrefix");
				costPrefix.color = notBuyableColor;
				if (!(_1_Cost.activeSelf))
				{
					ShowInWindow(_1_Cost);
				}
			}
			else
			{
				if (_1_Cost.activeSelf)
				{
					HideInWindow(_1_Cost);
				}
			}
		}
	}

	/// <summary>
	/// The button section is shown for every status; only Buyable and Addable enable the button.
	/// </summary>
	void Update_2_OndedariButton(bool isFirst)
	{
		if (targetFacility != null)
		{
			if (targetFacility.nowStatus == OneFacility.Status.Buyable || targetFacility.nowStatus == OneFacility.Status.Addable)
			{	// 購入可能
				if (!(_2_OndedariButton.activeSelf))
				{
					ShowInWindow(_2_OndedariButton);
				}
				if (buttonOnedari.isEnabled == false)
				{
					// The enabled text is set only on the switch to enabled, since it does not
					// change while enabled.
					buttonOnedari.isEnabled = true;
					buttonOnedariText.text = LocalizationManager.GetText("faciWinBuyButtonEnable");
				}
			}
			else
			{	// 購入不可能
				if (!(_2_OndedariButton.activeSelf))
				{
					ShowInWindow(_2_OndedariButton);
				}
				if (buttonOnedari.isEnabled == true)
				{
					buttonOnedari.isEnabled = false;
				}
				// The disabled text is set on every refresh: the limit text for LevelLimit, the
				// generic text otherwise.
				if (targetFacility.nowStatus == OneFacility.Status.LevelLimit)
				{
					buttonOnedariText.text = LocalizationManager.GetText("faciWinBuyButtonLimit");
				}
				else
				{
					buttonOnedariText.text = LocalizationManager.GetText("faciWinBuyButtonDisable");
				}
			}
		}
	}

	private void Update_3_RoundLimit(bool isFirst)
	{
		if (isFirst)
		{
			roundLimitText.text = LocalizationManager.GetText("faciWInRoundLimit");
		}
		if (targetFacility != null)
		{
			// Shown only in RoundLimit and hidden in every other status.
			if (targetFacility.nowStatus == OneFacility.Status.RoundLimit)
			{
				if (!(_3_RoundLimit.activeSelf))
				{
					ShowInWindow(_3_RoundLimit);
				}
			}
			else
			{
				if (_3_RoundLimit.activeSelf)
				{
					HideInWindow(_3_RoundLimit);
				}
			}
		}
	}

	private void Update_4_LevelLimit(bool isFirst)
	{
		if (isFirst)
		{
			levelLimitText.text = LocalizationManager.GetText("faciWinLevelLimit");
		}
		if (targetFacility != null)
		{
			// Shown only in LevelLimit and hidden in every other status.
			if (targetFacility.nowStatus == OneFacility.Status.LevelLimit)
			{
				if (!(_4_LevelLimit.activeSelf))
				{
					ShowInWindow(_4_LevelLimit);
				}
			}
			else
			{
				if (_4_LevelLimit.activeSelf)
				{
					HideInWindow(_4_LevelLimit);
				}
			}
		}
	}
	
	void Update_5_GoToMapButton(bool isFirst)
	{
		if (isFirst)
		{
			buttonGoToMapText.text = LocalizationManager.GetText("faciWinGoToMapButton");
			goToMapSubText.text = LocalizationManager.GetText("faciWInGoToMapSubText");
		}
		if (targetFacility != null)
		{
			// The map button section appears only for NotBuyable and FoodLimit.
			if (targetFacility.nowStatus == OneFacility.Status.NotBuyable || targetFacility.nowStatus == OneFacility.Status.FoodLimit)
			{
				if (!(_5_GoToMapButton.activeSelf))
				{
					ShowInWindow(_5_GoToMapButton);
				}
			}
			else
			{
				if (_5_GoToMapButton.activeSelf)
				{
					HideInWindow(_5_GoToMapButton);
				}
			}
		}
	}
}
