/*
 * Keeps the rival roster in the shared user data and rebuilds it from master rows.
 * UpgradeEnemyData clones each master row that matches a roster entry, scales its weight from the
 * cat's current weight, and scales its food reward by how much the weight changed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EnemyModel:ModelBase
{
    public EnemyModel(UserDataRapper userData) : base(userData)
    {
    }

    public void SetEnemyData(List<EnemyMasterData> enemyData)
    {
        data.userData.enemyData = enemyData;
    }

    public EnemyMasterData GetData(int id)
    {
        // List.Find returns null for a reference type when no entry has this id, so callers get
        // null for unknown rivals.
        return data.userData.enemyData.Find(delegate(EnemyMasterData x) { return x.EnemyId == id; });
    }

    public void UpgradeEnemyData(EnemyMaster baseMaster)
    {
        var newList = new List<EnemyMasterData>();
        var rnd = new System.Random();

        //ここで全部探索する
        foreach (var userEnemyMaster in data.userData.enemyData)
        {
            var baseEnemyMaster = baseMaster.GetData(userEnemyMaster.EnemyId);
            if (baseEnemyMaster == null)
            {
                // Rivals with no master row are dropped from the roster, because only the clones
                // that get built are added to the new list.
                continue;
            }

            // べき乗してなだらかにする
            var nonLinearWeightScale = (float)Math.Pow(baseEnemyMaster.GetEnemyWeight() / GameModel.Instance.SmallMaster.GetData().defaultNekoWeight, 0.25f);
            // 「ねこの現在体重」に対して  85% 〜 114% の間でランダム
            // （全体がピークを迎えた状態においてもバラバラ）
            var nekoWeightScale = 0.85f + rnd.Next(30) * .01f;

            // 敵の体重を計算式によって変化させる
            var cloned = baseEnemyMaster.Clone();
            // Example: master weight 16 times the default cat weight gives a fourth-root scale of
            // 2. With cat weight 3 and a random factor of 1.0, the result is 3 * 1000 * 2 * 1.0 =
            // 6000. Next(30) gives 0 to 29, so the random factor stays between 0.85 and 1.14.
            cloned.EnemyWeight = (int)(GameModel.Instance.Food.NekoWeight * 1000f * nonLinearWeightScale * nekoWeightScale);

            // リザルトで入手できるごはん上限値
            // 体重比を参照にして計算する。
            var randomOp = 0.2f + rnd.Next(40) * .01f;
            // The reward limit scales with the ratio of new weight to master weight, then is
            // raised to the power 1.05. Example: limit 100 with the weight doubled gives 200^1.05,
            // about 260 after truncation.
            cloned.ResultAddFoodLimit = (int)Math.Pow(baseEnemyMaster.ResultAddFoodLimit * ((float)cloned.EnemyWeight / (float)baseEnemyMaster.EnemyWeight) , 1.05f);
            newList.Add(cloned);
        }

        // The roster is replaced only after every clone is built, so the rebuild never leaves it
        // half done.
        data.userData.enemyData = newList;
    }
}
