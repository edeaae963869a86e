/*
 * Builds the credits list: one OneStaffRoll per StaffRollMaster entry under the table, kept in
 * staffList, then laid out by the table. Each call adds a full new set of rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class StaffRoll : MonoBehaviour
{
    [SerializeField]
    private OneStaffRoll oneStafRoll_Prefab;

    [SerializeField]
    private UITable ScrollTable;

	/// <summary> スタッフロール </summary>
    private List<OneStaffRoll> staffList = new List<OneStaffRoll>();

    public void Initialize()
    {
		//________________________________________________________
		foreach (StaffRollData data in GameModel.Instance.StaffRollMaster.Data)
        {
			OneStaffRoll staffRoll = Instantiate(this.oneStafRoll_Prefab) as OneStaffRoll;
			staffRoll.SetData(data);
			staffRoll.transform.parent = this.ScrollTable.transform;
			staffRoll.transform.localScale = new Vector3(1, 1, 1);
			// Reparenting keeps world transforms, so scale and position are reset here; Reposition
			// then sets the real positions.
			staffRoll.transform.localPosition = new Vector3(0, 0, 0);
			this.staffList.Add(staffRoll);
		}
		//________________________________________________________
		  this.ScrollTable.Reposition();
		//________________________________________________________
	}
}
