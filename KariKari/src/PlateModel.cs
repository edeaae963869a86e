/*
 * Exposes the food plate level stored in user data, capped at the number of PlateMaster entries,
 * and looks up each level's food limit in that table.
 */
using UnityEngine;

public class PlateModel : ModelBase{
	public PlateModel(UserDataRapper userData):base(userData){}
	
	public int GetNowLevel(){
		return data.userData.GohanzaraLevel;
	}
	
	public int GetMaxLevel(){
		return GameModel.Instance.PlateMaster.Data.Count;
	}
	
	public bool IsMaxLevel(){
		return GetNowLevel() == GetMaxLevel();
	}
	
	/// <summary>
	/// Does nothing once the level has reached the master count.
	/// </summary>
	public void LevelUp(){
		int maxLevel = GetMaxLevel();
		int nowLevel = GetNowLevel();
		if (nowLevel < maxLevel){
			data.userData.GohanzaraLevel++;
		}
	}
	
	public ulong GetNowEatFoodMax(){
		PlateMasterData masterData = GameModel.Instance.PlateMaster.GetData(GetNowLevel());
		
		// A level with no master entry reports a limit of 0.
		if (masterData == null){
			return 0;
		}
		
		return (ulong)masterData.KariKariLimit;
	}
	
	public ulong GetLevelEatFoodMax(int level){
		PlateMasterData masterData = GameModel.Instance.PlateMaster.GetData(level);
		
		if (masterData == null){
			return 0;
		}
		
		return (ulong)masterData.KariKariLimit;
	}
	
	/// <summary>
	/// Debug builds only: negative levels are ignored and larger ones are capped, so 9 with five
	/// master entries stores 5.
	/// </summary>
	public void SetSpecificLevel (int level) {
		if ( Debug.isDebugBuild ) {
			if (level < 0) {
				return;
			}
			
			int maxLevel = GetMaxLevel();
			
			int setLevel = level < maxLevel ? level : maxLevel;
			
			data.userData.GohanzaraLevel = setLevel;
		}
	}
	
    public bool IsShowDragPlateText
    {
        get
        {
            return data.userData.plateDragFontFlag;
        }
        set
        {
            data.userData.plateDragFontFlag = value;
        }
    }
}
