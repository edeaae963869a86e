/*
 * Holds present records loaded from JSON, looked up by Id.
 */
using UnityEngine;
using System;

[Serializable]
public class PresentMasterData
    {	
	    public int Id;
	    public int Type;
	    public string Unit;
	    public int Value;
    }

public class PresentMaster : EntityMaster<PresentMasterData>
{	
        public override PresentMasterData GetData(int Id) 
        {
            return data.Find(x => x.Id == Id);
        }

        public PresentMasterData GetNextData(int Id) 
        {
            // Finds the Id one higher, not the next list entry. Returns null when none exists, as
            // after the highest Id.
            return data.Find(x => x.Id == Id + 1);
        }
}
