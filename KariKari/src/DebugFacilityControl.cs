/*
 * Debug buttons that buy or sell one level of the configured facility and then refresh a label
 * with its level.
 */
using UnityEngine;

public class DebugFacilityControl : MonoBehaviour
{
	[SerializeField]
	private int facilityId;
	[SerializeField]
	private UILabel levelLabel;

	public void UpdateLevelText ()
	{
		FacilityItem data = GameModel.Instance.Facility.GetFacilityData (facilityId);
		// A facility with no data shows level 0.
		levelLabel.text = (data == null) ? 0.ToString () : data.level.ToString ();
	}

	public void LevelUp ()
	{
		GameModel.Instance.Facility.PurchaseFacility (facilityId);
		UpdateLevelText ();
	}

	public void LevelDown ()
	{
		GameModel.Instance.Facility.SellFacility (facilityId);
		UpdateLevelText ();
	}
}
