/*
 * Holds cat-size records loaded from JSON, one per size level. Each has a weight bound, image
 * sizes, eye and mouth offsets and warning comments.
 */
using System;

/// <summary>
/// マイネコマスター
/// </summary>
[Serializable]
public class MyNekoMasterData
{
    public int SizeLevel;   //マスタデータレベル.
    public int MaxWeight;
    public int MinImageWidth;
    public int MinImageHeight;
    public int MaxImageWidth;
    public int MaxImageHeight;
    public string ImageName;
    public int EyeCenterOffsetX;
    public int EyeCenterOffsetY;
    public int MouseCenterOffsetX;
    public int MouseCenterOffsetY;

    public string WarningComment1;
    public string WarningComment2;
    public string WarningComment3;
    public string WarningComment4;
}

/// <summary>
/// マイネコマスター
/// </summary>
public class MyNekoMaster : EntityMaster<MyNekoMasterData>
{
	/// <summary>
	/// データ取得
	/// </summary>
	/// <returns>マスターデータ</returns>
	/// <param name="id">引数はサイズレベル</param>
	public override MyNekoMasterData GetData(int id)
    {
        // Matches SizeLevel, not list position, and returns null when no record has that level.
        return data.Find(x => x.SizeLevel == id);
    }
}
