// Rules under J20 and J27: analytics event validity and formats, the helper's events, the slide switch, the settings model.
using UnityEngine;
using Xunit;

public class WindowRulesTests : GameTest
{
	/// <summary>
	/// In these rows, all-null fields are valid but give empty query text. Empty strings or a
	/// missing action are invalid and give no text. A value of -1 is invalid yet still formatted. A
	/// null label is valid and is written as an empty el.
	/// </summary>
	[Theory]
	[InlineData(null, null, null, 0, true, "")]
	[InlineData("", "", null, 0, false, "")]
	[InlineData("Cat", null, "L", 1, false, "")]
	[InlineData("Cat", "Act", "L", -1, false, "&ec=Cat&ea=Act&el=L&ev=-1")]
	[InlineData("Cat", "Act", null, 0, true, "&ec=Cat&ea=Act&el=&ev=0")]
	public void AnalyticsEventValidityAndQueryText(string category, string action, string label, int value, bool valid, string www)
	{
		var e = new GoogleAnalyticsEvent { eventCategory = category, eventAction = action, eventLabel = label, eventValue = value };
		Assert.Equal(valid, e.IsValid());
		Assert.Equal(www, e.ToWWW());
		// ToString joins the four fields with :: separators and prints nulls as nothing.
		Assert.Equal("Category:" + category + "::Action:" + action + "::Label:" + label + "::Value:" + value, e.ToString());
	}

	[Fact]
	public void HelperBuildsEachEventOnlyWithAnInstance()
	{
		// Without a GoogleAnalytics instance, the helper returns null instead of an event.
		Assert.Null(GoogleAnalyticsEventHelper.CreateIconListTapEvent());
		new GameObject("GoogleAnalytics").AddComponent<GoogleAnalytics>();

		Assert.Equal("&ec=Share&ea=ShareTypeA&el=PresentId7&ev=7", GoogleAnalyticsEventHelper.CreateShareEvent("A", 7).ToWWW());
		Assert.Equal("&ec=BattleResult&ea=Lose&el=Round1::3&ev=900", GoogleAnalyticsEventHelper.CreateBattleResultEvent(false, 3, 1, 900).ToWWW());
		Assert.Equal("&ec=MapComplete&ea=CompleteRound2&el=Weight&ev=5000", GoogleAnalyticsEventHelper.CreateMapCompleteWeightEvent(2, 5000).ToWWW());
		Assert.Equal("&ec=MapComplete&ea=CompleteRound2&el=EatenKarikari&ev=80", GoogleAnalyticsEventHelper.CreateMapCompleteKarikariEvent(2, 80).ToWWW());
		Assert.Equal("&ec=MapComplete&ea=CompleteRoundRecord2&el=Wins::9&ev=9", GoogleAnalyticsEventHelper.CreateMapCompleteWinsEvent(2, 9).ToWWW());
		Assert.Equal("&ec=MapComplete&ea=CompleteRoundRecord2&el=Losses::4&ev=4", GoogleAnalyticsEventHelper.CreateMapCompleteLossesEvent(2, 4).ToWWW());
		// The time event's value is the total in seconds, so 2 minutes 5 seconds gives 125, while
		// the label keeps 2:5 unpadded.
		Assert.Equal("&ec=MapComplete&ea=CompleteRoundTime2&el=Time::2:5&ev=125", GoogleAnalyticsEventHelper.CreateMapCompleteTimeEvent(2, 2, 5).ToWWW());
	}

	[Fact]
	public void InformationBarDropsThePendingSlideWhenItSwitchesTypeOrHides()
	{
		CommonObject common = StartWithNewCat();
		InformationBar bar = Get<InformationBar>(common, "informationBar");
		UILabel text = Get<UILabel>(bar, "informationText");
		var data = GameModel.Instance.InformationMaster.Data;
		// The slide pending for the map message must not fire after the switch to battle. 4.9 s
		// into battle the first battle message sits at rest, 1.3 s later the last battle message
		// shows, and it stays through the next 5.1 s.
		GameModel.Instance.ShowInformationBar("map");
		EngineHost.RunFor(5.2f);
		GameModel.Instance.ShowInformationBar("battle");
		EngineHost.RunFor(4.9f);
		Assert.Equal(data.Find(x => x.Type == "battle").Text, text.text);
		Assert.Equal(0f, text.transform.localPosition.y, 3);
		EngineHost.RunFor(1.3f);
		Assert.Equal(data.FindLast(x => x.Type == "battle").Text, text.text);
		EngineHost.RunFor(5.1f);
		Assert.Equal(data.FindLast(x => x.Type == "battle").Text, text.text);

		GameModel.Instance.ShowInformationBar("karikari");
		EngineHost.RunFor(5.2f);
		// Hiding also drops the pending slide, so after 7 s the text is still the first karikari
		// message.
		bar.HideInformationBar();
		EngineHost.RunFor(7f);
		Assert.Equal(data.Find(x => x.Type == "karikari").Text, text.text);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData(true, 0.3f, 0f, true)]
	[InlineData(true, 0.5f, 1f, false)]
	[InlineData(false, 0.49f, 0f, true)]
	[InlineData(false, 1f, 1f, false)]
	public void SlideButtonSnapsToTheNearerEndAndReports(bool start, float drag, float snapped, bool enabled)
	{
		// A scrollbar value of 0 means on, so starting on gives 0 and starting off gives 1. A drag
		// snaps to the nearer end, with 0.5 going to 1, and the new state is reported exactly
		// once.
		SlideButton slide = SceneBuilder.Make<SlideButton>();
		UIScrollBar bar = Get<UIScrollBar>(slide, "scrollBar");
		var reported = new System.Collections.Generic.List<bool>();
		slide.Initialize(start);
		Assert.Equal(start ? 0f : 1f, bar.value);
		slide.onChanged = reported.Add;

		bar.DragTo(drag);
		Assert.Equal(snapped, bar.value);
		Assert.Equal(new[] { enabled }, reported);
	}

	[Fact]
	public void SettingModelCountsAsOnWithoutDataAndStoresBothSwitches()
	{
		// A model over empty user data ignores both setters and reads both switches as on.
		var setting = new SettingModel(new UserDataRapper());
		setting.SetEnableSE(false);
		setting.SetEnableBGM(false);
		Assert.True(setting.isEnableBGM());
		Assert.True(setting.isEnableSE());

		StartWithNewCat();
		setting = GameModel.Instance.Setting;
		setting.SetEnableSE(false);
		setting.SetEnableBGM(false);
		Assert.False(setting.isEnableSE());
		Assert.False(setting.isEnableBGM());
		EngineHost.Played.Clear();
		// Turning music back on starts the main music right away.
		setting.SetEnableBGM(true);
		Assert.Equal(new[] { "MainBGM" }, EngineHost.Played);
	}
}
