/*
 * Fills one credits row's job and name labels from a StaffRollData entry.
 */
using UnityEngine;

public class OneStaffRoll : MonoBehaviour
{
    [SerializeField]
    private UILabel job;

    [SerializeField]
    private UILabel name;

    public void SetData(StaffRollData data)
    {
        this.job.text = data.Job;
        this.name.text = data.Name;
    }
}
