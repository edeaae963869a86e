/*
 * Owns the OneFacility icons under this object and gives them 1-based facility ids by sorted name.
 * It runs an active/inactive cycle: after deactivateTime seconds without a tap, icons in
 * NotBuyable state are deactivated. A tap reactivates them all and passes the tapped facility to
 * openDetailWindow. UpdateIcons must be called every frame, since it advances both the timer and
 * each icon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FacilityIconList : MonoBehaviour
{
	private enum Status
	{
		Active,
		Inactive,
		Invalid,
	};
	/// <summary>
	/// Starts as Invalid so the first SetStatus(Active) in Initialize is not skipped as unchanged.
	/// </summary>
	private Status nowStatus = Status.Invalid;

	// 親オブジェクトにアタッチして値を設定
	[SerializeField] private float deactivateTime = 0.0f;

	// 実行中の値
	private float activeTime = 0.0f;
	
	public delegate void _OpenDetailWindow(OneFacility targetFacility);
	public _OpenDetailWindow openDetailWindow;

	// アクションによってアイコンが閉じて行くのを強制するかどうか
	private bool keepActive = false;

	/// <summary>
	/// While true, the timer keeps counting but cannot deactivate. Once released after the limit
	/// has passed, deactivation happens on the next update.
	/// </summary>
	public bool KeepActive
	{
		set  { keepActive = value; }
		get { return keepActive; }
	}
	
	private List<OneFacility> oneFacilites = new List<OneFacility>();

	public void Initialize()
	{
		nowStatus = Status.Invalid;
		activeTime = 0.0f;
		keepActive = false;

		OneFacility[] facilities = GetComponentsInChildren<OneFacility> ();
		foreach(OneFacility facility in facilities){
			oneFacilites.Add(facility);
		}
        // Sorting first makes ids follow the child names in string order rather than hierarchy
        // order.
        oneFacilites.Sort(new SortComparer());

		int id = 1;
		foreach(OneFacility facility in oneFacilites){
			facility.Initialize(id);  // facilityId: 1origin, indexで指定するために 1origin
			facility.onTap += OnTap;
			id++;
        }

        // The initial activation uses the fast animation.
        SetStatus(Status.Active, true);
	}

	// 送られてくるUpdateの数が少ない場合、AlphaTweenがうまくAlphaを適用できないバグがある為、毎フレーム呼び出す
	public void UpdateIcons()
	{
		UpdateStatus();
        foreach (OneFacility icon in oneFacilites)
        {
            icon.UpdateOneFacility();
        }
	}

	private void UpdateStatus()
	{
		if (nowStatus == Status.Active){
			activeTime += Time.deltaTime;
			// Strictly greater: with deactivateTime 5, the icons stay active until just past 5
			// seconds since the last tap or activation.
			if (activeTime > deactivateTime && keepActive == false){
				SetStatus(Status.Inactive, false);
			}
		}
	}

	private void OnActicate(bool isAnimationFast)
	{
		foreach(OneFacility icon in oneFacilites){
			icon.Activate(isAnimationFast);
		}
		activeTime = 0.0f;
	}

	private void OnDeactivate(bool isAnimationFast)
	{
		foreach (OneFacility icon in oneFacilites) {
			// Only NotBuyable icons are deactivated; icons in other states stay shown.
			if (icon.nowStatus == OneFacility.Status.NotBuyable) {
				icon.Deactivate (isAnimationFast);
			}
		}
	}

	private void SetStatus(Status status, bool isInitialStatus)
	{
		if (nowStatus == status)
		{
			// DO NOTHING
		}
		else 
		{
			// Only the initial status change is animated fast; later changes animate normally.
			bool isAnimationFast = isInitialStatus;
			switch (status)
			{
			case Status.Active:
				OnActicate(isAnimationFast);
				break;
			case Status.Inactive:
				OnDeactivate(isAnimationFast);
				break;
			default:
				Debug.LogError("unknown status : " + status);
				break;
			}
			nowStatus = status;
		}
	}

	void OnTap(OneFacility targetFacility)
	{
		// A tap on inactive icons reactivates them with animation; otherwise it only restarts the
		// timer.
		if (nowStatus == Status.Inactive)
		{
			SetStatus(Status.Active, false);
		}
		else
		{
			activeTime = 0.0f;
		}

		if (openDetailWindow != null)
		{
            openDetailWindow(targetFacility);
			AudioManager.Instance.PlayDecideNormal();
        }
	}

    public class SortComparer : IComparer<OneFacility>
    {
        public int Compare(OneFacility x, OneFacility y)
        {
            if (x == null || y == null)
            {
                return 0;
            }

			return x.gameObject.ToString().CompareTo(y.gameObject.ToString());
        }
    }
}
