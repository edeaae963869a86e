/*
 * Holds information records with a type and text, loaded from JSON and looked up by Id.
 */
using System;
using UnityEngine;

[Serializable]
public class InformationMasterData
{
    public int Id;
    public string Type;
    public string Text;
}

public class InformationMaster : EntityMaster<InformationMasterData>
{
    public override InformationMasterData GetData(int Id)
    {
        return data.Find(x => x.Id == Id);
    }
}
