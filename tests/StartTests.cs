// J1-J4: the start, saving and restoring, reminders and the curtain's scene change.
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void FirstStartWithoutSaveClosesTheCurtainAndLoadsNameSetting()
	{
		GameScenes.BuildFirst();
		RunUntilLoaded("NameSettingScene");

		Assert.Equal("NameSettingScene", Application.loadedLevelName);
		Assert.Equal(24, GameModel.Instance.AreaMaster.Data.Count);
		Assert.NotEqual("###karikari###", GameModel.Instance.GetText("karikari"));
		Assert.Contains("MainBGM", EngineHost.Played);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void StartWithSaveLoadsFeedingScene()
	{
		StartWithNewCat();
		GameModel.Instance.User.NekoName = "Tama";
		string save = GameModel.Instance.GetSaveData();
		PlayerPrefs.SetString("SaveData", save);
		PlayerPrefs.Save();
		EngineHost.Reset();
		EngineHost.EchoLog = false;
		SetStatic(typeof(GameModel), "_instance", null);

		GameScenes.BuildFirst();
		RunUntilLoaded("KariKariScene");

		Assert.Equal("KariKariScene", Application.loadedLevelName);
		Assert.Equal("Tama", GameModel.Instance.User.NekoName);
	}
}
