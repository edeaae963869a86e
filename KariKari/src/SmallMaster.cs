/*
 * Serves the settings record stored as the list's first entry.
 */
using UnityEngine;

public class SmallMaster : EntityMaster<SmallmasterData>
{
    public SmallmasterData GetData()
    {
        return GetData(0); 
    }

    public override SmallmasterData GetData(int id)
    {
        // Indexes by position, so an empty list throws.
        return data[id];
    }
}
