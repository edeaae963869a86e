// Stand-in for the social platform SDK's facade: a plain sign-in and ad service with no network.
// It keeps the session flag, records the documents and community screens opened, and keeps the
// ad handlers so the host can tap or dismiss the ads.
using System;
using System.Collections.Generic;
using Mobage.Ad;

public static class MobageSDKFacade
{
	public enum MBG_DOCUMENT_TYPE
	{
		MBG_AGREEMENT_LITE,
		MBG_TOS,
		HELP
	}

	public static bool HasLoginSession { get; set; }
	public static readonly List<MBG_DOCUMENT_TYPE> OpenedDocuments = new List<MBG_DOCUMENT_TYPE>();
	public static int CommunityUIShown { get; private set; }

	public static bool AdPopupShowing { get; private set; }
	public static FrameId AdPopupFrame { get; private set; }
	public static bool IconListVisible { get; private set; }
	public static IconListView.BannerPosition IconListPosition { get; private set; }

	static EventHandler popupTap;
	static EventHandler popupDismiss;
	static EventHandler iconTap;

	// A completed login is also sent to the scene's listener object, as the SDK's native side does.
	public static void CheckLoginStatus(Action onComplete)
	{
		HasLoginSession = true;
		UnityEngine.GameObject listener = UnityEngine.GameObject.Find("OnMobageLogin");
		if (listener != null) listener.SendMessage("OnMobageLoginComplete");
		onComplete();
	}

	public static void ShowLogoutDialog()
	{
		HasLoginSession = false;
	}

	public static void OpenDocument(MBG_DOCUMENT_TYPE type)
	{
		OpenedDocuments.Add(type);
	}

	public static void ShowCommunityUI()
	{
		CommunityUIShown++;
	}

	public static void ShowAdPopupDialog(FrameId frameId, EventHandler onTap, EventHandler onDismiss)
	{
		AdPopupShowing = true;
		AdPopupFrame = frameId;
		popupTap = onTap;
		popupDismiss = onDismiss;
	}

	public static void ShowAdIconListView(IconListView.BannerPosition position, EventHandler onTap)
	{
		IconListVisible = true;
		IconListPosition = position;
		iconTap = onTap;
	}

	public static void HideAdIconListView()
	{
		IconListVisible = false;
	}

	// Host: the player taps the open popup; it closes and its tap handler runs.
	public static void TapAd()
	{
		if (!AdPopupShowing)
		{
			return;
		}
		AdPopupShowing = false;
		popupTap(null, EventArgs.Empty);
	}

	// Host: the player closes the open popup; its dismiss handler runs.
	public static void DismissAd()
	{
		if (!AdPopupShowing)
		{
			return;
		}
		AdPopupShowing = false;
		popupDismiss(null, EventArgs.Empty);
	}

	// Host: the player taps an icon of the visible icon list.
	public static void TapAdIcon()
	{
		if (IconListVisible)
		{
			iconTap(null, EventArgs.Empty);
		}
	}

	// Host: back to a fresh start (no session, nothing opened or shown).
	public static void Reset()
	{
		HasLoginSession = false;
		OpenedDocuments.Clear();
		CommunityUIShown = 0;
		AdPopupShowing = false;
		IconListVisible = false;
		popupTap = popupDismiss = iconTap = null;
	}
}
