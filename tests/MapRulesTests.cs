// Rules the map jobs rest on: MapModel, BattleModel, EnemyModel, InputProxy, CameraManager, AreaMap selection, the heavy-enemy retry.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MapRulesTests : GameTest
{
	/// <summary>
	/// Read anew on each access rather than cached, because the base constructor nulls GameModel's
	/// instance field before every test.
	/// </summary>
	static GameModel Game { get { return GameModel.Instance; } }

	[Fact]
	public void MapModelListsSelectableAreasCountsProgressResetsAndCountsRounds()
	{
		StartWithNewCat();
		MapModel map = Game.Map;
		// The selectable list comes in the model's own order, not sorted by id. Nothing is won
		// yet, so areas 1, 4, 2, 3 are offered and progress is 0.
		Assert.Equal(new List<int> { 1, 4, 2, 3 }, map.GetSelectableAreaList());
		Assert.Equal(0f, map.GetUserMapProgress());
		map.SetOccupyArea(2);
		// Winning area 2 takes it out of the list, and 5, 9 and 7 follow the ones that remain.
		Assert.Equal(new List<int> { 1, 4, 3, 5, 9, 7 }, map.GetSelectableAreaList());
		Assert.Equal(2, map.LastOccupiedAreaID);
		// Progress is taken over 23 areas, so area 2 as the only won area gives 1/23. The check is
		// to five decimal places.
		Assert.Equal(1f / 23f, map.GetUserMapProgress(), 5);
		Assert.False(map.IsCompleteArea());
		// Occupying every id from 0 to 23, including 2, which is already won, completes the map.
		// Progress is exactly 1, so the duplicate does not push it past 1.
		for (int i = 0; i < 24; i++) map.SetOccupyArea(i);
		Assert.True(map.IsCompleteArea());
		Assert.Equal(1f, map.GetUserMapProgress());
		// A non-default background is set here so the round reset can be seen putting it back to
		// "bg_area_00".
		Game.User.SelectBackGroundName = "bg_area_05";

		// A new round raises the round to 2. It leaves one occupied area, id 0, which also becomes
		// the last occupied id.
		map.UpdateRound();
		Assert.Equal(2, map.GetRound());
		Assert.Equal(1, map.GetOccupyAreaCount());
		Assert.Equal(0, map.LastOccupiedAreaID);
		Assert.Equal("bg_area_00", Game.User.SelectBackGroundName);
		// With the debug flag off, SetRoundNumber(7) leaves the round at 2.
		EngineHost.IsDebugBuild = false;
		map.SetRoundNumber(7);
		Assert.Equal(2, map.GetRound());
	}

	/// <summary>
	/// Each row gives the cat's weight, the area, whether the battle is won, the food limit after
	/// it and the plate level after it. A 10 kg cat wins area 1 and the limit goes to 230. A 1 kg
	/// cat loses and the limit stays 100. A 10 kg cat wins area 3, whose reward is a plate, so the
	/// plate goes to level 2 and the limit stays 100.
	/// </summary>
	[Theory]
	[InlineData(10f, 1, true, 230UL, 1)]
	[InlineData(1f, 1, false, 100UL, 1)]
	[InlineData(10f, 3, true, 100UL, 2)]
	public void BattleIsWonByWeightAndRewardsThePlateOrTheLimitAndAlwaysCostsWeight(float weight, int area, bool win, ulong limit, int plate)
	{
		StartWithNewCat();
		// AddNekoWeight takes a difference, so subtracting the current weight sets the cat to
		// exactly the row's weight.
		Game.MyNeko.AddNekoWeight(weight - Game.Food.NekoWeight);
		// SetBattleData settles the whole battle at once, and no frames run before the asserts.
		Game.Battle.SetBattleData(Game.Enemy.GetData(area), area);

		Assert.Equal(win, Game.Battle.isWin());
		Assert.Equal(win, Game.Map.IsOccupiedArea(area));
		Assert.Equal(limit, Game.Food.FoodLimit);
		Assert.Equal(plate, Game.Plate.GetNowLevel());
		// Win or lose, the battle costs a tenth of the weight: 10 kg ends at 9 and 1 kg at 0.9.
		// GetPrevWeight still returns the weight from before the battle.
		Assert.Equal(weight * 0.9f, Game.Food.NekoWeight, 4);
		Assert.Equal(weight, Game.Battle.GetPrevWeight());
		Assert.Equal(win ? 1 : 0, Game.User.GetBattleWin());
		Assert.Equal(win ? 0 : 1, Game.User.GetBattleLose());
	}

	[Fact]
	public void AtTheLastPlateLevelAPlateRewardRaisesTheLimitInstead()
	{
		StartWithNewCat();
		// The cat's weight is raised by 7 so that the area 3 battle below is won.
		Game.MyNeko.AddNekoWeight(7f);
		Game.Plate.SetSpecificLevel(Game.Plate.GetMaxLevel());
		Game.Battle.SetBattleData(Game.Enemy.GetData(3), 3);
		// At the top plate level the plate reward becomes a limit rise instead. The limit goes to
		// 320 rather than staying at 100, and no plate level is added.
		Assert.Equal(320UL, Game.Food.FoodLimit);
		Assert.Equal(0, Game.Battle.GetAddPlateLevel());
	}

	[Fact]
	public void UpgradeEnemyDataRescalesFromTheCatsWeightAndDropsRivalsWithoutAMasterRow()
	{
		StartWithNewCat();
		Game.MyNeko.AddNekoWeight(3f);
		// The roster holds clones of areas 1 and 23 and a row with id 99 that has no master row.
		// Cloning lets the last assert check that the model stores objects of its own.
		var roster = new List<EnemyMasterData> { Game.Enemy.GetData(1).Clone(), Game.Enemy.GetData(23).Clone(), new EnemyMasterData { EnemyId = 99 } };
		Game.Enemy.SetEnemyData(roster);
		Game.UpgradeEnemyData();

		Assert.Null(Game.Enemy.GetData(99));
		// The expected scale is the fourth root of 74.67/3.0, about 2.234. The 6000 base then
		// gives about 13404, and the allowed spread of 0.85 to 1.14, widened by 1 for int
		// truncation, is roughly 11392 to 15282.
		float scale = (float)Math.Pow(74.67 / 3.0, 0.25);
		EnemyMasterData strong = Game.Enemy.GetData(23);
		Assert.InRange(strong.EnemyWeight, (int)(6000 * scale * 0.85f) - 1, (int)(6000 * scale * 1.14f) + 1);
		// The food-limit reward follows the new weight: 41750 times weight/74670, raised to the
		// power 1.05 and truncated. For a weight of 74670 that would be 41750^1.05.
		Assert.Equal((int)Math.Pow(41750 * (strong.EnemyWeight / 74670f), 1.05f), strong.ResultAddFoodLimit);
		Assert.Equal("トラ", Game.Enemy.GetData(1).EnemyName);
		Assert.NotSame(roster[0], Game.Enemy.GetData(1));
	}

	/// <summary>
	/// One finger with id 3 sits at the given x and y 100 in the Moved phase, then one frame runs
	/// so components read it. Even the first call uses Moved, and InputProxy still starts in Press.
	/// </summary>
	static void Touch(float x)
	{
		EngineHost.SetTouches(new Touch { fingerId = 3, position = new Vector2(x, 100), phase = TouchPhase.Moved });
		EngineHost.Frame();
	}

	[Fact]
	public void InputProxyGoesPressDragThenTapOrDropAndFreezesWhileLocked()
	{
		var input = SceneBuilder.Make<InputProxy>();
		Touch(100);
		Assert.Equal(InputProxy.InputState.Press, input.State);
		// Moving from 100 to 130 turns Press into Drag, with InputVector being the 30-pixel
		// difference.
		Touch(130);
		Assert.Equal(InputProxy.InputState.Drag, input.State);
		Assert.Equal(new Vector2(30, 0), input.InputVector);
		Assert.True(input.IsMove());
		// After that 30-pixel move, lifting the finger counts as a tap at the last position. The
		// 60-pixel move below ends as Drop instead, so the limit lies between those distances.
		EngineHost.SetTouches();
		EngineHost.Frame();
		Assert.Equal(InputProxy.InputState.Tap, input.State);
		Assert.Equal(new Vector2(130, 100), input.TapPosition);
		// Tap lasts a single frame and then falls back to None.
		EngineHost.Frame();
		Assert.Equal(InputProxy.InputState.None, input.State);

		Touch(100);
		Touch(160);
		EngineHost.SetTouches();
		EngineHost.Frame();
		Assert.Equal(InputProxy.InputState.Drop, input.State);
		EngineHost.Frame();
		// Once locked, a new touch leaves the state at None.
		input.Lock = true;
		Touch(100);
		Assert.Equal(InputProxy.InputState.None, input.State);
	}

	[Fact]
	public void CameraStaysInItsScaledBoundsAndStillWhileLocked()
	{
		var cameras = SceneBuilder.Make<CameraManager>();
		cameras.transform.localScale = Vector3.one * 0.01f;
		// The bounds span x from -100 to 100 and y from -50 to 50.
		EngineHost.Set(cameras, "availableMoveRect", new Rect(-100, -50, 200, 100));
		cameras.Initialize();
		Transform camera = Get<Camera>(cameras, "targetCamera").transform;
		Action<float> drag = step =>
		{
			// Forty frames of 100-pixel steps make the drag. Sixty frames after release let any
			// leftover motion run out before the position is checked.
			for (int i = 0; i < 40; i++) { Touch(1000 + i * step); cameras.UpdateCamera(); }
			EngineHost.SetTouches();
			for (int i = 0; i < 60; i++) { EngineHost.Frame(); cameras.UpdateCamera(); }
		};
		// Dragging left moves the camera right until it stops at the right edge, x 100.
		drag(-100);
		Assert.Equal(new Vector3(100, 0, 0), camera.localPosition);
		// Halving moveRectScale halves the bounds, so a right drag stops at -50 instead of -100.
		cameras.moveRectScale = 0.5f;
		drag(100);
		Assert.Equal(new Vector3(-50, 0, 0), camera.localPosition);
		// While locked, a drag leaves the camera where it was and IsMove reports false.
		cameras.LockCamera(true);
		drag(-100);
		Assert.Equal(new Vector3(-50, 0, 0), camera.localPosition);
		Assert.False(cameras.IsMove());
	}

	[Fact]
	public void TheFirstVisitLocksTheMapUntilItsTutorialIsClosed()
	{
		// Unlike StartMap, no tutorial step is marked ended here, so this is the first visit, and
		// a drag does not move the camera.
		CommonObject common = StartWithNewCat();
		MapController map = GameScenes.BuildMap();
		EngineHost.RunFor(1.5f);
		Transform camera = Get<Camera>(Get<CameraManager>(map, "cameraManager"), "targetCamera").transform;
		Vector3 start = camera.localPosition;
		MapTests.Drag();
		Assert.Equal(start, camera.localPosition);

		// Pressing the tutorial window's button closes it, and the same drag now moves the camera.
		UICamera.Press(Get<UIButton>(Get<TutorialWindow>(common, "tutorialWindow"), "button").gameObject);
		MapTests.Drag();
		Assert.NotEqual(start, camera.localPosition);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AreaMapSelectsForwardAndBackwardInListOrderAndIgnoresTapsWhileLocked()
	{
		MapController map = MapTests.StartMap(3f);
		AreaMap areas = Get<AreaMap>(map, "areaMap");
		var order = new List<int>();
		// Stepping forward follows the selectable list 1, 4, 2, 3 and wraps from the last back to
		// 1.
		for (int i = 0; i < 5; i++) { areas.OnSelectForward(); order.Add(areas.GetNowSelectedArea().areaID); }
		Assert.Equal(new List<int> { 1, 4, 2, 3, 1 }, order);
		// The selected area takes the selected colour and sprite depth 1, while the others stay at
		// depth 0.
		Assert.Equal(GameScenes.AreaSelected, MapTests.ColorOf(MapTests.AreaOf(map, 1)));
		Assert.Equal(1, MapTests.AreaOf(map, 1).GetComponentInChildren<UISprite>().depth);
		Assert.Equal(0, MapTests.AreaOf(map, 3).GetComponentInChildren<UISprite>().depth);
		// Stepping backward from area 1 wraps to the end of the list, area 3.
		areas.OnSelectBackward();
		Assert.Equal(3, areas.GetNowSelectedArea().areaID);

		// With tap selection locked, tapping area 4 neither changes the selection nor opens the
		// info window.
		areas.LockTapSelect = true;
		areas.OnSelectByAreaID(MapTests.AreaOf(map, 4));
		Assert.Equal(3, areas.GetNowSelectedArea().areaID);
		Assert.False(Get<AreaInfoWindow>(map, "areaInfoWIndow").IsOpen);
	}

	[Fact]
	public void TheFirstLostBattleShowsTheLossDialogOnceTheResultHasOpened()
	{
		// A 1 kg cat attacking area 1 loses, as in the battle theory above.
		MapController map = MapTests.StartMap(1f);
		UICamera.Press(Get<UIButton>(MapTests.AreaOf(map, 1), "button").gameObject);
		EngineHost.Frame();
		UICamera.Press(Get<UIButton>(Get<AreaInfoWindow>(map, "areaInfoWIndow"), "areaActionButton").gameObject);
		ResultWindow result = MapTests.Fight(map);
		Assert.Equal("battle_tx_lose", Get<UISprite>(result, "resultSprite").spriteName);
		// The loss dialog is not there as soon as the result opens. It appears after a further 1.1
		// seconds.
		Assert.Null(Find<CommonDialog>());

		EngineHost.RunFor(1.1f);
		Assert.Equal(Game.GetText("loseDialogTitle"), Get<UILabel>(Find<CommonDialog>(), "titleLabel").text);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void RetryingAHeavierEnemyLeftMidBattleAsksFirst()
	{
		MapController map = MapTests.StartMap(1f);
		// Recording a battle at area 1 before the attack makes the next attack there a retry,
		// which asks for confirmation first.
		Game.Battle.SetBattleData(Game.Enemy.GetData(1), 1);
		UICamera.Press(Get<UIButton>(MapTests.AreaOf(map, 1), "button").gameObject);
		EngineHost.Frame();
		UIButton attack = Get<UIButton>(Get<AreaInfoWindow>(map, "areaInfoWIndow"), "areaActionButton");

		UICamera.Press(attack.gameObject);
		var dialog = Find<CommonDialog>();
		Assert.Equal(Game.GetText("confirmBattleMessage"), Get<UILabel>(dialog, "textLabel").text);
		// The left button cancels: the dialog closes and no battle window opens. The right button,
		// after a second attack press, starts the battle.
		UICamera.Press(Get<UIButton>(dialog, "leftButton").gameObject);
		Assert.False(dialog.gameObject.activeSelf);
		Assert.False(Get<BattleWindow>(map, "battleWindow").gameObject.activeSelf);
		UICamera.Press(attack.gameObject);
		UICamera.Press(Get<UIButton>(dialog, "rightButton").gameObject);
		Assert.True(Get<BattleWindow>(map, "battleWindow").gameObject.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}
}
