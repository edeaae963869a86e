/*
 * Resolves one battle and applies its result to the shared game models. SetBattleData is the entry
 * point. It rolls the outcome against a randomised enemy weight and works out the weight the cat
 * loses. It then snapshots food limit, weight and plate level, records the win or loss with any
 * occupation and reward, and subtracts the loss. The getters only report stored values, so they
 * mean something only after SetBattleData has run.
 */
using System;
using UnityEngine;

public class BattleModel : ModelBase
{
    private EnemyMasterData enemyData;

    /// <summary>
    /// Nullable so callers can tell that no battle area is set; Initialize clears it back to null.
    /// </summary>
    private int? areaId;

    private bool isBattleWin;

    private float weightDelta;
    private ulong prevFoodLimit;
    private float prevWeight;
    private int prevPlateLeval;

    public BattleModel(UserDataRapper userData)
        : base(userData)
    {
    }

    public override void Initialize()
    {
        enemyData = new EnemyMasterData();
        areaId = null;
        weightDelta = 0.0f;
        isBattleWin = false;
    }

    public void SetBattleData(EnemyMasterData data, int area)
    {
        enemyData = data;
        areaId = area;

        // Both calculations read NekoWeight before AddNekoWeight at the end changes it, so the
        // outcome and the loss use the pre-battle weight.
        calcBattleResult();
        calcWeightDelta();

        // Snapshotted before the rewards below are applied, so a result screen can show before and
        // after values.
        prevFoodLimit = GameModel.Instance.Food.FoodLimit;
        prevWeight = GameModel.Instance.Food.NekoWeight;
        prevPlateLeval = GameModel.Instance.Plate.GetNowLevel();       

        // user情報を更新
        if (GameModel.Instance.Battle.isWin())
        {
            GameModel.Instance.User.AddWin();

            // ユーザデータの更新
            GameModel.Instance.Map.SetOccupyArea(area);

            // 皿か容量どっちをあげるか
            if (enemyData.ResultAddPlateLevel != 0 && !GameModel.Instance.Plate.IsMaxLevel())
            {
                // 皿をResultAddPlateLevel分上げる
                for (int i = 0; i < enemyData.ResultAddPlateLevel; i++)
                {
                    GameModel.Instance.Plate.LevelUp();
                }
            }
            else
            {
                // Reached on a win when the enemy grants no plate levels or the plate is already
                // at max, so the win gives a food-limit increase instead.
                GameModel.Instance.Food.UpdateFoodLimit(
                    GameModel.Instance.Food.FoodLimit + (ulong)(enemyData.ResultAddFoodLimit)
                );
            }
        }
        else
        {
            GameModel.Instance.User.AddLose();
        }

        // Applied on wins and losses alike; example: weight 4.0 with consume rate 0.5 gives a
        // delta of 2.0, leaving 2.0.
        GameModel.Instance.MyNeko.AddNekoWeight( -weightDelta );
    }

    public EnemyMasterData GetEnemyData()
    {
        return enemyData;
    }

    public int? GetAreaID()
    {
        return areaId;
    }

    public bool isWin()
    {
        return isBattleWin;
    }

    /// <summary>
    /// バトル消費した重さの取得
    /// </summary>
    /// <returns></returns>
    public float GetWeightDelta()
    {
        return weightDelta;
    }

    public int GetAddFoodLimit()
    {
        return enemyData.ResultAddFoodLimit;
    }

    public int GetAddPlateLevel()
    {
        // Uses the plate level at call time, so it reports 0 once the plate is at max, including
        // after this battle's level-ups.
        if (!GameModel.Instance.Plate.IsMaxLevel() )
        {
            return enemyData.ResultAddPlateLevel;
        }
        else
        {
            return 0;
        }
    }

    public ulong GetPrevFoodLimit()
    {
        return prevFoodLimit;
    }

    public int GetPrevPlateLevel()
    {
        return prevPlateLeval;
    }

    public float GetPrevWeight()
    {
        return prevWeight;
    }

    /// <summary>
    /// バトルリザルトを決める
    /// </summary>
    private void calcBattleResult()
    {
        // 相手の攻撃力を算出１
        float weightRandomRange = GameModel.Instance.SmallMaster.GetData().battleRandomWeightRate;
        // Example: a range of 0.5 gives a factor from 0.5 to 1.5, so an EnemyWeight of 3000 (3.0)
        // becomes 1.5 to 4.5. The cat wins only when strictly heavier, so a tie loses.
        float weightRandomRate = UnityEngine.Random.Range(-weightRandomRange, weightRandomRange);

        // 相手の攻撃力を算出２
        float enemyWeight = enemyData.GetEnemyWeight() * (1 + weightRandomRate);

        // 自分の戦力
        float myWeight = GameModel.Instance.Food.NekoWeight;

        // 比較
        if (myWeight > enemyWeight)
        {
            // 勝ち
            isBattleWin = true;
        }
        else
        {
            // 負け
            isBattleWin = false;
        }
    }

    private void calcWeightDelta()
    {
        float weghtConsumeRate = GameModel.Instance.SmallMaster.GetData().battleConsumeWeightRate;
        float MyCurrnetWeight = GameModel.Instance.Food.NekoWeight;

        weightDelta = MyCurrnetWeight * weghtConsumeRate;
    }
}
