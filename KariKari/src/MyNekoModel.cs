/*
 * Tracks the cat's weight and turns it into a size level and a display image size. AddNekoWeight
 * updates the stored weight and peak weight, recomputes the level from the MyNekoMaster table,
 * refreshes the entries for the current and previous level, and interpolates width and height from
 * them. GetWidthBase and GetHeightBase compute the size the first time they are called, with -1
 * marking a size not yet computed.
 */
using UnityEngine;

public class MyNekoModel : ModelBase {
	private const float sizeUpRate = 0.5f;
	
	private MyNekoMasterData nowSizeMasterData;
	private MyNekoMasterData preSizeMasterData;
	private bool needUpdateSizeLevel = true;
	private bool needUpdateSize = true;
	private int width_base = -1;
	private int height_base = -1;
	
	public MyNekoModel(UserDataRapper userData) : base(userData){}
	
	public override void Initialize () {
		needUpdateSizeLevel = true;
		needUpdateSize = true;
		
	}
	
	public int GetWidthBase(){
		if (this.width_base < 0){
			UpdateMasterDataReference();
			UpdateImageSize();
		}
		
		return this.width_base;
	}
	public int GetHeightBase(){
		if (this.height_base < 0){
			UpdateMasterDataReference();
			UpdateImageSize();
		}
		
		return this.height_base;
	}
	
	
	// 食べたら、体重に応じて大きくなる
	public void AddNekoWeight(float addWeight){
		data.userData.nekoWeight += addWeight;
		
		if (data.userData.nekoWeight > data.userData.maximumWeight){
			data.userData.maximumWeight = data.userData.nekoWeight;
		}
		
		UpdateSizeLevel();
		UpdateMasterDataReference();
		UpdateImageSize();
	}
	
	public MyNekoMasterData GetNowMyNekoMasterData(){
		return GameModel.Instance.MyNekoMaster.GetData(GetNowSizeLevel());
	}
	
	
	
	/// <summary>
	/// Returns 0 while no user data exists. Otherwise it recomputes the level once after
	/// construction or Initialize, then returns the stored nekoSizeLevel.
	/// </summary>
	public int GetNowSizeLevel(){
		
		if ( data.userData == null ) {
			return 0;
		}
		
		if (needUpdateSizeLevel){
			UpdateSizeLevel();
			needUpdateSizeLevel = false;
		}
		
		return data.userData.nekoSizeLevel;
	}
	
	
	private int GetMaxSizeLevel(){
		int retLevel = 0;
		foreach (MyNekoMasterData myNekoData in GameModel.Instance.MyNekoMaster.Data){
			if (myNekoData.SizeLevel > retLevel){
				retLevel = myNekoData.SizeLevel;
			}
		}
		return retLevel;
	}
	
	/// <summary>
	/// The level is one more than the highest SizeLevel whose MaxWeight the weight exceeds, capped
	/// at the table's top level. With MaxWeight 10, 20 and 30 for levels 0, 1 and 2, a weight of 25
	/// exceeds levels 0 and 1 and gives 2; a weight of 35 gives 3, which is capped to 2.
	/// </summary>
	private void UpdateSizeLevel(){
		
		if ( data.userData == null ) {
			return;
		}
		
		float nekoWeight = data.userData.nekoWeight;
		int retLevel = 0;
		
		int maxSizelevel = GetMaxSizeLevel();
		
		foreach (MyNekoMasterData myNekoData in GameModel.Instance.MyNekoMaster.Data){
			if (nekoWeight > myNekoData.MaxWeight && retLevel <= myNekoData.SizeLevel){
				retLevel = myNekoData.SizeLevel + 1;
			}
		}
		
		if (retLevel > maxSizelevel){
			retLevel = maxSizelevel;
		}
		
		data.userData.nekoSizeLevel = retLevel;
	}
	
	int GetNowWidth(float sizeFactor){
		
		if (nowSizeMasterData == null){ return 0; }
		
		int minWidth = nowSizeMasterData.MinImageWidth;
		int maxWidth = nowSizeMasterData.MaxImageWidth;
		
		// Linear interpolation truncated toward zero: a min of 100, a max of 200 and a factor of
		// 0.5 give 150.
		int width = minWidth + (int)((maxWidth - minWidth) * sizeFactor);
		return width;
	}
	int GetNowHeight(float sizeFactor){
		if (nowSizeMasterData == null){ return 0; }
		
		int minHeight = nowSizeMasterData.MinImageHeight;
		int maxHeight = nowSizeMasterData.MaxImageHeight;
		
		int height = minHeight + (int)((maxHeight - minHeight) * sizeFactor);
		return height;
	}
	/// <summary>
	/// The factor is the weight's position between the previous level's MaxWeight (or the default
	/// weight when there is no previous entry) and this level's MaxWeight. It is clamped and
	/// square-rooted, so growth is fastest just after a level change: 12.5 between 10 and 20 gives
	/// 0.25, then 0.5.
	/// </summary>
	float GetNowSizeFactor(){
		// 0～1の値を返す
		float retFactor = 0f;
		float minWeight = 0f;
		float maxWeight = 0f;
		float nekoWeight = GameModel.Instance.Food.NekoWeight;
		
		if (preSizeMasterData == null){
			minWeight = GameModel.Instance.SmallMaster.GetData().defaultNekoWeight;
			
		} else {
			minWeight = preSizeMasterData.MaxWeight;
		}
		
		if (nowSizeMasterData == null){
			maxWeight = nekoWeight;
		} else {
			maxWeight = nowSizeMasterData.MaxWeight;
		}
		
		retFactor = (nekoWeight - minWeight) / (maxWeight - minWeight);
		
		// Clamp 0～1
		retFactor = Mathf.Clamp(retFactor, 0f, 1f);
		
		// 2乗根 = x ^(1/2) = pow(x,0.5)
		// sqrtと同じ
		retFactor = Mathf.Pow(retFactor, 0.5f);
		
		// Clamp 0～1
		retFactor = Mathf.Clamp(retFactor, 0f, 1f);
		
		return retFactor;
	}
	
	/// <summary>
	/// Reads the level through GameModel.Instance.MyNeko and stores the entries for that level and
	/// the one below, which GetNowSizeFactor uses as its weight bounds.
	/// </summary>
	void UpdateMasterDataReference(){
		int nowSizeLevel = GameModel.Instance.MyNeko.GetNowSizeLevel();
		this.nowSizeMasterData = GameModel.Instance.MyNekoMaster.GetData(nowSizeLevel);
		this.preSizeMasterData = GameModel.Instance.MyNekoMaster.GetData(nowSizeLevel - 1);
	}
	
	void UpdateImageSize(){
		float sizeFactor = GetNowSizeFactor();
		
		this.width_base = GetNowWidth(sizeFactor);
		this.height_base = GetNowHeight(sizeFactor);
	}
}
