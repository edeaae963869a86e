/*
 * Holds facility records loaded from JSON, shaped like the sample object below, and looks one up
 * by FacilityId, returning null when none matches.
 */
using System;
using UnityEngine;

//[{"FacilityId":1,"AddFps":1.0,"IconName":"facility_base","FacilityName":"engagement_watch","Cost":10400,"MaxLevel":100},

[Serializable]
public class FacilityMasterData
{	
	public int FacilityId;
	public float AddFps;
	public string IconName;
    public string FacilityName;
    /// <summary>
    /// Unsigned 64-bit, so a cost can exceed the int range.
    /// </summary>
    public ulong Cost;
	public int MaxLevel;
    public string UnitName;
    public string ProduceCharaIconName;
    public int BaseFrameColorR;
    public int BaseFrameColorG;
    public int BaseFrameColorB;
    public string Explanation;
}

public class FacilityMaster : EntityMaster<FacilityMasterData>
{	
	public override FacilityMasterData GetData(int id)
	{
        return data.Find(x => x.FacilityId == id);
	}

}
