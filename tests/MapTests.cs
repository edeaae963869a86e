// J14-J18: the map screen, area information, battle, sharing for a reward and a new round, each from its entry.
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
	/// <summary>
	/// Finds the Area with the given id among the area map's children. First throws if no area has
	/// that id.
	/// </summary>
	internal static Area AreaOf(MapController map, int id)
	{
		return Get<AreaMap>(map, "areaMap").GetComponentsInChildren<Area>().First(a => a.areaID == id);
	}

	/// <summary>
	/// Reads the colour of the area image's sprite, which is compared with the GameScenes colour
	/// values.
	/// </summary>
	internal static Color ColorOf(Area area) { return area.areaImage.GetComponent<UI2DSprite>().color; }

	[Fact]
	public void MapShowsTheAreasColouredZoomsDragsInBoundsAndOccupiesTheWonArea()
	{
		CommonObject common = StartWithNewCat();
		// Tutorial step 4 is marked ended so the map opens unlocked. Round 2 starts with area 1
		// won and its occupy animation still pending.
		GameModel.Instance.User.SetTutorialEnded(4);
		GameModel.Instance.Map.SetRoundNumber(2);
		GameModel.Instance.Map.SetOccupyArea(1);
		GameModel.Instance.Map.SetNeedOccupyAnimation(true);
		MapController map = GameScenes.BuildMap();
		EngineHost.Frame();

		Assert.Equal(24, Get<AreaMap>(map, "areaMap").GetComponentsInChildren<Area>().Length);
		// Area 0 sits at (-80, 80) and is occupied from the start.
		Assert.Equal(new Vector3(-80, 80, 0), AreaOf(map, 0).transform.localPosition);
		Assert.Equal(GameScenes.AreaOccupied, ColorOf(AreaOf(map, 0)));
		// Area 1 is won in the model but keeps the normal colour until its occupy animation has
		// played.
		Assert.Equal(GameScenes.AreaNormal, ColorOf(AreaOf(map, 1)));
		Assert.Equal(GameModel.Instance.GetText("round", 2), Get<UILabel>(map, "roundLabel").text);
		Assert.True(Get<UILabel>(map, "roundLabel").gameObject.activeSelf);
		// A new cat's 3 kg is shown with three decimals.
		Assert.Equal("3.000Kg", Find<MapNekoWeight>().GetComponent<UILabel>().text);
		// One of 23 areas won gives a progress of 1/23.
		Assert.Equal(1f / 23f, Get<UIProgressBar>(Get<MapProgressBar>(map, "progressBar"), "progressBar").value, 4);
		Assert.Equal("bg_area_00", Get<UI2DSprite>(Get<BackgroundImage>(map, "backGround"), "sprite").sprite2D.name);
		var bar = Get<InformationBar>(common, "informationBar");
		Assert.Equal(GameModel.Instance.InformationMaster.Data.First(d => d.Type == "map").Text, Get<BrimmedFont>(bar, "informationText").text);

		// After one second the map's zoom is 1.5 and area 1 is not yet shown as occupied. Another
		// 3.2 seconds play the animation, colour area 1 occupied and area 5 selectable, and clear
		// the pending flag.
		EngineHost.RunFor(1f);
		Assert.Equal(1.5f, Get<AreaMap>(map, "areaMap").transform.localScale.y, 3);
		Assert.False(AreaOf(map, 1).isOccupiedArea());
		EngineHost.RunFor(3.2f);
		Assert.True(AreaOf(map, 1).isOccupiedArea());
		Assert.Equal(GameScenes.AreaOccupied, ColorOf(AreaOf(map, 1)));
		Assert.Equal(GameScenes.AreaSelectable, ColorOf(AreaOf(map, 5)));
		Assert.False(GameModel.Instance.Map.IsNeedOccupyAnimation());

		GameObject sensor = Get<WidgetPressSencor>(map, "zoomSencor").gameObject;
		// Each double click on the zoom sensor switches the scale between 0.65 and 1.5 and settles
		// within 0.4 seconds.
		UICamera.DoubleClick(sensor);
		EngineHost.RunFor(0.4f);
		Assert.Equal(0.65f, Get<AreaMap>(map, "areaMap").transform.localScale.y, 3);
		UICamera.DoubleClick(sensor);
		EngineHost.RunFor(0.4f);
		Assert.Equal(1.5f, Get<AreaMap>(map, "areaMap").transform.localScale.y, 3);

		Transform camera = Get<Camera>(Get<CameraManager>(map, "cameraManager"), "targetCamera").transform;
		// The long left drag leaves the camera at x 480, not at the full distance of the drag.
		Drag();
		Assert.Equal(480f, camera.localPosition.x, 3);
		Assert.Empty(EngineHost.Exceptions);
	}

	// A finger dragged 1770 pixels to the left, then a second to settle.
	internal static void Drag()
	{
		// Each frame moves the finger 30 pixels, from x 2000 down to 230. The first frame uses
		// Began and the rest use Moved.
		for (int i = 0; i < 60; i++)
		{
			EngineHost.SetTouches(new Touch { fingerId = 1, position = new Vector2(2000 - i * 30, 500), phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved });
			EngineHost.Frame();
		}
		EngineHost.SetTouches();
		EngineHost.RunFor(1f);
	}

	/// <summary>
	/// One frame after the press lets the UI react before the asserts.
	/// </summary>
	static void Click(Component c) { UICamera.Press(c.gameObject); EngineHost.Frame(); }

	static AreaInfoWindow OpenInfo(MapController map, int id)
	{
		Click(Get<UIButton>(AreaOf(map, id), "button"));
		return Get<AreaInfoWindow>(map, "areaInfoWIndow");
	}

	/// <summary>
	/// Won areas are set before the map is built so it shows them at once. The name "Tama" is what
	/// area 0 shows. The weight is set exactly through the difference. One second lets the map
	/// settle.
	/// </summary>
	internal static MapController StartMap(float catWeight, params int[] occupied)
	{
		StartWithNewCat();
		foreach (int id in occupied) GameModel.Instance.Map.SetOccupyArea(id);
		GameModel.Instance.User.NekoName = "Tama";
		GameModel.Instance.User.SetTutorialEnded(4);
		GameModel.Instance.MyNeko.AddNekoWeight(catWeight - GameModel.Instance.Food.NekoWeight);
		MapController map = GameScenes.BuildMap();
		EngineHost.RunFor(1f);
		return map;
	}

	[Fact]
	public void AreaInfoShowsEnemyOrHomeWithCommentRewardAttackAndBackground()
	{
		// A 6.5 kg cat with area 1 won opens area 5. The window shows the enemy at 6.03 kg, a
		// reward of +370 and an enabled attack button.
		MapController map = StartMap(6.5f, 1);
		AreaInfoWindow info = OpenInfo(map, 5);
		Assert.True(info.IsOpen);
		Assert.Equal("6.03Kg", Get<UILabel>(info, "weight").text);
		Assert.Equal("ちょっと手ごわいにゃ…", Get<UILabel>(info, "enemyComment").text);
		Assert.Equal("いけるかもにゃ", Get<GameObject>(map, "NekoComment").GetComponentInChildren<UILabel>().text);
		Assert.Equal("+370", Get<UILabel>(Get<RewardInfo>(info, "rewardInfo"), "UpValueLabel").text);
		Assert.True(Get<UIButton>(info, "areaActionButton").isEnabled);
		Assert.Equal(GameModel.Instance.GetText("attackButtonText"), Get<UILabel>(info, "areaActionButtonText").text);

		// The same window object is reused. For area 23 the action button is disabled and the
		// cat's comment is the not-attackable text.
		OpenInfo(map, 23);
		Assert.False(Get<UIButton>(info, "areaActionButton").isEnabled);
		Assert.Equal(GameModel.Instance.GetText("notAttackNekoComment"), Get<GameObject>(map, "NekoComment").GetComponentInChildren<UILabel>().text);

		// A won area shows no reward. Its action button sets that area's background, both in the
		// user data and on screen, and then disables itself.
		OpenInfo(map, 1);
		Assert.Equal("まいったにゃ…", Get<UILabel>(info, "enemyComment").text);
		Assert.False(Get<RewardInfo>(info, "rewardInfo").gameObject.activeSelf);
		Click(Get<UIButton>(info, "areaActionButton"));
		Assert.Equal("bg_area_01", GameModel.Instance.User.SelectBackGroundName);
		Assert.Equal("bg_area_01", Get<UI2DSprite>(Get<BackgroundImage>(map, "backGround"), "sprite").sprite2D.name);
		Assert.False(Get<UIButton>(info, "areaActionButton").isEnabled);

		// Area 0 shows the cat's own name, has no balloon and keeps its button enabled.
		OpenInfo(map, 0);
		Assert.Equal("Tama", Get<UILabel>(info, "enemyName").text);
		Assert.False(Get<GameObject>(info, "balloon").activeSelf);
		Assert.True(Get<UIButton>(info, "areaActionButton").isEnabled);
		Assert.Empty(EngineHost.Exceptions);
	}

	// Runs the battle as the engine plays it; the player taps once the tap text shows.
	internal static ResultWindow Fight(MapController map)
	{
		BattleWindow battle = Get<BattleWindow>(map, "battleWindow");
		// This runs at most 1800 frames, 30 seconds at 60 a second, and stops once the result
		// window is set. Touches are set after each frame, so a tap answers the prompt on the next
		// frame.
		for (int i = 0; i < 60 * 30 && Get<ResultWindow>(battle, "m_resultWindow") == null; i++)
		{
			EngineHost.Frame();
			// Each frame the touch list holds one default touch while the tap text shows, and none
			// otherwise.
			EngineHost.SetTouches(Get<UISprite>(battle, "tapTextSprite").gameObject.activeSelf ? new[] { new Touch() } : new Touch[0]);
		}
		EngineHost.SetTouches();
		return Get<ResultWindow>(battle, "m_resultWindow");
	}

	[Fact]
	public void AWonBattleOccupiesRewardsCostsWeightLogsAndCurtainsBack()
	{
		// The analytics object is created before the map so that the battle's hit is recorded in
		// its Hits list.
		new GameObject("GAv4").AddComponent<GoogleAnalytics>();
		MapController map = StartMap(10f);
		// Attacking hides the area map and shows the battle window.
		Click(Get<UIButton>(OpenInfo(map, 1), "areaActionButton"));
		Assert.True(Get<BattleWindow>(map, "battleWindow").gameObject.activeSelf);
		Assert.False(Get<AreaMap>(map, "areaMap").gameObject.activeSelf);

		ResultWindow result = Fight(map);
		Assert.NotNull(result);
		foreach (string sound in new[] { "GongStart", "CutinCat", "CutinStruggle" }) Assert.Contains(sound, EngineHost.Played);
		// Each cat has at least one battle tween that has started, so both attack animations
		// played.
		foreach (string cat in new[] { "myNeko", "enemyNeko" })
			Assert.Contains(Get<UITweener[]>(Get<BattleNeko>(Get<BattleWindow>(map, "battleWindow"), cat), "battleAnim"), attack => attack.tweenFactor > 0f);
		Assert.Equal("battle_tx_win", Get<UISprite>(result, "resultSprite").spriteName);
		Assert.Equal("こうえんをせいは！", Get<UILabel>(result, "areaText").text);
		// A 10 kg cat wins area 1, the food limit becomes 230 and the weight becomes 9, shown as
		// "9.000".
		Assert.Equal(230UL, GameModel.Instance.Food.FoodLimit);
		Assert.Equal(9f, GameModel.Instance.Food.NekoWeight, 3);
		Assert.Equal("9.000", Get<UILabel>(Get<ValueChange>(result, "weightValue"), "toNumber").text);
		Assert.Contains(GoogleAnalytics.instance.Hits, h => h.Contains("dt=Battle"));

		// The first press on the result button opens sharing. The second curtains back to the
		// feeding scene, where area 1 is won and its occupy animation waits for the next map
		// visit.
		Click(Get<UIButton>(result, "button"));
		Assert.True(Get<ShareController>(result, "shareController").gameObject.activeSelf);
		Click(Get<UIButton>(result, "button"));
		RunUntilLoaded(Constants.KariKari);
		Assert.Equal(Constants.KariKari, Application.loadedLevelName);
		Assert.True(GameModel.Instance.Map.IsOccupiedArea(1));
		Assert.True(GameModel.Instance.Map.IsNeedOccupyAnimation());
		Assert.Equal(1, GameModel.Instance.User.GetBattleWin());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ShareGrantsTheNextRewardOnceAndAllReceivedOnlyShowsTheMessage()
	{
		StartWithNewCat();
		var share = SceneBuilder.Make<ShareController>();
		share.ShowShare("title", "text");
		// The post count is read after ShowShare, so the later checks count only this test's
		// posts.
		int posts = PostMessageSNS.PostCount;
		// With no present received yet, the guidance offers the plate.
		Assert.Equal(GameModel.Instance.GetText("PresentGuidancePlate"), Get<UILabel>(share, "guidanceMessage").text);

		// Sharing hides the UI until the post is done, about half a second later. The first share
		// raises the plate to 2 and sets present id 1, which is saved to prefs at once.
		Click(Get<UIButton>(share, "ShareButton"));
		Assert.False(Get<GameObject>(share, "uiComponents").activeSelf);
		EngineHost.RunFor(0.5f);
		Assert.Equal(2, GameModel.Instance.Plate.GetNowLevel());
		Assert.Equal(1, GameModel.Instance.User.CurrentPresentId);
		Assert.Equal(1, CustomJsonMapper.ToObject<UserData>(PlayerPrefs.GetString("SaveData")).currentPresentId);
		Assert.Equal(posts + 1, PostMessageSNS.PostCount);
		Assert.EndsWith("image.png", PostMessageSNS.LastImagePath);
		Assert.True(Get<GameObject>(share, "uiComponents").activeSelf);
		// A second share posts again but grants nothing more, so the plate stays at 2.
		Click(Get<UIButton>(share, "ShareButton"));
		EngineHost.RunFor(0.5f);
		Assert.Equal(2, GameModel.Instance.Plate.GetNowLevel());
		Assert.Equal(posts + 2, PostMessageSNS.PostCount);

		// With present id 5 the guidance shows the all-received message and hides the right arrow.
		// Sharing still posts, but the id stays at 5.
		GameModel.Instance.User.CurrentPresentId = 5;
		var last = SceneBuilder.Make<ShareController>();
		last.ShowShare("title", "text");
		Assert.Equal(GameModel.Instance.GetText("PresentGuidanceAllItemGet"), Get<UILabel>(last, "guidanceMessage").text);
		Assert.False(Get<GameObject>(last, "rightArrow").activeSelf);
		Click(Get<UIButton>(last, "ShareButton"));
		EngineHost.RunFor(0.5f);
		Assert.Equal(5, GameModel.Instance.User.CurrentPresentId);
		Assert.Equal(posts + 3, PostMessageSNS.PostCount);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AFullMapShowsTotalsThenRebellionStartsTheNextRound()
	{
		new GameObject("GAv4").AddComponent<GoogleAnalytics>();
		// With all 24 areas won, the total result opens on arrival. It shows 0 wins and 0 losses
		// because no battle was fought.
		MapController map = StartMap(10f, Enumerable.Range(0, 24).ToArray());
		TotalResultWindow window = Get<TotalResultWindow>(map, "totalResult");
		TotalResult total = Get<TotalResult>(window, "totalResult");
		Assert.Equal("0勝0敗", Get<UILabel>(total, "battleText").text);
		Assert.Equal(GameModel.Instance.GetText("completeWeight", 10f), Get<UILabel>(total, "weightText").text);
		UIButton next = Get<UIButton>(total, "button");
		EngineHost.RunFor(1f);
		Assert.True(Get<ParticleSystem>(Get<EffectSpawner>(total, "effect"), "confetti").isPlaying);

		// The first press starts the rebellion. After 5.2 seconds round 2 has begun with only area
		// 0 won, area 1's enemy has been rescaled to between 8000 and 12000, and five MapComplete
		// hits have been sent.
		Click(next);
		EngineHost.RunFor(5.2f);
		Assert.Equal(GameModel.Instance.GetText("rebelTitle"), Get<UILabel>(total, "titleText").text);
		Assert.Equal(2, GameModel.Instance.Map.GetRound());
		Assert.Equal(1, GameModel.Instance.Map.GetOccupyAreaCount());
		Assert.True(GameModel.Instance.Map.IsOccupiedArea(0));
		Assert.InRange(GameModel.Instance.Enemy.GetData(1).EnemyWeight, 8000, 12000);
		Assert.Equal(5, GoogleAnalytics.instance.Hits.Count(h => h.Contains("dt=MapComplete")));

		// The same button, pressed again, goes to the feeding scene.
		Click(next);
		RunUntilLoaded(Constants.KariKari);
		Assert.Equal(Constants.KariKari, Application.loadedLevelName);
		Assert.Empty(EngineHost.Exceptions);
	}
}
