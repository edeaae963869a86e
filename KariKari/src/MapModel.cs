/*
 * Tracks which map areas are occupied, as one flag per area id in the shared user data, together
 * with the last occupied area and the round counter. Selectable areas are the unoccupied
 * neighbours of occupied areas, taken from AreaMaster links. Progress counts occupied areas beyond
 * the starting one. A new round resets occupation to the default area alone and then increments
 * the round. Camera locking is only an event relay for listeners.
 */
using System;
using System.Collections.Generic;

public class MapModel:ModelBase
{
    public event Action<bool> LockCameraEvent;

    public MapModel(UserDataRapper userData) : base(userData)
    {
    }

    public void LockCamera(bool isLock)
    {
        // Nothing happens when no listener is subscribed.
        if (LockCameraEvent != null)
        {
            LockCameraEvent(isLock);
        }
    }

    public bool IsOccupiedArea(int areaID)
    {
        // Area ids index the array directly, so an id outside its length throws
        // IndexOutOfRangeException.
        return data.userData.isAreaOccupiedArray[areaID];
    }

    public void SetOccupyArea(int areaID)
    {
        data.userData.isAreaOccupiedArray[areaID] = true;
        data.userData.lastOccupiedAreaID = areaID;
    }

    public void SetNeedOccupyAnimation(bool isNeed)
    {
        data.userData.isNeedOccupiedAnimation = isNeed;
    }

    public bool IsNeedOccupyAnimation()
    {
        return data.userData.isNeedOccupiedAnimation;
    }

    public void SetUnoccupyArea(int areaID)
    {
        // The last occupied area id is left unchanged.
        data.userData.isAreaOccupiedArray[areaID] = false;
    }

    public int GetOccupyAreaCount()
    {
        int returnCount = 0;

        foreach (bool isOccupyArea in data.userData.isAreaOccupiedArray)
        {
            if (isOccupyArea)
            {
                returnCount++;
            }
        }

        return returnCount;
    }

    public bool IsCompleteArea()
    {
        // Returns true only when every flag is set, and also for an empty array.
        foreach (bool isOccupyArea in data.userData.isAreaOccupiedArray)
        {
            if (!isOccupyArea)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Also restores the last occupied area and the background to the default area. If no index
    /// equals the default id, those two values are left as they were.
    /// </summary>
    public void ResetArea()
    {
        for (int i = 0; i < data.userData.isAreaOccupiedArray.Length; i++)
        {
            if (GameModel.Instance.SmallMaster.GetData().defaultAreaID == i)
            {
                data.userData.isAreaOccupiedArray[i] = true;
                data.userData.lastOccupiedAreaID = i;
                var areaMasterData = GameModel.Instance.AreaMaster.GetData(data.userData.lastOccupiedAreaID);
                GameModel.Instance.User.SelectBackGroundName = areaMasterData.BackGroundImageName;
            }
            else
            {
                data.userData.isAreaOccupiedArray[i] = false;
            }
        }
    }

    public int LastOccupiedAreaID
    {
        get { return data.userData.lastOccupiedAreaID; }
        set { data.userData.lastOccupiedAreaID = value; }
    }

    public float GetUserMapProgress()
    {
        // Example: 4 of 9 areas occupied gives (4 - 1) / (9 - 1) = 0.375. With only the start area
        // it is 0, and with all areas it is 1.
        return (GetOccupyAreaCount() - 1.0f) / (data.userData.isAreaOccupiedArray.Length - 1.0f);
    }

    public void UpdateRound()
    {
        // Occupation is reset before the round number goes up.
        ResetArea();
        IncrementRound();
    }
    public int GetRound()
    {
        return data.userData.RoundCount;
    }
    public void IncrementRound()
    {
        data.userData.RoundCount++;
    }
    public void SetRoundNumber(int roundCount)
    {
        // Outside debug builds the round number is left unchanged.
        if (UnityEngine.Debug.isDebugBuild)
        {
            data.userData.RoundCount = roundCount;
        }
    }

    public void OccupyHalfAreas()
    {
        if (UnityEngine.Debug.isDebugBuild)
        {
            var halfCount = data.userData.isAreaOccupiedArray.Length / 2;
            // Index 0 is not touched. Example: length 10 marks 1 to 4 occupied and 5 to 9
            // unoccupied.
            for (int i = 1; i < halfCount; i++)
            {
                data.userData.isAreaOccupiedArray[i] = true;
            }
            for (int i = halfCount; i < data.userData.isAreaOccupiedArray.Length; i++)
            {
                data.userData.isAreaOccupiedArray[i] = false;
            }
        }
    }

    public void OccupyAlmostAllAreas()
    {
        if (UnityEngine.Debug.isDebugBuild)
        {
            // Index 0 is not touched. Every middle area is marked occupied and the last is left
            // open, so one conquest remains when area 0 is already held.
            for (int i = 1; i < data.userData.isAreaOccupiedArray.Length - 1; i++)
            {
                data.userData.isAreaOccupiedArray[i] = true;
            }
            data.userData.isAreaOccupiedArray[data.userData.isAreaOccupiedArray.Length - 1] = false;
        }
    }

    public List<int> GetSelectableAreaList()
    {
        List<int> selectible = new List<int>();

        // Example: area 0 is occupied and links to 1 and 2, and area 2 is already occupied, so
        // only 1 is listed. Link ids outside the array are skipped, and each id appears only once.
        for (int i = 0; i < data.userData.isAreaOccupiedArray.Length; i++)
        {
            if (data.userData.isAreaOccupiedArray[i])
            {
                AreaMasterData areaMasterData = GameModel.Instance.AreaMaster.GetData(i);
                foreach (int id in areaMasterData.LinkedAreaIDs)
                {
                    if (id < 0 || id >= data.userData.isAreaOccupiedArray.Length)
                    {
                        continue;
                    }
                    if (!data.userData.isAreaOccupiedArray[id] && !selectible.Contains(id))
                    {
                        selectible.Add(id);
                    }
                }
            }
        }

        return selectible;
    }
}
