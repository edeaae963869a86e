/*
 * Holds area records loaded from JSON and looks one up by AreaId. Each record has images, an enemy
 * ID and nine linked-area slots. GetData returns null when no record has that ID.
 */
using System;

[Serializable]
public class AreaMasterData
{	
	public int AreaId;
	public string AreaName;
	public string BackGroundImageName;
	public string ThumbnailImageName;
	public int EnemyId;
	public int LinkedAreaID1;
	public int LinkedAreaID2;
	public int LinkedAreaID3;
	public int LinkedAreaID4;
	public int LinkedAreaID5;
	public int LinkedAreaID6;
	public int LinkedAreaID7;
	public int LinkedAreaID8;
	public int LinkedAreaID9;

	/// <summary>
	/// Builds a new nine-element array on every read, in slot order 1 to 9, so writing into it
	/// leaves the fields unchanged.
	/// </summary>
	public int[] LinkedAreaIDs
	{
		get
		{
            int[] areaIds = new int[9] { LinkedAreaID1, LinkedAreaID2, LinkedAreaID3, LinkedAreaID4, LinkedAreaID5, LinkedAreaID6, LinkedAreaID7, LinkedAreaID8, LinkedAreaID9 };
			return areaIds;
		}
	}
}

public class AreaMaster : EntityMaster<AreaMasterData>
{	
	public override AreaMasterData GetData(int id)
	{
        return data.Find(x => x.AreaId == id);
	}

}
