/*
 * Tracks owned facilities and their levels in the shared user data, and turns them into a
 * production rate and a price. A purchase either adds a level-1 entry or raises the level, may
 * raise the plate one level, then makes FoodModel recompute its stored rate from GetTotalAddFps.
 * GetTotalAddFps sums level times master AddFps. Buy cost grows geometrically with level and is
 * capped. A debug-only sell path lowers a level and refreshes the rate the same way.
 */
using UnityEngine;
using System;
using Random = System.Random;

public class FacilityModel:ModelBase
{
    public FacilityModel(UserDataRapper userData)
        : base(userData)
    {
    }

    public FacilityItem GetFacilityData(int id)
    {
        // Returns null for a facility that has not been bought.
        return data.userData.facilityItems.Find(delegate(FacilityItem x) { return x.id == id; });
    }

    public void PurchaseFacility(int id)
    {
        FacilityItem facility = data.userData.facilityItems.Find(delegate(FacilityItem x) { return x.id == id; });
        // An id with no entry is unowned, so the first purchase creates the entry at level 1.
        if (facility == null)
        {
            facility = new FacilityItem();
            facility.id = id;
            facility.level = 1;
            data.userData.facilityItems.Add(facility);
        }
        else
        {
            facility.level++;
        }

        // This check reads the rate with the purchase counted, since the stored one is updated
        // only afterwards. At most one plate level is gained per call. Example: a rate of 5 gives
        // 500, so a next plate whose KariKariLimit is below 500 triggers a level up.
        PlateMasterData nextPlate = GameModel.Instance.PlateMaster.GetData(GameModel.Instance.Plate.GetNowLevel() + 1);

        // 現在の量的に次レベルの更新に達していたら
        if (nextPlate != null && nextPlate.KariKariLimit < GetTotalAddFps() * 100f)
        {
            // お皿をLevelUPさせる
            GameModel.Instance.Plate.LevelUp();
        }

        GameModel.Instance.Food.UpdateFoodProduceSpeed ();
    }

    public float GetTotalAddFps()
    {
        float totalAddFPS = 0;

        // Walks the master rows, not the owned entries, so an owned id with no master row adds
        // nothing.
        foreach (FacilityMasterData data in GameModel.Instance.FacilityMaster.Data)
        {
            totalAddFPS += GetAddFps(data.FacilityId);
        }

        return totalAddFPS;
    }

    public float GetAddFps(int facilityId)
    {
        FacilityMasterData facilityMasterData = GameModel.Instance.FacilityMaster.GetData(facilityId);
        FacilityItem facilityItem = data.userData.facilityItems.Find(delegate(FacilityItem x) { return x.id == facilityId; });

        if (facilityMasterData != null && facilityItem != null)
        {
            // Production is linear in level: level 3 with AddFps 0.5 gives 1.5.
            return facilityItem.level * facilityMasterData.AddFps;
        }

        return 0;
    }

    public UInt64 GetTotalProducedFood(int facilityId)
    {
        FacilityItem facilityItem = data.userData.facilityItems.Find(delegate(FacilityItem x) { return x.id == facilityId; });

        if (facilityItem != null)
        {
            // The running total is fractional because FoodModel adds doubles to it; the cast drops
            // the fraction.
            return (UInt64)facilityItem.producedFood;
        }

        return 0;
    }

    public UInt64 GetBuyCost(int facilityId)
    {
        FacilityMasterData facilityMasterData = GameModel.Instance.FacilityMaster.GetData(facilityId);
        if(facilityMasterData == null)
        {
            return 0;
        }

        FacilityItem facilityItem = data.userData.facilityItems.Find(delegate(FacilityItem x) { return x.id == facilityId; });
        if(facilityItem == null)
        {
            // An unowned facility costs exactly its master base cost.
            return facilityMasterData.Cost;
        }

        SmallMaster smallMaster = GameModel.Instance.SmallMaster;
        // The current level is the exponent for the price of the next level. Example: base cost
        // 100, rate 1.15 and level 2 give 100 * 1.3225 = 132 after truncation.
        float rate = Mathf.Pow(smallMaster.GetData().defaultFacilityBuyRate, facilityItem.level);
        UInt64 buyCost = (UInt64)((float)facilityMasterData.Cost * rate);

        // Uses the same ceiling that FoodModel.UpdateFoodLimit applies to the food cap.
        if (buyCost > Constants.MaxKariKariLimit)
        {
            buyCost = Constants.MaxKariKariLimit;
        }

        return buyCost;
    }

    public void SellFacility(int id)
    {
        // Outside debug builds this method does nothing.
        if (Debug.isDebugBuild) {
            FacilityItem facility = data.userData.facilityItems.Find(delegate(FacilityItem x) { return x.id == id; });

            if (facility == null) {
                return;
            }

            // A level-1 facility is removed rather than kept at level 0, so it counts as unowned
            // and its next purchase starts again at level 1 and base cost.
            if (facility.level - 1 <= 0) {
                data.userData.facilityItems.Remove (facility);
            } else {
                facility.level--;
            }

            // Unlike a purchase, selling never changes the plate level.
            GameModel.Instance.Food.UpdateFoodProduceSpeed ();
        }
    }
}
