// J1-J4: the start, saving and restoring, reminders and the curtain's scene change.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void FirstStartWithoutSaveClosesTheCurtainAndLoadsNameSetting()
	{
		// The fresh data folder holds no save, so the first start loads the masters and goes to
		// name setting.
		GameScenes.BuildFirst();
		RunUntilLoaded("NameSettingScene");

		Assert.Equal("NameSettingScene", Application.loadedLevelName);
		Assert.Equal(24, GameModel.Instance.AreaMaster.Data.Count);
		Assert.NotEqual("###karikari###", GameModel.Instance.GetText("karikari"));
		Assert.Contains("MainBGM", EngineHost.Played);
		// InitModels replaces the model container, so the old User object is no longer in
		// _modelContainer.
		ModelBase old = GameModel.Instance.User;
		GameModel.Instance.InitModels();
		Assert.DoesNotContain(old, Get<System.Collections.Generic.List<ModelBase>>(GameModel.Instance, "_modelContainer"));
		Assert.Empty(EngineHost.Exceptions);
	}

	// A saved cat, then a new start of the program: the first scene, with the engine's scene-loaded handler.
	static KariKariController StartFromSave()
	{
		StartWithNewCat();
		GameModel.Instance.User.NekoName = "Tama";
		// The save goes only to prefs here. After that, the engine reset and the cleared instance
		// act as a restart of the program.
		PlayerPrefs.SetString("SaveData", GameModel.Instance.GetSaveData());
		PlayerPrefs.Save();
		EngineHost.Reset();
		// Reset undoes what the base constructor set, so log echo is turned off and the
		// scene-loaded handler is attached again.
		EngineHost.EchoLog = false;
		SetStatic(typeof(GameModel), "_instance", null);
		EngineHost.SceneLoaded += GameScenes.Build;

		GameScenes.BuildFirst();
		RunUntilLoaded("KariKariScene");
		// The name comes back as "Tama", which shows that this start read the save.
		Assert.Equal("Tama", GameModel.Instance.User.NekoName);
		return Find<KariKariController>();
	}

	[Fact]
	public void StartWithSaveBuildsTheFeedingSceneWhoseBattleButtonLoadsTheMap()
	{
		KariKariController feeding = StartFromSave();
		// Each of these fields on the controller must be set once the feeding scene is built.
		foreach (string part in new[] { "nekoPaw", "plate", "myneko", "titleScreen", "battleTransitionButton" })
			Assert.NotNull(Get<Component>(feeding, part));

		UICamera.Press(Get<TransitionButton>(feeding, "battleTransitionButton").gameObject);
		RunUntilLoaded("MapScene");
		var areas = Find<AreaMap>();
		Assert.Equal(24, areas.GetComponentsInChildren<Area>().Length);
		// Exactly two screen views are sent, feeding first and then the map.
		Assert.Equal(new[] { "t=screenview&cd=KariKariScene", "t=screenview&cd=MapScene" }, GoogleAnalytics.instance.Hits);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TheSettingsWindowsDebugButtonLoadsTheDebugScene()
	{
		// After tapping the title and waiting 2.5 seconds, the settings button opens the window.
		// The second child of its close button leads to the debug scene.
		UICamera.Press(Get<TitleScreen>(StartFromSave(), "titleScreen").gameObject);
		EngineHost.RunFor(2.5f);
		var open = Find<SettingOpenButton>();
		UICamera.Press(Get<UIButton>(open, "uiButton").gameObject);
		UICamera.Press(Get<UIButton>(Get<SettingWindow>(open, "settingWindowInst"), "closeButton").transform.GetChild(1).gameObject);
		RunUntilLoaded("DebugScene");
		Assert.NotNull(Find<DebugSceneController>());
		Assert.Empty(EngineHost.Exceptions);
	}
}

public class SaveTests : GameTest
{
	static string SavedName(string json) { return CustomJsonMapper.ToObject<UserData>(json).nekoName; }

	[Fact]
	public void QuitWritesTheSameSaveToPrefsAndFileAndItReadsBack()
	{
		CommonObject common = StartWithNewCat();
		GameModel.Instance.User.NekoName = "Tama";
		// Quitting writes one save string to both prefs and save.dat in the temporary cache. Load
		// then restores "Tama" over the changed name.
		EngineHost.Quit();

		string prefs = PlayerPrefs.GetString("SaveData");
		Assert.Equal(prefs, File.ReadAllText(Path.Combine(Application.temporaryCachePath, "save.dat")));
		GameModel.Instance.User.NekoName = "Other";
		Assert.True(common.Load());
		Assert.Equal("Tama", GameModel.Instance.User.NekoName);
	}

	[Fact]
	public void PrefsWinOverTheFileWhichIsTheFallback()
	{
		CommonObject common = StartWithNewCat();
		GameModel.Instance.User.NekoName = "FromFile";
		// The file holds "FromFile" and prefs hold "FromPrefs". Load prefers prefs, falls back to
		// the file once prefs are deleted, and returns false when neither is there.
		common.Save();
		GameModel.Instance.User.NekoName = "FromPrefs";
		PlayerPrefs.SetString("SaveData", GameModel.Instance.GetSaveData());

		Assert.True(common.Load());
		Assert.Equal("FromPrefs", GameModel.Instance.User.NekoName);
		PlayerPrefs.DeleteAll();
		Assert.True(common.Load());
		Assert.Equal("FromFile", GameModel.Instance.User.NekoName);
		File.Delete(Path.Combine(Application.temporaryCachePath, "save.dat"));
		Assert.False(common.Load());
	}

	[Fact]
	public void UnreadableSaveGivesFreshDataSavedAtOnceAndStartsFeeding()
	{
		// A save that cannot be parsed still leads to the feeding scene. Fresh data, with the
		// default cat weight, is written back to prefs at once.
		PlayerPrefs.SetString("SaveData", "{not a save");
		GameScenes.BuildFirst();
		RunUntilLoaded("KariKariScene");

		Assert.Equal("KariKariScene", Application.loadedLevelName);
		string saved = PlayerPrefs.GetString("SaveData");
		Assert.Equal(GameModel.Instance.GetSaveData(), saved);
		Assert.Equal(GameModel.Instance.SmallMaster.GetData().defaultNekoWeight, CustomJsonMapper.ToObject<UserData>(saved).nekoWeight);
	}

	[Fact]
	public void PauseSchedulesRemindersAndSavesAndResumeCancelsThem()
	{
		StartWithNewCat();
		// Food at 40 plus a bought facility gives a time to full. Pausing schedules the full-food
		// reminder at that many seconds and the comeback reminder at its fixed wait, and saves.
		GameModel.Instance.Food.SetSpecificFoodValue(40);
		GameModel.Instance.Facility.PurchaseFacility(1);
		ulong toFull = GameModel.Instance.Food.GetTimeToFull();

		EngineHost.Pause(true);
		var scheduled = LocalNotificationManager.Instance.Scheduled;
		Assert.Equal((int)toFull, scheduled[Constants.fullFoodNotificationId].seconds);
		Assert.Equal(Constants.userComebackNotificationWaitTime, scheduled[Constants.comebackNotificationId].seconds);
		Assert.True(PlayerPrefs.HasKey("SaveData"));

		// Resuming clears every scheduled reminder.
		EngineHost.Pause(false);
		Assert.Empty(scheduled);
	}

	[Fact]
	public void FullStockSchedulesOnlyTheComebackReminder()
	{
		StartWithNewCat();
		// With food already at its limit, only the comeback reminder is scheduled.
		GameModel.Instance.Food.SetSpecificFoodValue(GameModel.Instance.Food.FoodLimit);
		EngineHost.Pause(true);
		Assert.Equal(new[] { Constants.comebackNotificationId }, LocalNotificationManager.Instance.Scheduled.Keys);
	}
}

public class CurtainTests : GameTest
{
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void CurtainSlidesClosedThenTheNamedSceneLoadsWithItsMusic(bool isLeft)
	{
		CommonObject common = StartWithNewCat();
		EngineHost.LevelName = Constants.KariKari;
		CurtenBehaviour curtain = Get<CurtenBehaviour>(Get<CurtenManager>(common, "curtenManager"), isLeft ? "LeftCurten" : "RightCurten");
		// Thirty frames pass in the feeding scene first. Nine frames into the curtain move, the
		// curtain lies between its ends.
		EngineHost.Frames(30);

		GameModel.Instance.AutoInCurten(isLeft, Constants.Map);
		EngineHost.Frames(9);
		Assert.InRange(Math.Abs(curtain.transform.localPosition.x), 1, Screen.width - 1);
		RunUntilLoaded(Constants.Map);

		// Once the map has loaded, the curtain is at x 0 and the last sound played is the battle
		// music.
		Assert.Equal(0f, curtain.transform.localPosition.x, 3);
		Assert.Equal(Constants.Map, Application.loadedLevelName);
		Assert.Equal("BattleBGM", EngineHost.Played[EngineHost.Played.Count - 1]);
	}

	[Fact]
	public void WithoutASceneTheTableGivesTheNextOne()
	{
		StartWithNewCat();
		EngineHost.LevelName = Constants.Map;
		// With no scene named, leaving the map goes to the feeding scene.
		GameModel.Instance.AutoInCurten(true);
		RunUntilLoaded(Constants.KariKari);
		Assert.Equal(Constants.KariKari, Application.loadedLevelName);
	}

	[Fact]
	public void ASecondRequestDuringALoadThrows()
	{
		StartWithNewCat();
		SceneManager.GoToScene(Constants.Map);
		// A second request while a load is running throws. Once the load ends, a new request
		// works.
		Assert.Throws<System.Exception>(() => SceneManager.GoToScene(Constants.KariKari));
		RunUntilLoaded(Constants.Map);
		SceneManager.GoToScene(Constants.KariKari);
		RunUntilLoaded(Constants.KariKari);
		Assert.Equal(Constants.KariKari, Application.loadedLevelName);
	}
}
