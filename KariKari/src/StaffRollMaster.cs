/*
 * Holds staff-roll entries with job and name, loaded from JSON and looked up by Id.
 */
using System;
using UnityEngine;

[Serializable]
public class StaffRollData
{
    public int    Id;
    public string Job;
    public string Name;
}

public class StaffRollMaster : EntityMaster<StaffRollData>
{
    public override StaffRollData GetData(int Id)
    {
        return data.Find(x => x.Id == Id);
    }
}
