// J20-J27: settings, the shared windows (information bar, tutorials, dialogs, review, ads) and platform services.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WindowTests : GameTest
{
	/// <summary>
	/// Presses the button held in the owner's private field of that name.
	/// </summary>
	static void Click(object owner, string button) { UICamera.Press(Get<UIButton>(owner, button).gameObject); }

	[Fact]
	public void SettingsSwitchSoundListStaffOpenPagesAndCloseUndoesOpening()
	{
		CommonObject common = StartWithNewCat();
		SettingOpenButton open = Get<SettingOpenButton>(common, "settingButton");
		var locks = new List<bool>();
		// Camera lock events are recorded to check that opening the settings locks the map camera
		// and closing unlocks it, giving true and then false.
		GameModel.Instance.Map.LockCameraEvent += locks.Add;
		GameModel.Instance.ShowInformationBar("karikari");
		EngineHost.Frame();

		Click(open, "uiButton");
		SettingWindow window = Get<SettingWindow>(open, "settingWindowInst");
		Assert.True(window.gameObject.activeSelf);
		Assert.True(MobageSDKFacade.IconListVisible);
		UITable table = Get<UITable>(Get<StaffRoll>(window, "staffRoll"), "ScrollTable");
		// The staff roll has one row per master entry, in master order.
		Assert.Equal(GameModel.Instance.StaffRollMaster.Data.Count, table.transform.childCount);
		Assert.Equal(GameModel.Instance.StaffRollMaster.Data[1].Name, Get<UILabel>(table.transform.GetChild(1).GetComponent<OneStaffRoll>(), "name").text);

		// Scrollbar values of 0.5 or more turn a switch off, so 0.8 and 0.7 mute music and
		// effects, and nothing plays while muted. Turning music on again at 0.2 plays the battle
		// music requested while muted, but not the win effect.
		Get<UIScrollBar>(Get<SlideButton>(window, "bgmSetting"), "scrollBar").DragTo(0.8f);
		Get<UIScrollBar>(Get<SlideButton>(window, "seSetting"), "scrollBar").DragTo(0.7f);
		Assert.False(GameModel.Instance.Setting.isEnableBGM());
		Assert.False(GameModel.Instance.Setting.isEnableSE());
		EngineHost.Played.Clear();
		AudioManager.Instance.PlayBattleBGM();
		AudioManager.Instance.PlayWin();
		Assert.Empty(EngineHost.Played);
		Get<UIScrollBar>(Get<SlideButton>(window, "bgmSetting"), "scrollBar").DragTo(0.2f);
		Assert.Equal(new[] { "BattleBGM" }, EngineHost.Played);

		// The community button opens the SDK's community view once, inquiry opens the HELP
		// document, and the privacy policy opens a URL containing privacy.
		Click(window, "mobageButton");
		Click(window, "inquiryButton");
		Click(window, "privacyPolicyButton");
		Assert.Equal(1, MobageSDKFacade.CommunityUIShown);
		Assert.Equal(new[] { MobageSDKFacade.MBG_DOCUMENT_TYPE.HELP }, MobageSDKFacade.OpenedDocuments);
		Assert.Contains("privacy", EngineHost.OpenedUrls[0]);

		// The debug button is the second child of the close button and takes its label from the
		// debug_button text.
		UIButton debug = Get<UIButton>(window, "closeButton").transform.GetChild(1).GetComponent<UIButton>();
		Assert.Equal(GameModel.Instance.GetText("debug_button"), debug.GetComponentInChildren<UILabel>().text);
		Click(window, "closeButton");
		Assert.False(window.gameObject.activeSelf);
		Assert.False(MobageSDKFacade.IconListVisible);
		Assert.Equal(new[] { true, false }, locks);

		// After the window is reopened, the debug button loads the debug scene.
		Click(open, "uiButton");
		UICamera.Press(debug.gameObject);
		RunUntilLoaded("DebugScene");
		Assert.Equal("DebugScene", Application.loadedLevelName);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void InformationBarShowsFirstMessageThenEachInTurnAndUnknownTypeClears()
	{
		CommonObject common = StartWithNewCat();
		UILabel text = Get<UILabel>(Get<InformationBar>(common, "informationBar"), "informationText");
		List<InformationMasterData> messages = GameModel.Instance.InformationMaster.Data.FindAll(x => x.Type == "karikari");

		// Each message shows for about six seconds: 5.7 s brings the second, 6 s more the third,
		// and 6.5 s more wraps round to the first, resting at y 0.
		GameModel.Instance.ShowInformationBar("karikari");
		Assert.Equal(messages[0].Text, text.text);
		EngineHost.RunFor(5.7f);
		Assert.Equal(messages[1].Text, text.text);
		EngineHost.RunFor(6f);
		Assert.Equal(messages[2].Text, text.text);
		EngineHost.RunFor(6.5f);
		Assert.Equal(messages[0].Text, text.text);
		Assert.Equal(0f, text.transform.localPosition.y, 3);

		// An unknown type has no messages, so the bar shows empty text.
		GameModel.Instance.ShowInformationBar("unknown");
		EngineHost.RunFor(1f);
		Assert.Equal("", text.text);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TutorialShowsOnceAndClosesWhenIdleTellingListeners()
	{
		CommonObject common = StartWithNewCat();
		TutorialWindow window = Get<TutorialWindow>(common, "tutorialWindow");
		Animator animator = Get<Animator>(window, "animator");
		int closed = 0;
		GameModel.Instance.TutorialClosed += () => closed++;

		// A tutorial shows only once: the first call marks it as ended, so the second returns
		// false.
		Assert.True(GameModel.Instance.ShowTutorial(0));
		Assert.False(GameModel.Instance.ShowTutorial(0));
		Assert.Equal(GameModel.Instance.GetText("tutorial0"), Get<UILabel>(window, "text").text);
		Assert.Equal("tutorial_0", Get<UI2DSprite>(window, "image").sprite2D.name);
		Assert.True(GameModel.Instance.User.IsTutorialEnded(0));

		// A click before the opening has run for 0.6 s is ignored. The next click closes the
		// window, plays close and tells listeners once.
		Click(window, "button");
		Assert.Equal(0, closed);
		EngineHost.RunFor(0.6f);
		Click(window, "button");
		Assert.Equal(1, closed);
		Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("close"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void DialogShowsTextsAndButtonsAndAClickClosesThenActs()
	{
		CommonObject common = StartWithNewCat();
		CommonDialog dialog = Get<CommonDialog>(common, "commonDialog");
		bool? openWhenActed = null;

		// The first button goes to the right slot and the second to the left, and the right
		// button's action runs only after the dialog has closed.
		GameModel.Instance.ShowDialog("Title", "Text", new CommonDialog.ButtonInfo("Yes", () => openWhenActed = dialog.gameObject.activeSelf),
			new CommonDialog.ButtonInfo("No"));
		Assert.True(dialog.gameObject.activeSelf);
		Assert.Equal("Title", Get<UILabel>(dialog, "titleLabel").text);
		Assert.Equal("Text", Get<UILabel>(dialog, "textLabel").text);
		Assert.Equal("Yes", Get<UILabel>(dialog, "rightButtonLabel").text);
		Assert.Equal("No", Get<UILabel>(dialog, "leftButtonLabel").text);
		Click(dialog, "rightButton");
		Assert.False(openWhenActed);

		// A dialog with no buttons hides both of them and has to be closed from code.
		GameModel.Instance.ShowDialog("Wait", "...", null);
		Assert.False(Get<UIButton>(dialog, "rightButton").gameObject.activeSelf);
		Assert.False(Get<UIButton>(dialog, "leftButton").gameObject.activeSelf);
		GameModel.Instance.CloseDialog();
		Assert.False(dialog.gameObject.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ReviewPromptWhenDueLaterInTwoDaysReviewNeverAgain()
	{
		CommonObject common = StartWithNewCat();
		CommonDialog dialog = Get<CommonDialog>(common, "commonDialog");
		// Two wins since the last popup make the review prompt due, and showing it resets the
		// count.
		GameModel.Instance.User.NumWinsSincePopup = 2;

		GameModel.Instance.CheckAndExecReviewPrompt();
		Assert.True(dialog.gameObject.activeSelf);
		Assert.Equal(GameModel.Instance.GetText("appreviewtitle"), Get<UILabel>(dialog, "titleLabel").text);
		Assert.Equal(0, GameModel.Instance.User.NumWinsSincePopup);
		// Choosing later stores a prompt time two days ahead, and no prompt shows before then.
		Click(dialog, "leftButton");
		DateTime next = DateTime.Parse(PlayerPrefs.GetString("TimeToPromptReview"));
		Assert.InRange(next, DateTime.Now.AddDays(2).AddMinutes(-1), DateTime.Now.AddDays(2));
		GameModel.Instance.CheckAndExecReviewPrompt();
		Assert.False(dialog.gameObject.activeSelf);

		// With the time moved into the past, the prompt returns. Choosing review opens the store
		// page with reviewId=0 and stops all further prompts.
		PlayerPrefs.SetString("TimeToPromptReview", DateTime.Now.AddMinutes(-1).ToString());
		GameModel.Instance.CheckAndExecReviewPrompt();
		Click(dialog, "rightButton");
		Assert.Equal(new[] { Constants.PlayStoreURL + "&reviewId=0" }, EngineHost.OpenedUrls);
		GameModel.Instance.CheckAndExecReviewPrompt();
		Assert.False(dialog.gameObject.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AdPopupAfterAWinAndIconListAreShownAndLogged()
	{
		StartWithNewCat();
		GoogleAnalytics ga = new GameObject("GoogleAnalytics").AddComponent<GoogleAnalytics>();

		// No popup appears without a win. One win shows it and resets the count.
		GameModel.Instance.CheckAndLaunchPopup();
		Assert.False(MobageSDKFacade.AdPopupShowing);
		GameModel.Instance.User.AddWin();
		GameModel.Instance.CheckAndLaunchPopup();
		Assert.True(MobageSDKFacade.AdPopupShowing);
		Assert.Equal(0, GameModel.Instance.User.NumWinsSincePopup);
		MobageSDKFacade.TapAd();
		GameModel.Instance.User.AddWin();
		GameModel.Instance.CheckAndLaunchPopup();
		MobageSDKFacade.DismissAd();

		GameModel.Instance.ShowMobageAdIconList();
		Assert.True(MobageSDKFacade.IconListVisible);
		MobageSDKFacade.TapAdIcon();
		GameModel.Instance.HideMobageAdIconList();
		Assert.False(MobageSDKFacade.IconListVisible);

		// Hits arrive in the order of the actions: the ad tap, the dismissal of the second popup,
		// then the icon tap.
		Assert.Equal(new[] {
			"t=event&dt=SuggestedGame&ec=SuggestedGame&ea=TapSuggestedGame&el=TapSuggestedGame&ev=0",
			"t=event&dt=SuggestedGame&ec=SuggestedGame&ea=DismissSuggestedGame&el=DismissSuggestedGame&ev=0",
			"t=event&dt=AdIconListTap&ec=AdIconListTap&ea=TapAdIcon&el=TapAdIcon&ev=0" }, ga.Hits);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void LoginShowsSuccessHidesButtonAndTermsAndTermsDocumentsOpen()
	{
		CommonObject common = StartWithNewCat();
		GameModel.Instance.ShowTitleScreen = true;
		KariKariController feeding = GameScenes.BuildFeeding();
		EngineHost.Frame();
		Agreement agreement = Get<Agreement>(feeding, "agreement");
		UIButton login = Get<UIButton>(feeding, "loginButton");
		// The agreement's two links open the light agreement and then the terms of service, in
		// child order.
		foreach (UIButton link in agreement.GetComponentsInChildren<UIButton>()) UICamera.Press(link.gameObject);
		Assert.Equal(new[] { MobageSDKFacade.MBG_DOCUMENT_TYPE.MBG_AGREEMENT_LITE, MobageSDKFacade.MBG_DOCUMENT_TYPE.MBG_TOS }, MobageSDKFacade.OpenedDocuments);

		// Logging in hides the login button and the agreement and shows the login message.
		UICamera.Press(login.gameObject);
		CommonDialog dialog = Get<CommonDialog>(common, "commonDialog");
		Assert.True(MobageSDKFacade.HasLoginSession);
		Assert.Equal(GameModel.Instance.GetText("LoginMessage"), Get<UILabel>(dialog, "textLabel").text);
		Assert.False(login.gameObject.activeSelf);
		Assert.False(agreement.gameObject.activeSelf);
		Assert.Contains(EngineHost.Logs, l => l.Contains("KariKari:OnMobageLoginComplete"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AnalyticsSentOnlyWhenAllowedAndAnInstanceExists()
	{
		StartWithNewCat();
		// This battle event is logged before the instance exists, so it is not sent, and it leaves
		// the log line checked below.
		GameModel.Instance.LogBattleAnalytics(true, 5, 2, 3400);
		GoogleAnalytics ga = new GameObject("GoogleAnalytics").AddComponent<GoogleAnalytics>();
		GameModel.Instance.LogBattleAnalytics(true, 5, 2, 3400);
		GameModel.Instance.LogSceneChangeAnalytics("MapScene");
		// Setting AllowGA to 0 stops both the share hit and the screen-view hit.
		PlayerPrefs.SetInt("AllowGA", 0);
		GameModel.Instance.LogShareAnalytics("A", 7);
		GameModel.Instance.LogSceneChangeAnalytics("KariKariScene");

		// The battle arguments give Win, a Round2::5 label and the value 3400.
		Assert.Equal(new[] { "t=event&dt=Battle&ec=BattleResult&ea=Win&el=Round2::5&ev=3400", "t=screenview&cd=MapScene" }, ga.Hits);
		Assert.Contains(EngineHost.Logs, l => l.Contains("GA count not log event: Battle"));
		Assert.Empty(EngineHost.Exceptions);
	}
}
