/*
 * Holds plate records loaded from JSON and looks one up by Level, returning null when no record
 * has that level.
 */
using System;
using UnityEngine;

[Serializable]
public class PlateMasterData
{
    public int Level;
    public int KariKariLimit;
    public string IconName;
    public int Width;
    public int Height;
    public int fontR;
    public int fontG;
    public int fontB;
}


public class PlateMaster : EntityMaster<PlateMasterData>
{
    public override PlateMasterData GetData(int level)
    {
        return data.Find(x => x.Level == level);
    }
}
