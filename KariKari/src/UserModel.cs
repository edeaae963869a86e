/*
 * Wraps the user data for battle records, tutorial flags, map strength checks and the fortune
 * draw. Each of the three map methods walks the selectable areas, looks up each area's enemy and
 * classifies the cat's current weight against it through StrengthDefferenceMaster. From that it
 * answers whether any enemy is winnable, which outcome is best, or how confident the cat is. In
 * the fortune path, CheckFortuneWinOnSceneStart or CheckFortuneWinOnCombo decides whether a draw
 * happens, PullFortune picks a prize and records the draw time, and AddFortuneItem stores the
 * prize and applies its effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserModel : ModelBase
{
	/// <summary>
	/// The writer and the ParseExact reader share this format, so changing it can stop earlier
	/// saved times from parsing. It keeps only minutes, so the span check is accurate to the
	/// minute.
	/// </summary>
	private const string FortuneWinTimeFormat = "yyyy/MM/dd HH:mm";
	
	public UserModel(UserDataRapper userData):base(userData){}
	
	public string PlayStartTime{
		get{
			return data.userData.PlayStartTime;
		}
	}
	
	public float MaximumWeight{
		get{
			return data.userData.maximumWeight;
		}
	}
	

	/// <summary>
	/// These live on the model rather than in UserData, so they are not among the saved fields;
	/// every win and every loss resets both.
	/// </summary>
	public float PreviousConfidenceLevel = 0;
	public bool StillMapCheckedConfidenceLevel = false;
	
	// 勝った
	public void AddWin(){
		data.userData.TotalNumWins ++ ;
		data.userData.NumWinsSincePopup ++ ;
		
		PreviousConfidenceLevel = 0;
		StillMapCheckedConfidenceLevel = false;
	}
	
	public int NumWinsSincePopup{
		get{
			return data.userData.NumWinsSincePopup;
		}
		set{
			data.userData.NumWinsSincePopup = value;
		}
	}
	
	// 負けた
	public void AddLose(){
		data.userData.TotalNumLoses ++ ;
		
		PreviousConfidenceLevel = 0;
		StillMapCheckedConfidenceLevel = false;
	}
	
	// トータルの勝ち数
	public int GetBattleWin(){
		return data.userData.TotalNumWins;
	}
	
	// トータルの負け数
	public int GetBattleLose(){
		return data.userData.TotalNumLoses;
	}
	

	public string NekoName{
		get{
			return data.userData.nekoName;
		}
		set{
			data.userData.nekoName = value;
		}
	}
	
	// 背景画像
	public string SelectBackGroundName{
		get{
			return data.userData.selectBackGroundName;
		}
		set{
			data.userData.selectBackGroundName = value;
		}
	}
	
	public int CurrentPresentId{
		get{
			return data.userData.currentPresentId;
		}
		set{
			data.userData.currentPresentId = value;
		}
	}
	
	/// <summary>
	/// id indexes a seven-entry array, so any value outside 0 to 6 throws IndexOutOfRangeException.
	/// </summary>
	public bool IsTutorialEnded(int id){
		return data.userData.tutorialFlag[id];
	}
	
	public void SetTutorialEnded(int id){
		data.userData.tutorialFlag[id] = true;
	}
	
	public bool IsAllTutorialEnded(){
		for(int i = 0; i < data.userData.tutorialFlag.Length; i ++)
		{
			if (!data.userData.tutorialFlag[i]) {
				return false;
			}
		}
		return true;
	}
	
	// map
	public bool HasBeatableEnemy(){
		List<int> selectableList = GameModel.Instance.Map.GetSelectableAreaList();
		
		for (int i = 0; i < selectableList.Count; i ++)
		{
			int id = selectableList[i];
			
			AreaMasterData areaMasterData = GameModel.Instance.AreaMaster.GetData (id);
			
			EnemyMasterData enemyData = GameModel.Instance.Enemy.GetData(areaMasterData.EnemyId);
			
			StrengthDifferenceType diff = GameModel.Instance.StrengthDefferenceMaster.GetDifferenceType(GameModel.Instance.Food.NekoWeight, enemyData.GetEnemyWeight());
			
			switch(diff)
			{
			case StrengthDifferenceType.AlwaysLose:
			{
				// やる気無し
				break;
			}
			case StrengthDifferenceType.MaybeLose:
			{
				// 負け濃厚
				break;
			}
			case StrengthDifferenceType.MaybeWin:
			{
				return true;
			}
			case StrengthDifferenceType.AlwaysWin:
			{
				// 強制勝利
				return true;
			}
			}
		}
		
		return false;
	}
	
	// 全マップをチェックして、もっともポジティブな（勝ち目のある）StrengthDifferenceTypeを取り出す
	public StrengthDifferenceType MostPositiveStrengthDifference(){
		StrengthDifferenceType returnStrength = StrengthDifferenceType.AlwaysLose;
		List<int> selectableList = GameModel.Instance.Map.GetSelectableAreaList();
		
		for (int i = 0; i < selectableList.Count; i ++){
			
			// 「進入可能なエリア」を順番に見ていくループ
			
			int id = selectableList[i];
			
			AreaMasterData areaMasterData = GameModel.Instance.AreaMaster.GetData (id);
			
			EnemyMasterData enemyData = GameModel.Instance.Enemy.GetData(areaMasterData.EnemyId);
			
			StrengthDifferenceType diff = GameModel.Instance.StrengthDefferenceMaster.GetDifferenceType(GameModel.Instance.Food.NekoWeight, enemyData.GetEnemyWeight());
			switch(diff){
			case StrengthDifferenceType.AlwaysLose:
				{
					// やる気無し
					break;
				}
			case StrengthDifferenceType.MaybeLose:
				{
					// 負け濃厚
					if (returnStrength == StrengthDifferenceType.AlwaysLose){
						returnStrength = StrengthDifferenceType.MaybeLose;
					}
					break;
				}
			case StrengthDifferenceType.MaybeWin:
				{
					if (returnStrength == StrengthDifferenceType.AlwaysLose || returnStrength == StrengthDifferenceType.MaybeLose){
						returnStrength = StrengthDifferenceType.MaybeWin;
					}
					break;
				}
			case StrengthDifferenceType.AlwaysWin:
				{
					// 強制勝利
					return StrengthDifferenceType.AlwaysWin;
				}
			}
		}
		
		return returnStrength;
	}
	
	// map確信度
	public float MyNekoConfidenceLevel(){
		float confidenceLevel = 0;	
		
		int numAlwaysWin = 0;
		int numMaybeWin = 0;
		
		List<int> selectableList = GameModel.Instance.Map.GetSelectableAreaList();
		
		for (int i = 0; i < selectableList.Count; i ++)
		{
			int id = selectableList[i];
			
			AreaMasterData areaMasterData = GameModel.Instance.AreaMaster.GetData (id);
			
			EnemyMasterData enemyData = GameModel.Instance.Enemy.GetData(areaMasterData.EnemyId);
			
			StrengthDifferenceType diff = GameModel.Instance.StrengthDefferenceMaster.GetDifferenceType(GameModel.Instance.Food.NekoWeight, enemyData.GetEnemyWeight());
			
			switch(diff)
			{
			case StrengthDifferenceType.AlwaysLose:
			{
				break;
			}
			case StrengthDifferenceType.MaybeLose:
			{
				break;
			}
			case StrengthDifferenceType.MaybeWin:
			{
				numMaybeWin ++;
				break;
			}
			case StrengthDifferenceType.AlwaysWin:
			{
				numAlwaysWin ++;
				break;
			}
			}
		}
		
		
		// With no winnable area the method returns 0, which also avoids dividing by zero.
		if (numAlwaysWin + numMaybeWin <= 0){
			return 0;
		}
		
		confidenceLevel = ((float)numMaybeWin + 2*(float)numAlwaysWin)/(((float)numAlwaysWin + (float)numMaybeWin)*2);
		
		return confidenceLevel;
	}
	
	/// <summary>
	/// These debug accessors only touch the stored values in debug builds. In other builds the
	/// setters do nothing and the getters return 0, while the CheckFortuneWin methods read the
	/// stored fields directly in every build.
	/// </summary>
	public void SetFortuneProbability(float probability)
	{
		if (Debug.isDebugBuild) {
			data.userData.FortuneWinProbablity = probability;
		}
	}
	
	public float GetFortuneProbability()
	{
		if (Debug.isDebugBuild) {
			return data.userData.FortuneWinProbablity;
		} else {
			return 0f;	
		}
	}
	
	public void SetFortuneProbabilityByCombo(float probability)
	{
		if (Debug.isDebugBuild) {
			data.userData.FortuneWinProbablityByCombo = probability;
		}
	}
	
	public float GetFortuneProbabilityByCombo()
	{
		if (Debug.isDebugBuild) {
			return data.userData.FortuneWinProbablityByCombo;
		} else {
			return 0f;	
		}
	}
	
	public void SetFortuneSpanOurs(float hours)
	{
		if (Debug.isDebugBuild) {
			data.userData.FortuneSpanHours = hours;
		}
	}
	
	public float GetFortuneSpanOurs()
	{
		if (Debug.isDebugBuild) {
			return data.userData.FortuneSpanHours;
		} else {
			return 0f;	
		}
	}
	
	// かりかりラッキー（系）の最終確率抽選した日時を覚えておいて、それ以降の経過時間を比較する
	private void UpdateFortuneKariKariWinTime()
	{
		data.userData.lastFortuneWinTime = DateTime.Now.ToString (FortuneWinTimeFormat);
	}
	
	public bool CheckFortuneWinOnSceneStart()
	{
		return CheckFortuneWinMain (true, data.userData.FortuneWinProbablity);
	}
	
	public bool CheckFortuneWinOnCombo()
	{
		return CheckFortuneWinMain (false, data.userData.FortuneWinProbablityByCombo);
	}
	
	/// <summary>
	/// The probability is a percentage: a roll from Random.Range(0, 100) above it is a miss, so 25
	/// wins about a quarter of the time and 100 always wins. The time gate applies only when
	/// isCheckLastTime is set and a time has been recorded, and this method never records a time
	/// itself.
	/// </summary>
	private bool CheckFortuneWinMain(bool isCheckLastTime, float winProbablity)
	{
		if (isCheckLastTime) {
			if (data.userData.lastFortuneWinTime != null) {
				DateTime lastTime = DateTime.ParseExact (data.userData.lastFortuneWinTime, FortuneWinTimeFormat, null);
				// If fewer than FortuneSpanHours have passed since the last recorded draw, the
				// draw is blocked.
				if ((DateTime.Now - lastTime).TotalHours < data.userData.FortuneSpanHours) {
					// まだ前回の抽選から時間が経っていない
					return false;
				}
			}
		}
		// 確率計算を実行する
		if (UnityEngine.Random.Range(0f, 100f) > winProbablity) {
			// はずれ
			return false;
		}
		
		// あたりの場合
		return true;
	}
	
	/// <summary>
	/// Turns each master entry's Probablity into a running total on a new FortuneMasterData built
	/// from that entry, then picks the first entry whose total is at or above a roll from 0 to 100.
	/// With probabilities 50, 30 and 20 the totals are 50, 80 and 100, and a roll of 65 picks the
	/// second entry. If the totals end below 100, a high roll matches nothing.
	/// </summary>
	private FortuneMasterData PullFortuneSub()
	{
		// この時点ではmasterの順番が昇順になっていないが、
		// userDataの抽選順の部分をソートしてからは昇順になっている
		
		float totalProbablity = 0F;
				
		List<FortuneMasterData> fortuneMasterDataByAscending = new List<FortuneMasterData> ();
		
		// 確率加算処理と、用途ごとに確率が加算されていくデータのリスト
		foreach (FortuneMasterData fortuneMasterData in GameModel.Instance.FortuneMaster.Data) {
			FortuneMasterData listMasterData = new FortuneMasterData (fortuneMasterData);
			listMasterData.Probablity += totalProbablity;
			fortuneMasterDataByAscending.Add (listMasterData);
			totalProbablity = listMasterData.Probablity;
		}
		
		// 確率が低い順にソート
		fortuneMasterDataByAscending.Sort (new FortuneDataAscendingSortComparer ());
		
		// 抽選
		FortuneMasterData retData = null;
		float rand = UnityEngine.Random.Range(0f, 100f);
		foreach (FortuneMasterData fortuneDataOfList in fortuneMasterDataByAscending) {
			if(rand <= fortuneDataOfList.Probablity){
				retData = fortuneDataOfList;
				break ;
			}
		}
		
		// あたった物がパワーフードで、もし既に最高レベルの場合ははずれ扱い
        if (retData != null && retData.Type == (int)FortuneType.Plus_PlateLevel && GameModel.Instance.Plate.GetMaxLevel() == GameModel.Instance.Plate.GetNowLevel()) 
        {
            retData = null;
        }
		
        // ここまで来ても引けなかった場合は、最低保障の０かりかりのなにかを返す
		if (retData == null) {
			// The fallback is the first master entry with a nonzero ForMiss; if no entry has one,
			// null is returned.
			retData = GameModel.Instance.FortuneMaster.Data.Find (x => x.ForMiss != 0);
		}
		
		return retData;
	}
	
	/// <summary>
	/// The draw time is recorded only when a prize comes back, and that starts the waiting span
	/// checked by CheckFortuneWinOnSceneStart.
	/// </summary>
	public FortuneMasterData PullFortune()
	{
		var fortune = PullFortuneSub();
		
		if (fortune != null)
		{
			UpdateFortuneKariKariWinTime();
		}
		
		return fortune;
	}
	
	/// <summary>
	/// The pocket count for the prize is raised by one, or a new entry with count 1 is added on the
	/// first win, before the prize's effect is applied by type.
	/// </summary>
	public void AddFortuneItem(FortuneMasterData fortuneMasterData)
	{
		// ポケットに保存する
		FortuneItem userFortune = data.userData.fortuneItems.Find (x => x.id == fortuneMasterData.Id);
		if (userFortune == null) {
			userFortune = new FortuneItem ();
			userFortune.id = fortuneMasterData.Id;
			userFortune.num = 1;
			data.userData.fortuneItems.Add (userFortune);
		} else {
			userFortune.num ++;
		}	
		
        var type = (FortuneType)fortuneMasterData.Type;
		
		switch (type)
		{
		// かりかり増加
		case FortuneType.Plus_KariKari:
			{
                //カリカリを増やすいわゆる注入処理
                var foodlimit = GameModel.Instance.Food.FoodLimit;

                // Adds a share of the current limit, truncated to whole food: a limit of 1000 and
                // a rate of 0.1 add 100.
                var foodPlus = (ulong)((float)foodlimit * fortuneMasterData.Plus_KariKariRate);

                GameModel.Instance.Food.AddFoods(foodPlus);
            }
            break;
		// かりかりの上限増加（カリカリをためておけるタンク）
		case FortuneType.Plus_KariKariLimit:
            {
                var foodLimit = GameModel.Instance.Food.FoodLimit;
                // The new limit is the old one scaled by one plus the rate, so 1000 with a rate of
                // 0.2 becomes 1200.
                var foodLimitPlus = (ulong)((float)foodLimit * (fortuneMasterData.Plus_KariKariLimitRate + 1f));

                GameModel.Instance.Food.UpdateFoodLimit(foodLimitPlus);
            }
            break;
		// ごはん皿のレベルアップ
		case FortuneType.Plus_PlateLevel:
            {
                int gohanzaraLevel = GameModel.Instance.Plate.GetNowLevel();

                int maxLevel = GameModel.Instance.Plate.GetMaxLevel();

                int levelUP = fortuneMasterData.Plus_PlateLevel;

                // Clamped to the levels still available: at level 3 of 5, a prize of 4 levels
                // results in 2 calls to LevelUp.
                levelUP = Mathf.Clamp(levelUP, 0, maxLevel - gohanzaraLevel);

                if (levelUP == 0)
                    Debug.LogWarning("add plate level is 0");

                for (int i = 0; i < levelUP; i++)
                {
                    GameModel.Instance.Plate.LevelUp();
                }
            }

            break;
		// タップ時カリカリを増加させる量
		case FortuneType.Plus_TapKariKari:
			GameModel.Instance.Food.OneClickFood += fortuneMasterData.Plus_TapKariKari;
			break;
		}
	}
	
	/// <summary>
	/// 確率の昇順ソート用の比較関数
	/// </summary>
	/// <returns>引数がnullを含む場合に0を返す、他は確率値の大小で-1か1を返す</returns>
	public class FortuneDataAscendingSortComparer : IComparer<FortuneMasterData> {
		public int Compare(FortuneMasterData x, FortuneMasterData y)
		{
			if (x == null || y == null)
			{
				return 0;
			}
			else
			{
				return x.Probablity < y.Probablity ? -1 : 1;
			}
		}
	}
}
