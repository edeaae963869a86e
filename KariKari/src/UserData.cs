/*
 * Plain data containers for saved progress. UserData holds the food, cat, map, tutorial, plate,
 * battle, fortune, facility and settings fields, and UserDataRapper holds the reference that the
 * model classes read through data.userData.
 */
using System.Collections.Generic;

	public class FortuneItem{
		public int id ;
		public int num;
	}
	public class FacilityItem{
		public int id;
		public int level;
		public double producedFood;
	}
	
	public class UserData{
		private const int MapAreaCount = 24;
		private const int TutorialCount = 7;
		
		public ulong NowFood;
		public ulong TotalFood;
		public ulong FoodLimit;
		public float FoodProduceSpeed;
		public string lastFoodProduceTime;
		public int oneTapClickFood;			// 猫にタップしたときに増やすカリカリの量　これはパワーアップによって増幅できる
		
		public string nekoName;
		public float nekoWeight;
		public float maximumWeight;
		
		public int nekoSizeLevel;
		
		public int lastOccupiedAreaID;
		public bool[] isAreaOccupiedArray = new bool[MapAreaCount];		// 認識番号０はない（使わない）
		public bool isNeedOccupiedAnimation;
		
		/// <summary>
		/// Seven flags; UserModel.IsAllTutorialEnded needs every one of them to be true.
		/// </summary>
		public bool[] tutorialFlag = new bool[TutorialCount];					// チュートリアルフラグ（理由は問わず）
		
		public int GohanzaraLevel;
		public int RoundCount;
		public string PlayStartTime;
		
		public int currentPresentId;
		
		public List<FortuneItem> fortuneItems = new List<FortuneItem>();
		
		public int TotalNumWins;
		public int NumWinsSincePopup;
		public int TotalNumLoses;
		
        public string selectBackGroundName = null;
		public List<EnemyMasterData> enemyData = null;
		
		public List<FacilityItem> facilityItems = new List<FacilityItem>();
		
		public bool enableBGM = true;
		public bool enableSE = true;
		
		/// <summary>
		/// Written and parsed in UserModel's minute-precision format; while it is null, the
		/// waiting-time check before a draw is skipped.
		/// </summary>
		public string lastFortuneWinTime = null;
		public float FortuneWinProbablity;
		public float FortuneWinProbablityByCombo;
		public float FortuneSpanHours;
        public bool plateDragFontFlag = false;
	}


public class UserDataRapper
{
	/// <summary>
	/// Starts null; several model methods return defaults or do nothing while it is null.
	/// </summary>
	public UserData userData = null;
}

public class ItemMaster{
	public int id;
	public int type;
}
