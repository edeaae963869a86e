/*
 * Holds ratio bands loaded from JSON and maps a comparison of own strength to enemy strength onto
 * a StrengthDifferenceType.
 */
using System;

/// <summary>
/// 戦力差マスター
/// </summary>
[Serializable]
public class StrengthDifferenceMasterData
{
    public int Id;

    /// <summary>
    /// 画像タイプ
    /// </summary>
    public string Type;

    /// <summary>
    /// 戦力差自分／相手の下限比率
    /// </summary>
    public float RangeLow;

    /// <summary>
    /// 戦力差自分／相手の上限比率 
    /// </summary>
    public float RangeHigh;
}

public class StrengthDifferenceMaster : EntityMaster<StrengthDifferenceMasterData>
{
    /// <summary>
    /// データ取得
    /// </summary>
    /// <param name="id">ID</param>
    /// <returns>戻り値</returns>
    public override StrengthDifferenceMasterData GetData(int id)
    {
        return data.Find(x => x.Id == id);
    }

    /// <summary>
    /// 戦力差取得
    /// </summary>
    /// <param name="myStrength">自分の戦力</param>
    /// <param name="enemyStrength">敵の戦力</param>
    /// <returns>戻り値</returns>
    public StrengthDifferenceType GetDifferenceType(float myStrength, float enemyStrength)
    {
        // Own strength as a percentage of the enemy's; example: 3.0 against 4.0 gives 75.
        float current = myStrength / enemyStrength * 100f;

        string type = null;
        foreach (StrengthDifferenceMasterData d in data)
        {
            // Bands are half-open, with RangeLow included and RangeHigh excluded. The first match
            // in list order wins, so 75 fits a 50-to-75 band only if that band's high is above 75.
            if (d.RangeLow <= current && d.RangeHigh > current)
            {
                type = d.Type;
                break;
            }
        }

        // Kept when no band matches or the matched Type is none of the four names. It is also kept
        // when both strengths are zero, since the ratio is then NaN and fails every comparison.
        StrengthDifferenceType retType = StrengthDifferenceType.AlwaysWin;

        switch (type)
        {
            case "AlwaysLose":
                retType = StrengthDifferenceType.AlwaysLose;
                break;
            case "MaybeLose":
                retType = StrengthDifferenceType.MaybeLose;
                break;
            case "MaybeWin":
                retType = StrengthDifferenceType.MaybeWin;
                break;
            case "AlwaysWin":
                retType = StrengthDifferenceType.AlwaysWin;
                break;
        }

        return retType;
    }
}
