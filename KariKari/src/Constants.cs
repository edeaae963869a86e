/*
 * Holds game-wide constants and the scene table that tells the curtain system which scene each
 * curtain leads to.
 */
using System.Collections.Generic;

public class Constants {

	/// <summary>
	/// KariKari and Map must stay above SceneInfoTable, because static initializers run in text
	/// order and the table uses them as keys. The table also calls LocalizationManager.GetText when
	/// Constants is first touched.
	/// </summary>
	public static string KariKari ="KariKariScene";
	public static string Map = "MapScene";

	/// <summary>
	/// 放置通知を出し始める時間
	/// </summary>
	public static int userComebackNotificationWaitTime = 60*60*24*3;

	/// <summary>
	/// FBのアプリケーションID
	/// </summary>
	public static string FBAppId ="YOUR_FACEBOOK_APP_ID";

	/// <summary>
	/// チュートリアルを出す最高試合数
	/// </summary>
	public static int maximumWinsForTutorial = 3;

	/// <summary>
	/// App Store URL
	/// </summary>
	public static string AppStoreURL = "https://itunes.apple.com/jp/app/id000000000?l=ja&ls=1&mt=8";
	/// <summary>
	/// App Store ID
	/// </summary>
	public static string AppStoreID = "000000000";

	/// <summary>
	/// Google Play Store URL
	/// </summary>
	public static string PlayStoreURL = "https://play.google.com/store/apps/details?id=com.example.game";

	/// <summary>
	/// Mobage Launch URL
	/// </summary>
	public static string LandingURL = "http://landing.example/karikari_share";

	/// <summary>
	/// フルフード通知ID
	/// </summary>
	public static int fullFoodNotificationId = 0;

	/// <summary>
	/// カムバック通知ID
	/// </summary>
	public static int comebackNotificationId = 1;

	/// <summary>
	/// カリカリ長所上限
	/// </summary>
	public static ulong MaxKariKariLimit = 9999999;

	public static float ConfidenceLevelsHalf = 0.5f;
	public static float ConfidenceLevelsMore = 0.6f;
	/// <summary>
	/// 大体
	/// </summary>
	public static float ConfidenceLevelsVery = 0.75f;
	public static float ConfidenceLevelsAlwaysWin = 1.0f;

	/// <summary>
	/// シーン名と各種情報を紐づけるテーブル
	/// </summary>
	public static Dictionary<string, SceneAboutInfo> SceneInfoTable = new Dictionary<string, SceneAboutInfo>()
	{
		{KariKari, new SceneAboutInfo(LocalizationManager.GetText("karikari"), Constants.Map, Constants.Map)},
		{Map, new SceneAboutInfo(LocalizationManager.GetText("map"), Constants.KariKari, Constants.KariKari)}
	};

	/// <summary>
	/// One row of SceneInfoTable. Both current rows name the other scene for both curtains, so
	/// closing either curtain swaps between the KariKari and Map scenes.
	/// </summary>
	public class SceneAboutInfo{
		/// <summary>
		/// シーンの用途
		/// </summary>
		public string OutlineName;
		/// <summary>
		/// 右のカーテンが閉じた際に遷移するシーン名
		/// </summary>
		public string NextSceneName;
		/// <summary>
		/// 左のカーテンが閉じた際に遷移するシーン名
		/// </summary>
		public string BeforeSceneName;

		public SceneAboutInfo(string outlineName, string nextSceneName, string beforeSceneName){
			this.OutlineName = outlineName;
			this.NextSceneName = nextSceneName;
			this.BeforeSceneName = beforeSceneName;
		}
	}
}
