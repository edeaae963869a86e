/*
 * Keeps the food stock, lifetime total, cap, cat weight and production rate in the shared user
 * data, and applies production over time. ProduceFood turns the seconds since a saved timestamp
 * into whole food units at the stored rate and adds them under the cap. It then splits the amount
 * actually added across facilities, in list order, for their produced-food tallies. The rate has
 * to be refreshed with UpdateFoodProduceSpeed after facility changes. The cap is changed through
 * UpdateFoodLimit, which also trims the stock.
 */
using UnityEngine;
using System;

public class FoodModel:ModelBase
{
    public FoodModel(UserDataRapper userData)
        : base(userData)
    {
    }

    /// <summary>
    /// This getter and the ones below return 0 until user data has been created or loaded.
    /// </summary>
    public UInt64 NowFood
    {
        get
        {
            if (data.userData == null)
            {
                return 0;
            }
            return data.userData.NowFood;
        }
    }

    public UInt64 TotalFood
    {
        get
        {
            if (data.userData == null)
            {
                return 0;
            }
            return data.userData.TotalFood;
        }
    }

    public UInt64 FoodLimit
    {
        get
        {
            if (data.userData == null)
            {
                return 0;
            }

            return data.userData.FoodLimit;
        }
    }

    public float NekoWeight
    {
        get
        {
            if (data.userData == null)
            {
                return 0;
            }
            return data.userData.nekoWeight;
        }
    }

    public float FoodProduceSpeed
    {
        get
        {
            if (data.userData == null)
            {
                return 0;
            }

            return data.userData.FoodProduceSpeed;
        }
    }

    public UInt64 ProduceFood()
    {
        if (data.userData == null)
        {
            return 0;
        }

        UInt64 addFood = 0;

        // 作られていれば実行
        if (FoodProduceSpeed > 0)
        {
            // はじめてで値が入っていなければここで更新する
            if (data.userData.lastFoodProduceTime == null)
            {
                UpdateFoodProduceTime();
            }

            // Example: a rate of 2.5 over 3.3 seconds gives 8.25, which truncates to 8 units.
            TimeSpan diffTime = DateTime.Now - DateTime.Parse(data.userData.lastFoodProduceTime);
            addFood = (UInt64)(FoodProduceSpeed * diffTime.TotalSeconds);

            // When less than one unit has accrued, the timestamp is left unchanged, so the seconds
            // keep adding up instead of being lost.
            if (addFood > 0)
            {
                // 生成したら保存する
                UpdateFoodProduceTime();
                // AddFoods returns what was actually stored after capping. At the cap, the
                // timestamp still moves forward and the surplus is discarded.
                addFood = AddFoods(addFood);

                // The facility tallies receive only the capped amount, not the full amount
                // produced.
                UpdateEachFacilityProducedFood(addFood, diffTime);
            }
        }

        return addFood;
    }

    private void UpdateEachFacilityProducedFood(UInt64 producedFoodThisTime, TimeSpan diffTime)
    {
        // gokuuiの生成量を設備ごとに記録しておく(表示用)
        //      （生成量は、設備で作ったねこの重さ）
        double remainingFood = producedFoodThisTime;
        // Each facility claims its elapsed seconds times its own rate from the remaining pool, in
        // list order. When the pool runs out, the current facility is clipped and the rest get
        // nothing. Example: pool 10, two facilities with rates 3 and 4 over 2 seconds: the first
        // takes 6, the second is clipped from 8 to 4.
        foreach (FacilityItem facilityItem in data.userData.facilityItems)
        {
            double addFPS = GameModel.Instance.Facility.GetAddFps(facilityItem.id);
            double diffProduceFood = diffTime.TotalSeconds * addFPS;

            // 差分生成したゴハンを超えていれば
            if (diffProduceFood > remainingFood)
            {
                // 超えずにストップする
                diffProduceFood = remainingFood;
                remainingFood = 0;
            }
            else {
                // なんにしても残りゴハン量から引く
                remainingFood -= diffProduceFood;
            }

            // Fractional amounts keep adding up here across calls.
            facilityItem.producedFood += diffProduceFood;

            // もし得たgokuuiの生成量分(差分計算分)使い果たしたら離脱
            if (remainingFood <= 0) {
                break;
            }
        }
    }

    private void UpdateFoodProduceTime()
    {
        // The time is stored as text with fractions of a second, so sub-second gaps are kept for
        // the next ProduceFood call.
        data.userData.lastFoodProduceTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.ffff");
    }

    public void UpdateFoodProduceSpeed()
    {
        // Has to be called after any facility level change, because ProduceFood and GetTimeToFull
        // read only this stored rate.
        data.userData.FoodProduceSpeed = GameModel.Instance.Facility.GetTotalAddFps();
    }

    public void UpdateFoodLimit(UInt64 limit)
    {
        if(limit >= Constants.MaxKariKariLimit)
        {
            limit = Constants.MaxKariKariLimit;
        }

        // Raising the cap leaves the stock as it is.
        data.userData.FoodLimit = limit;

        // 食料がこえるなら
        if (data.userData.NowFood > limit)
        {
            // 溢れた分の食料を切り捨てる
            data.userData.NowFood = limit;
        }
    }

    public UInt64 ConsumeFoods(UInt64 consume)
    {
        // Takes at most what is stored and returns the amount actually taken. Example: asking for
        // 50 from a stock of 30 gives 30 and leaves 0.
        if (NowFood < consume)
        {
            consume = NowFood;
        }

        data.userData.NowFood -= consume;

        return consume;
    }

    public UInt64 AddFoods(UInt64 addCount)
    {
        // Example: stock 90, cap 100, add 25 stores 10. The lifetime total also grows only by the
        // capped amount.
        if (NowFood + addCount > FoodLimit)
        {
            addCount = FoodLimit - NowFood;
        }

        data.userData.NowFood += addCount;
        data.userData.TotalFood += addCount;          // 今までのトータルなごはんの量(きれいに見せる用)
        return addCount;
    }

    public bool IsFoodLimit()
    {
        return FoodLimit <= NowFood;
    }

    public int OneClickFood
    {
        get { return data.userData.oneTapClickFood; }
        set { data.userData.oneTapClickFood = value; }
    }

    public ulong GetTimeToFull()
    {
        if (data.userData == null)
        { 
            return 0;
        }

        if (data.userData.FoodProduceSpeed > 0)
        {
            // Example: cap 1000, stock 400, rate 7 gives 600 / 7 = 85.7, rounded up to 86 seconds.
            // A full stock or no production returns 0.
            float timeToFull = (float)(data.userData.FoodLimit - data.userData.NowFood) / data.userData.FoodProduceSpeed;
            return (ulong)Math.Ceiling(timeToFull);
        }

        return 0;
    }


    /// <summary>
    /// 確実に変更
    /// </summary>
    /// <param name="foodValue"></param>
    public void SetSpecificFoodValue(UInt64 foodValue)
    {
        // Debug builds only; the value is clamped to the cap and the lifetime total is left alone.
        if (Debug.isDebugBuild)
        {
            data.userData.NowFood = (foodValue > FoodLimit) ? FoodLimit : foodValue;
        }
    }
}
