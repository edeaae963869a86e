/*
 * Holds enemy records loaded from JSON and looks one up by EnemyId, returning null when none
 * matches. Weight is stored as an integer in thousandths and converted by GetEnemyWeight. Clone
 * gives a separate record with the same values.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyMasterData
{	
	public int EnemyId;
	public string EnemyName;
	public int EnemyWeight;
	public int ResultAddFoodLimit;
	public int ResultAddPlateLevel;
	public string EnemyInfoText;
	public string EnemyBodyImageName;
	public int EnemyBodySize;
	public int BodyOffsetX;
	public int BodyOffsetY;
	public string EnemyWinComment;
	public string EnemyLoseComment;
	public string WarningComment1;
	public string WarningComment2;
	public string WarningComment3;
	public string WarningComment4;

	/// <summary>
	/// Example: EnemyWeight 3500 returns 3.5, so the integer data keeps three decimal places.
	/// </summary>
	public float GetEnemyWeight()
	{
		return EnemyWeight / 1000.0f;
	}

	/// <summary>
	/// Copies all sixteen fields; the strings refer to the same immutable instances.
	/// </summary>
	public EnemyMasterData Clone()
	{
		return new EnemyMasterData()
		{
			EnemyId = EnemyId,
			EnemyName = EnemyName,
			EnemyWeight = EnemyWeight,
			ResultAddFoodLimit = ResultAddFoodLimit,
			ResultAddPlateLevel = ResultAddPlateLevel,
			EnemyInfoText = EnemyInfoText,
			EnemyBodyImageName = EnemyBodyImageName,
			EnemyBodySize = EnemyBodySize,
			BodyOffsetX = BodyOffsetX,
			BodyOffsetY = BodyOffsetY,
			EnemyWinComment = EnemyWinComment,
			EnemyLoseComment = EnemyLoseComment,
			WarningComment1 = WarningComment1,
			WarningComment2 = WarningComment2,
			WarningComment3 = WarningComment3,
			WarningComment4 = WarningComment4
		};
	}
}

public class EnemyMaster : EntityMaster<EnemyMasterData>
{	
	public override EnemyMasterData GetData(int id)
	{
        return data.Find(x => x.EnemyId == id);
	}

}
