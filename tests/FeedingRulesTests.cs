// The rules the feeding jobs rest on: food, facilities, plate, the cat's size, combos, lucky kibble, strength.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class FeedingRulesTests : GameTest
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts from its own fresh cat.
	/// </summary>
	public FeedingRulesTests() { StartWithNewCat(); }

	/// <summary>
	/// Reaches the save data through the model's member named UserData, so a test can set
	/// timestamps, weight and probabilities directly.
	/// </summary>
	static UserData Data { get { return Get<UserDataRapper>(GameModel.Instance, "UserData").userData; } }

	static void ProducedFor(double seconds)
	{
		// Moves the last production time back by the given seconds, in the format the save holds,
		// so the next ProduceFood sees that much time gone; at 3 per second, ProducedFor(10)
		// yields 30.
		Data.lastFoodProduceTime = DateTime.Now.AddSeconds(-seconds).ToString("yyyy/MM/dd HH:mm:ss.ffff");
	}

	[Fact]
	public void FoodIsCappedConsumedAndMadeOverTimeSplitOverFacilities()
	{
		FoodModel food = GameModel.Instance.Food;
		// A new cat has no facilities, and its time to full is then 0 rather than endless.
		Assert.Equal(0UL, food.GetTimeToFull());
		// AddFoods returns what was really stored: all 90 fit under the limit of 100, and of 25
		// only 10 fit.
		Assert.Equal(90UL, food.AddFoods(90));
		Assert.Equal(10UL, food.AddFoods(25));
		Assert.True(food.IsFoodLimit());
		Assert.Equal(100UL, food.TotalFood);
		// ConsumeFoods also returns what it could take: 150 asked, 100 held.
		Assert.Equal(100UL, food.ConsumeFoods(150));
		food.AddFoods(80);
		// Lowering the limit below the stock trims the stock: 80 held, limit 50, stock 50.
		food.UpdateFoodLimit(50);
		Assert.Equal(50UL, food.NowFood);
		// A huge limit is held at Constants.MaxKariKariLimit; the limit then goes back to 100 and
		// the stock is emptied, so the steps below start from 0 of 100.
		food.UpdateFoodLimit(ulong.MaxValue);
		Assert.Equal(Constants.MaxKariKariLimit, food.FoodLimit);
		food.UpdateFoodLimit(100);
		food.ConsumeFoods(50);

		// Two levels of facility 1 at 0.5 per second and one of facility 2 at 2 per second make 3
		// per second; 100 to fill at that rate is 33.3, rounded up to 34 seconds.
		foreach (int id in new[] { 1, 1, 2 }) GameModel.Instance.Facility.PurchaseFacility(id);
		Assert.Equal(34UL, food.GetTimeToFull());
		ProducedFor(10);
		// Ten seconds at 3 per second make 30, of which facility 1 made 10; the 0 from the call
		// right after shows production counts from the last call.
		Assert.Equal(30UL, food.ProduceFood());
		Assert.Equal(10UL, GameModel.Instance.Facility.GetTotalProducedFood(1));
		Assert.Equal(30.0, Data.facilityItems.Sum(x => x.producedFood), 6);
		Assert.Equal(0UL, food.ProduceFood());

		// With 90 held, only 10 of the 30 made fit; the checks expect all 10 booked to facility 1
		// (10 to 20) and the sum to grow by 10, and a full stock has no time left to fill.
		food.AddFoods(60);
		ProducedFor(10);
		Assert.Equal(10UL, food.ProduceFood());
		Assert.Equal(20UL, GameModel.Instance.Facility.GetTotalProducedFood(1));
		Assert.Equal(40.0, Data.facilityItems.Sum(x => x.producedFood), 6);
		Assert.Equal(0UL, food.GetTimeToFull());
	}

	[Fact]
	public void FacilityCostsGrowByLevelUpToTheCapPurchasesRaiseTheRateAndDebugSellLowersIt()
	{
		FacilityModel facility = GameModel.Instance.Facility;
		// Facility 1 starts at 20 and an unknown id costs 0; each level adds 3 here (20, 23, 26),
		// and each purchase also raises the plate a level (1 to 2 to 3).
		Assert.Equal(20UL, facility.GetBuyCost(1));
		Assert.Equal(0UL, facility.GetBuyCost(99));
		facility.PurchaseFacility(1);
		Assert.Equal(23UL, facility.GetBuyCost(1));
		Assert.Equal(2, GameModel.Instance.Plate.GetNowLevel());
		facility.PurchaseFacility(1);
		Assert.Equal(26UL, facility.GetBuyCost(1));
		Assert.Equal(1f, GameModel.Instance.Food.FoodProduceSpeed);
		Assert.Equal(3, GameModel.Instance.Plate.GetNowLevel());
		// Forcing facility 8 to level 40 puts its cost at the cap, Constants.MaxKariKariLimit.
		facility.PurchaseFacility(8);
		facility.GetFacilityData(8).level = 40;
		Assert.Equal(Constants.MaxKariKariLimit, facility.GetBuyCost(8));

		// Selling takes one level off; removing facility 8's record by hand leaves only facility
		// 1, so its one remaining level gives 0.5 per second.
		facility.SellFacility(8);
		Assert.Equal(39, facility.GetFacilityData(8).level);
		Data.facilityItems.Remove(facility.GetFacilityData(8));
		facility.SellFacility(1);
		Assert.Equal(0.5f, GameModel.Instance.Food.FoodProduceSpeed);
		// Selling the last level drops the record, and the price returns to the first-level 20.
		facility.SellFacility(1);
		Assert.Null(facility.GetFacilityData(1));
		Assert.Equal(20UL, facility.GetBuyCost(1));
		facility.PurchaseFacility(1);
		// Outside a debug build selling does nothing, so the level stays at 1.
		EngineHost.IsDebugBuild = false;
		facility.SellFacility(1);
		Assert.Equal(1, facility.GetFacilityData(1).level);
	}

	[Fact]
	public void PlateLevelsUpToTheLastMasterRowAndItsDebugSetIsClamped()
	{
		PlateModel plate = GameModel.Instance.Plate;
		// Level 1 eats 20 and level 2 eats 40; a level with no master row gives 0.
		Assert.Equal(20UL, plate.GetNowEatFoodMax());
		plate.LevelUp();
		Assert.Equal(40UL, plate.GetNowEatFoodMax());
		Assert.Equal(0UL, plate.GetLevelEatFoodMax(99));
		// A negative debug level leaves the level at 2, a level past the table goes to the top,
		// and LevelUp at the top stays there.
		plate.SetSpecificLevel(-1);
		Assert.Equal(2, plate.GetNowLevel());
		plate.SetSpecificLevel(50);
		Assert.True(plate.IsMaxLevel());
		plate.LevelUp();
		Assert.Equal(plate.GetMaxLevel(), plate.GetNowLevel());
		// Outside a debug build SetSpecificLevel is ignored, so asking for 1 keeps the top level.
		EngineHost.IsDebugBuild = false;
		plate.SetSpecificLevel(1);
		Assert.Equal(plate.GetMaxLevel(), plate.GetNowLevel());
	}

	[Theory]
	[InlineData(0f, 0, 200, 160)]
	[InlineData(3.3f, 0, 268, 214)]
	[InlineData(22f, 1, 370, 296)]
	[InlineData(500f, 2, 500, 400)]
	public void TheCatsSizeLevelAndImageFollowItsWeight(float gain, int level, int width, int height)
	{
		MyNekoModel neko = GameModel.Instance.MyNeko;
		// The gain is followed by a loss and a regain of 1; the expected maximum of 3 + gain shows
		// a new cat weighs 3 and the maximum keeps the peak.
		neko.AddNekoWeight(gain);
		neko.AddNekoWeight(-1f);
		neko.AddNekoWeight(1f);
		Assert.Equal(level, neko.GetNowSizeLevel());
		// In every row the height base is four fifths of the width: 268 x 0.8 = 214.4, kept as
		// 214.
		Assert.Equal(width, neko.GetWidthBase());
		Assert.Equal(height, neko.GetHeightBase());
		Assert.Equal(3f + gain, GameModel.Instance.User.MaximumWeight, 4);
	}

	[Fact]
	public void CombosCountTapsWithinHalfASecondGiveBonusesEveryTwentiethAndStopAt999()
	{
		// Time moves only through EngineHost.Frame, so the gaps between taps are exact: 0.3 s
		// keeps the combo and shows the label, and 0.6 s lets it lapse at the next UpdateCombo.
		var combo = SceneBuilder.Make<Combo>();
		combo.Initialize();
		UILabel label = Get<UILabel>(combo, "comboLabel"), bonus = Get<UILabel>(combo, "bonusLabel");
		EngineHost.Frame(1f);
		// A single tap is not shown as a combo; the label needs a second tap.
		combo.AddCombo();
		Assert.False(label.gameObject.activeSelf);
		EngineHost.Frame(0.3f);
		combo.AddCombo();
		Assert.True(label.gameObject.activeSelf);
		EngineHost.Frame(0.6f);
		combo.UpdateCombo();
		Assert.False(label.gameObject.activeSelf);
		// After the lapse the next tap starts again at 1; nineteen more at 0.1 s make 20, a bonus,
		// and the 21st is not one.
		combo.AddCombo();
		Assert.Equal(1UL, combo.GetComboBonus());
		for (int tap = 1; tap < 20; tap++) { EngineHost.Frame(0.1f); combo.AddCombo(); }
		Assert.True(combo.isComboBonus());
		combo.AddCombo();
		Assert.False(combo.isComboBonus());

		// The bonus label stays up through 100 frames of 0.01 s, one second, and is gone after 101
		// more, with taps keeping the combo alive the whole time.
		combo.ShowBonusLabel(20);
		for (int frame = 0; frame < 100; frame++) { EngineHost.Frame(0.01f); combo.AddCombo(); combo.UpdateCombo(); }
		Assert.True(bonus.gameObject.activeSelf);
		for (int frame = 0; frame < 101; frame++) { EngineHost.Frame(0.01f); combo.AddCombo(); combo.UpdateCombo(); }
		Assert.False(bonus.gameObject.activeSelf);

		// From 998 one tap reaches the cap of 999, which counts as a bonus though it is not a
		// multiple of 20, and further taps stay at 999.
		EngineHost.Set(combo, "comboCount", 998UL);
		combo.AddCombo();
		Assert.True(combo.isComboBonus());
		combo.AddCombo();
		Assert.Equal(999UL, combo.GetComboBonus());
	}

	[Fact]
	public void KibbleAppearsByChanceAfterItsSpanAndAPlateRewardAtTheLastPlateIsAMiss()
	{
		UserModel user = GameModel.Instance.User;
		// At 100 percent a scene start always wins, and a negative combo chance never does.
		Data.FortuneWinProbablity = 100f;
		Data.FortuneWinProbablityByCombo = -1f;
		Assert.True(user.CheckFortuneWinOnSceneStart());
		Assert.False(user.CheckFortuneWinOnCombo());
		// A fixed seed makes the 200 draws repeatable, and among them is a plate-level reward.
		UnityEngine.Random.InitState(5);
		var drawn = Enumerable.Range(0, 200).Select(i => user.PullFortune()).ToList();
		Assert.Contains(drawn, x => x.Type == (int)FortuneType.Plus_PlateLevel);
		// Straight after a win, the scene-start check fails even at 100 percent.
		Assert.False(user.CheckFortuneWinOnSceneStart());

		// At the last plate level no draw is a plate-level reward, and some draws carry a miss
		// (ForMiss not 0) instead.
		GameModel.Instance.Plate.SetSpecificLevel(GameModel.Instance.Plate.GetMaxLevel());
		drawn = Enumerable.Range(0, 200).Select(i => user.PullFortune()).ToList();
		Assert.DoesNotContain(drawn, x => x.Type == (int)FortuneType.Plus_PlateLevel);
		Assert.Contains(drawn, x => x.ForMiss != 0);
	}

	[Fact]
	public void EachKibbleRewardIsAppliedAndCounted()
	{
		// Every reward is applied once and reward 4 a second time; the totals check each reward's
		// effect, and the counts are kept per id: 2 for id 4, 1 for id 5.
		foreach (FortuneMasterData reward in GameModel.Instance.FortuneMaster.Data) GameModel.Instance.User.AddFortuneItem(reward);
		GameModel.Instance.User.AddFortuneItem(GameModel.Instance.FortuneMaster.GetData(4));
		Assert.Equal(50UL, GameModel.Instance.Food.NowFood);
		Assert.Equal(110UL, GameModel.Instance.Food.FoodLimit);
		Assert.Equal(2, GameModel.Instance.Plate.GetNowLevel());
		Assert.Equal(3, GameModel.Instance.Food.OneClickFood);
		Assert.Equal(2, Data.fortuneItems.Find(x => x.id == 4).num);
		Assert.Equal(1, Data.fortuneItems.Find(x => x.id == 5).num);
	}

	[Theory]
	[InlineData(79f, 100f, StrengthDifferenceType.AlwaysLose)]
	[InlineData(80f, 100f, StrengthDifferenceType.MaybeLose)]
	[InlineData(99.9f, 100f, StrengthDifferenceType.MaybeLose)]
	[InlineData(100f, 100f, StrengthDifferenceType.MaybeWin)]
	[InlineData(120f, 100f, StrengthDifferenceType.AlwaysWin)]
	[InlineData(5000f, 1f, StrengthDifferenceType.AlwaysWin)]
	public void StrengthDifferenceIsTheRangeOfMyWeightOverTheEnemys(float mine, float enemy, StrengthDifferenceType expected)
	{
		// The rows mark the bounds of my weight over the enemy's: below 0.8 always lose, from 0.8
		// to under 1 maybe lose, at 1 maybe win, and at 1.2 and above always win, even at 5000 to
		// 1.
		Assert.Equal(expected, GameModel.Instance.StrengthDefferenceMaster.GetDifferenceType(mine, enemy));
	}

	[Theory]
	[InlineData(0.4f, null)]
	[InlineData(0.5f, "nekoCommentHalfConfident")]
	[InlineData(0.6f, "nekoCommentMoreConfident")]
	[InlineData(0.75f, "nekoCommentVeryConfident")]
	[InlineData(1f, "nekoCommentAlwaysWin")]
	public void TheThoughtBalloonSpeaksByConfidence(float confidence, string key)
	{
		var balloon = SceneBuilder.Make<MyNekoThoughtBalloon>();
		balloon.Initialize();
		// At 0.4 the balloon shows no text and does not open; 0.5, 0.6, 0.75 and 1 each give their
		// own comment and open it.
		balloon.Open(confidence);
		Assert.Equal(key == null ? "" : GameModel.Instance.GetText(key), Get<UILabel>(balloon, "commentText").text);
		Assert.Equal(key != null, Get<Animator>(balloon, "animator").GetCurrentAnimatorStateInfo(0).IsName("open"));
	}
}
