// J5-J13, J19: the title, naming the cat and the feeding screen, each from its entry.
using System.IO;
using KariKari;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a new cat, builds one scene through GameScenes and drives it with EngineHost
/// frames and UICamera presses; most end by checking that no exception was thrown on the way.
/// </summary>
public class FeedingTests : GameTest
{
	[Fact]
	public void TitleStartGoesToNamingOnFirstPlayAndDebugResetWipesTheSave()
	{
		StartWithNewCat();
		// Saving first gives the reset both a PlayerPrefs entry and a save file to wipe, so the
		// two checks after the press have something to see gone.
		GameModel.Instance.Save();
		TitleController title = GameScenes.BuildTitle();
		EngineHost.Frame();

		// The reset button is taken as the first UIButton under the title's UIRoot.
		UIButton reset = Get<UIRoot>(title, "uiRoot").GetComponentInChildren<UIButton>();
		UICamera.Press(reset.gameObject);
		Assert.False(PlayerPrefs.HasKey("SaveData"));
		Assert.False(File.Exists(Application.temporaryCachePath + "/save.dat"));

		// With the save wiped this counts as a first play, so start leads to the naming scene.
		UICamera.Press(Get<UIButton>(title, "GameStartButton").gameObject);
		RunUntilLoaded("NameSettingScene");
		Assert.Equal("NameSettingScene", Application.loadedLevelName);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void NamingWarnsOnBlankAcceptsEnterAndLimitAndPlaysTheStory()
	{
		StartWithNewCat();
		// These five food must be gone once the name is taken, as the NowFood check after naming
		// expects.
		GameModel.Instance.Food.AddFoods(5);
		NameSettingController naming = GameScenes.BuildNameSetting();
		StoryPlayer story = Get<StoryPlayer>(naming, "Story");
		UIInput box = Get<UIInput>(naming, "NameSettingTextBox");
		EngineHost.Frame();

		// A name made only of spaces counts as blank and opens the common dialog with the naming
		// warning.
		GameScenes.EnterName(naming, "   ");
		CommonDialog dialog = Find<CommonDialog>();
		Assert.True(dialog.gameObject.activeSelf);
		Assert.Equal(GameModel.Instance.GetText("nameSettingWarning"), Get<UILabel>(dialog, "textLabel").text);

		// After 3.5 seconds the first story page is closed and the name area is open.
		EngineHost.RunFor(3.5f);
		Assert.False(Get<StoryPt>(story, "StoryPt1").gameObject.activeSelf);
		Assert.True(Get<EnterNameArea>(story, "nameArea").gameObject.activeSelf);

		// Twelve typed letters are cut to eight, and the newline acts as Enter: after a frame the
		// box loses focus and the name is stored.
		box.Type("Tamatamatama\n");
		Assert.Equal("Tamatama", box.value);
		EngineHost.Frame();
		Assert.False(box.isSelected);
		Assert.Equal("Tamatama", GameModel.Instance.User.NekoName);
		Assert.Equal(0UL, GameModel.Instance.Food.NowFood);
		RunUntilLoaded("KariKariScene");
		Assert.Equal("KariKariScene", Application.loadedLevelName);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TitleOverFeedingFadesOutOnTapAndShowsThePanelInfoBarAndFirstTutorial()
	{
		StartWithNewCat();
		// With ShowTitleScreen set, the title covers the feeding screen; the panel stays hidden
		// while the login button shows.
		GameModel.Instance.ShowTitleScreen = true;
		KariKariController feeding = GameScenes.BuildFeeding();
		EngineHost.Frame();
		TitleScreen title = Get<TitleScreen>(feeding, "titleScreen");
		Assert.True(title.gameObject.activeSelf);
		Assert.True(Get<UIButton>(feeding, "loginButton").gameObject.activeSelf);
		Assert.False(Get<UIPanel>(feeding, "KariKariPanel").gameObject.activeSelf);

		// A tap on the title fades it out within 2.5 seconds; then the panel is fully opaque,
		// login is gone, the info bar shows the first karikari text and the first feeding tutorial
		// is marked done.
		UICamera.Press(title.gameObject);
		EngineHost.RunFor(2.5f);
		Assert.False(title.gameObject.activeSelf);
		Assert.Equal(1f, Get<UIPanel>(feeding, "KariKariPanel").alpha);
		Assert.False(Get<UIButton>(feeding, "loginButton").gameObject.activeSelf);
		var bar = Find<InformationBar>();
		Assert.Equal(GameModel.Instance.InformationMaster.Data.Find(x => x.Type == "karikari").Text, Get<BrimmedFont>(bar, "informationText").text);
		Assert.True(GameModel.Instance.User.IsTutorialEnded(TutorialScreen.TUTORIAL_KARIKARI_01));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void WithTheTitleSkippedTheFeedingScreenStartsOnceAndItsInfoBarMovesOn()
	{
		StartWithNewCat();
		GameScenes.BuildFeeding();
		// Six seconds in, the bar has moved from the first karikari entry to the second.
		EngineHost.RunFor(6f);
		var karikari = GameModel.Instance.InformationMaster.Data.FindAll(x => x.Type == "karikari");
		Assert.Equal(karikari[1].Text, Get<BrimmedFont>(Find<InformationBar>(), "informationText").text);
	}

	static UserData Data { get { return Get<UserDataRapper>(GameModel.Instance, "UserData").userData; } }

	[Fact]
	public void PawTapsAddFoodCountCombosGiveABonusEveryTwentiethAndStopAtTheLimit()
	{
		StartWithNewCat();
		KariKariController feeding = GameScenes.BuildFeeding();
		EngineHost.Frame();
		GameObject paw = Get<NekoPaw>(feeding, "nekoPaw").gameObject;
		Combo combo = Get<Combo>(feeding, "combo");
		// Each tap gives 2, so 20 taps give 40, and the 20th tap's combo bonus adds 20 more: 60.
		GameModel.Instance.Food.OneClickFood = 2;

		for (int tap = 0; tap < 20; tap++) { UICamera.Press(paw); EngineHost.Frame(); }
		Assert.Equal(20UL * 2 + 20, GameModel.Instance.Food.NowFood);
		Assert.True(Get<UILabel>(combo, "bonusLabel").gameObject.activeSelf);
		Assert.Equal(GameModel.Instance.GetText("comboBonus", 20UL), Get<UILabel>(combo, "bonusLabel").text);
		// 0.6 s without a tap is past the half-second window, so the combo label goes.
		EngineHost.RunFor(0.6f);
		Assert.False(Get<UILabel>(combo, "comboLabel").gameObject.activeSelf);

		// With the stock at its limit, a further tap adds nothing.
		GameModel.Instance.Food.AddFoods(1000);
		UICamera.Press(paw);
		Assert.Equal(GameModel.Instance.Food.FoodLimit, GameModel.Instance.Food.NowFood);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void FoodMadeOverTimeFillsTheStockAndItsCountersFollow()
	{
		StartWithNewCat();
		// Two levels of facility 1 and one of facility 2 make 3 per second; moved back 10 seconds,
		// that is 30 once the scene has run two frames.
		GameModel.Instance.Facility.PurchaseFacility(1);
		GameModel.Instance.Facility.PurchaseFacility(1);
		GameModel.Instance.Facility.PurchaseFacility(2);
		Data.lastFoodProduceTime = System.DateTime.Now.AddSeconds(-10).ToString("yyyy/MM/dd HH:mm:ss.ffff");
		KariKariController feeding = GameScenes.BuildFeeding();
		EngineHost.Frames(2);
		TimeRemaining remaining = Find<TimeRemaining>();
		UISprite pile = Get<UISprite>(Get<MountKariKari>(feeding, "mountKariKari"), "bottom");

		Assert.Equal(30UL, GameModel.Instance.Food.NowFood);
		Assert.Equal(30UL, GameModel.Instance.Food.TotalFood);
		Assert.Equal(10UL, GameModel.Instance.Facility.GetTotalProducedFood(1));
		Assert.Equal(30UL, Get<ulong>(Get<Numbers>(Find<NowFood>(), "numbers"), "nowNumber"));
		Assert.Equal(3UL, Get<ulong>(Get<Numbers>(Get<FoodSpeed>(Get<FoodFactory>(feeding, "foodFactory"), "foodSpeed"), "numbersLeft"), "nowNumber"));
		// 70 left to the limit of 100 at 3 per second is 23.3, shown rounded up as 24 seconds.
		Assert.Equal(24UL, Get<ulong>(Get<Numbers>(remaining, "secNumbers"), "nowNumber"));
		// The pile height grows with the square root of the fill, between 113 and 568: at 30 of
		// 100, (568 - 113) x sqrt(0.3) = 249.2, cast to 249, plus 113 gives 362; the frame's
		// colour tween plays once while the stock is not full.
		Assert.Equal((int)((568 - 113) * Mathf.Sqrt(0.3f)) + 113, pile.height);
		Assert.Equal(UITweener.Style.Once, Get<TweenColor>(Find<FoodFrame>(), "tweenColor").style);

		// Filling the stock turns the frame tween into a loop, shows the full label and tops the
		// pile at 568.
		GameModel.Instance.Food.AddFoods(1000);
		EngineHost.Frame();
		Assert.Equal(UITweener.Style.Loop, Get<TweenColor>(Find<FoodFrame>(), "tweenColor").style);
		Assert.True(Get<BrimmedFont>(remaining, "fullLabel").gameObject.activeSelf);
		Assert.Equal(568, pile.height);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AFullPlateShowsTheArrowAndTheCatEatsItGrowsAndGetsANewPlate()
	{
		StartWithNewCat();
		// Starts at 9.95 kg so that one plate lifts the cat to size level 1.
		Data.nekoWeight = 9.95f;
		KariKariController feeding = GameScenes.BuildFeeding();
		EngineHost.Frame();
		PlateSrc source = Get<PlateSrc>(Get<Plate>(feeding, "plate"), "plateSrc");
		MyNeko neko = Get<MyNeko>(feeding, "myneko");
		// 30 food fills the level-1 plate of 20, which shows the arrow and ends tutorial 2.
		GameModel.Instance.Food.AddFoods(30);
		EngineHost.Frame();
		Assert.True(Get<PlateArrow>(Get<Plate>(feeding, "plate"), "plateArrow").gameObject.activeSelf);
		Assert.True(GameModel.Instance.User.IsTutorialEnded(2));

		PlateImage eaten = Get<PlateImage>(source, "plateInstance");
		// The plate is eaten by sending the trigger message by hand with the eat trigger's
		// collider.
		eaten.SendMessage("OnTriggerEnter", Get<MyNekoEatTrigger>(neko, "eatTrigger").GetComponent<BoxCollider>());
		// A second trigger before the plate is gone eats nothing more.
		eaten.SendMessage("OnTriggerEnter", Get<MyNekoEatTrigger>(neko, "eatTrigger").GetComponent<BoxCollider>());
		// One plate of 20 leaves 10 of 30; the gain is 20 / 9.95 x 0.04 = 0.0804 kg, shown as
		// 0.080, which takes the cat to size level 1 and a body 150 wide.
		EngineHost.Frames(2);
		Assert.Equal(10UL, GameModel.Instance.Food.NowFood);
		Assert.Equal(9.95f + 20 / 9.95f * 0.04f, GameModel.Instance.Food.NekoWeight, 4);
		Assert.Equal(1, GameModel.Instance.MyNeko.GetNowSizeLevel());
		Assert.Equal(150, Get<UI2DSprite>(neko, "chr_myneko_body").width);
		Assert.Contains("0.080", Get<FontParticle>(neko, "weightUpFont").brimmedFont.text);
		Assert.True(GameModel.Instance.User.IsTutorialEnded(TutorialScreen.TUTORIAL_KARIKARI_04));
		// The eaten plate compares equal to null once it is destroyed, and a new plate has taken
		// its place with the arrow hidden.
		Assert.True(eaten == null);
		Assert.True(Get<PlateImage>(source, "plateInstance") != null);
		Assert.False(Get<PlateArrow>(Get<Plate>(feeding, "plate"), "plateArrow").gameObject.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TheCatCriesOnATapSpeaksItsConfidenceAndItsWeightIsShown()
	{
		StartWithNewCat();
		Data.nekoWeight = 100f;
		KariKariController feeding = GameScenes.BuildFeeding();
		EngineHost.Frame();
		MyNeko neko = Get<MyNeko>(feeding, "myneko");
		// A tap plays the tap animation and a cry clip whose name starts with NekoCry.
		UICamera.Press(Get<MyNekoTapTrigger>(neko, "tapTrigger").gameObject);
		Assert.True(Get<Animator>(neko, "animator").GetCurrentAnimatorStateInfo(0).IsName("tap"));
		Assert.Contains(EngineHost.Played, clip => clip.StartsWith("NekoCry"));

		// Running 18.5 seconds in 0.1 s steps lets the balloon open; at 100 kg it shows the
		// always-win comment, and the weight is shown with one decimal.
		EngineHost.RunFor(18.5f, 0.1f);
		MyNekoThoughtBalloon balloon = Get<MyNekoThoughtBalloon>(neko, "thoughtBalloon");
		Assert.Equal(GameModel.Instance.GetText("nekoCommentAlwaysWin"), Get<UILabel>(balloon, "commentText").text);
		Assert.True(Get<Animator>(balloon, "animator").GetCurrentAnimatorStateInfo(0).IsName("open"));
		Assert.Equal("100.0 kg", Get<UILabel>(Find<NekoWeight>(), "uiLabel").text);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void BuyingFacilitiesCostsFoodRaisesTheRateAndPlateShowsVisitorsAndTheSuperPaw()
	{
		StartWithNewCat();
		// The limit is raised so the stock can hold 100000 + 20 + 90, enough for the three
		// purchases below; 20 is facility 1's first cost.
		GameModel.Instance.Food.UpdateFoodLimit(200000);
		GameModel.Instance.Food.AddFoods(100000 + 20 + 90);
		EngineHost.LevelName = "KariKariScene";
		KariKariController feeding = GameScenes.BuildFeeding();
		EngineHost.Frame();
		// Inactive icons are included, so icons[id - 1] is the icon for facility id.
		OneFacility[] icons = Get<Facility>(feeding, "facility").GetComponentsInChildren<OneFacility>(true);
		FacilityWindow window = Get<FacilityWindow>(Get<Facility>(feeding, "facility"), "window");
		Assert.Equal(OneFacility.Status.Buyable, icons[0].nowStatus);
		Assert.True(GameModel.Instance.User.IsTutorialEnded(1));

		foreach (int id in new[] { 1, 2, 8 })
		{
			// Each press opens the window with the current cost; the Onedari button buys and takes
			// exactly that cost from the stock.
			UICamera.Press(Get<FacilityIcon>(icons[id - 1], "icon").gameObject);
			ulong cost = GameModel.Instance.Facility.GetBuyCost(id), before = GameModel.Instance.Food.NowFood;
			Assert.Equal(cost.ToString(), Get<UILabel>(window, "costNum").text);
			UICamera.Press(Get<UIButton>(window, "buttonOnedari").gameObject);
			Assert.Equal(before - cost, GameModel.Instance.Food.NowFood);
			EngineHost.Frame();
		}
		// The rates add up as 0.5 for facility 1, 2 for facility 2 and 600 for facility 8, and
		// each purchase raised the plate one level, from 1 to 4.
		Assert.Equal(0.5f + 2f + 600f, GameModel.Instance.Food.FoodProduceSpeed);
		Assert.Equal(4, GameModel.Instance.Plate.GetNowLevel());
		Assert.True(GameModel.Instance.User.IsTutorialEnded(GameModel.TutorialStep.Status_OpenFoodMenu));
		Assert.True(Get<Animator>(Get<FacilityCharaManager>(feeding, "charaManager").GetComponentsInChildren<FacilityChara>()[1], "animator").GetCurrentAnimatorStateInfo(0).IsName("appear"));
		Assert.True(Get<Animator>(Get<NekoPaw>(feeding, "nekoPaw"), "superNekoPawAnimator").GetCurrentAnimatorStateInfo(0).IsName("appear"));
		// After one purchase each, facility 1 hits its round limit and facility 8 its level limit,
		// while facility 3 cannot be bought here.
		Assert.Equal(OneFacility.Status.RoundLimit, icons[0].nowStatus);
		Assert.Equal(OneFacility.Status.LevelLimit, icons[7].nowStatus);
		Assert.Equal(OneFacility.Status.NotBuyable, icons[2].nowStatus);

		// The window for the unbuyable facility offers the way to the map, and pressing it loads
		// the map scene.
		UICamera.Press(Get<FacilityIcon>(icons[2], "icon").gameObject);
		Assert.True(Get<GameObject>(window, "_5_GoToMapButton").activeSelf);
		UICamera.Press(Get<UIButton>(window, "buttonGoToMap").gameObject);
		RunUntilLoaded("MapScene");
		Assert.Equal("MapScene", Application.loadedLevelName);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void LuckyKibbleAppearsAfterTheTutorialsAndATapShowsAndAppliesItsReward()
	{
		StartWithNewCat();
		// A fixed seed, every tutorial ended and a 100 percent chance make the lucky kibble appear
		// within 1.2 seconds, with its sound.
		Random.InitState(3);
		for (int id = 0; id < Data.tutorialFlag.Length; id++) GameModel.Instance.User.SetTutorialEnded(id);
		Data.FortuneWinProbablity = 100f;
		GameModel.Instance.Food.AddFoods(10);
		KariKariController feeding = GameScenes.BuildFeeding();
		EngineHost.RunFor(1.2f);
		var kibble = Get<FortuneKariKari>(feeding, "fortuneKariKariInstance");
		Assert.True(kibble != null);
		Assert.Contains("FortuneShow", EngineHost.Played);

		UICamera.Press(kibble.gameObject);
		EngineHost.RunFor(0.6f);
		FortuneWindow window = Get<FortuneWindow>(feeding, "fortuneWindow");
		Assert.True(window.gameObject.activeSelf);
		Assert.True(kibble == null);
		// The reward is found by the title the window shows; after[] is indexed by reward Type in
		// the order stock, limit, plate capacity, one-click food, and the window's to-number must
		// equal the new value.
		FortuneMasterData reward = GameModel.Instance.FortuneMaster.Data.Find(x => x.NameTitle == Get<BrimmedFont>(window, "upText").text);
		FoodModel food = GameModel.Instance.Food;
		ulong[] after = { food.NowFood, food.FoodLimit, GameModel.Instance.Plate.GetNowEatFoodMax(), (ulong)food.OneClickFood };
		Assert.Equal(Get<UILabel>(window, "toNum").text, after[reward.Type].ToString());
		Assert.NotEqual(Get<UILabel>(window, "fromNum").text, Get<UILabel>(window, "toNum").text);
		// The reward is counted once for its id and the win time is recorded; the OK button then
		// closes the window after its fade.
		Assert.Equal(1, Data.fortuneItems.Find(x => x.id == reward.Id).num);
		Assert.NotNull(Data.lastFortuneWinTime);
		EngineHost.RunFor(0.5f);
		UICamera.Press(Get<UIButton>(window, "okButton").gameObject);
		EngineHost.RunFor(0.6f);
		Assert.False(window.gameObject.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void BattleButtonBalloonsAndBlinksWhenTheCatCanWinAndItsClickGoesToTheMap()
	{
		StartWithNewCat();
		// At 100 kg the cat can win, so after about 12 seconds the battle button's balloon opens
		// and its blink runs.
		Data.nekoWeight = 100f;
		EngineHost.LevelName = "KariKariScene";
		KariKariController feeding = GameScenes.BuildFeeding();
		TransitionButton button = Get<TransitionButton>(feeding, "battleTransitionButton");
		// At 11.9 s the blink is still off; 0.3 s later it is on, with alpha between 0.1 and 0.8.
		EngineHost.RunFor(11.9f, 0.1f);
		Assert.False(Get<UISprite>(button, "blink").gameObject.activeSelf);
		EngineHost.RunFor(0.3f, 0.1f);
		Assert.True(Get<Animator>(Get<TutorialBalloon>(button, "tutorialBalloon"), "animator").GetCurrentAnimatorStateInfo(0).IsName("open"));
		UISprite blink = Get<UISprite>(button, "blink");
		Assert.True(blink.gameObject.activeSelf);
		Assert.InRange(blink.color.a, 0.1f, 0.8f);

		// Pressing the button goes to the map and marks the confidence as already seen there.
		UICamera.Press(button.gameObject);
		RunUntilLoaded("MapScene");
		Assert.Equal("MapScene", Application.loadedLevelName);
		Assert.True(GameModel.Instance.User.StillMapCheckedConfidenceLevel);
		Assert.Empty(EngineHost.Exceptions);
	}
}
