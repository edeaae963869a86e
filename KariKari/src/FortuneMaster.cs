/*
 * Holds fortune records loaded from JSON and looks one up by Id, returning null when none matches.
 * The copy constructor gives a separate record whose changes leave the master entry unchanged.
 */
using System;
using UnityEngine;


[Serializable]
public class FortuneMasterData
{
    public int Id;
    public float Probablity;
    public int ForMiss;
    public int Type;
    public float Plus_KariKariLimitRate;
    public int Plus_PlateLevel;
    public int Plus_TapKariKari;
    public float Plus_KariKariRate;
    public string NameIcon;
    public string NameTitle;
    public string NameUnit;

    public FortuneMasterData()
    {
    }

    /// <summary>
    /// Copies all eleven fields; a null _copy throws NullReferenceException.
    /// </summary>
    public FortuneMasterData(FortuneMasterData _copy)
    {
        Id = _copy.Id;
        Probablity = _copy.Probablity;
        ForMiss = _copy.ForMiss;
        Type = _copy.Type;
        Plus_KariKariLimitRate = _copy.Plus_KariKariLimitRate;
        Plus_PlateLevel = _copy.Plus_PlateLevel;
        Plus_TapKariKari = _copy.Plus_TapKariKari;
        Plus_KariKariRate = _copy.Plus_KariKariRate;
        NameIcon = _copy.NameIcon;
        NameTitle = _copy.NameTitle;
        NameUnit = _copy.NameUnit;
    }
}

public class FortuneMaster : EntityMaster<FortuneMasterData>
{
    public override FortuneMasterData GetData(int Id)
    {
        return data.Find(x => x.Id == Id);
    }
}
