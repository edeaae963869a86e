/*
 * Builds Google Analytics event hits from fixed category, action and label text. Every factory
 * goes through SettingHelper, which returns null when no GoogleAnalytics instance exists, so
 * callers must check for null before sending.
 */
using UnityEngine;

public class GoogleAnalyticsEventHelper {
	public static GoogleAnalyticsEvent CreateShareEvent(string shareType, int presentId)
	{
		// The arguments are appended with no separator: type A and id 7 give ShareTypeA and
		// PresentId7, with 7 also as the value.
		return SettingHelper("Share", "ShareType" + shareType, "PresentId" + presentId.ToString(), presentId);
	}

	public static GoogleAnalyticsEvent CreateIconListTapEvent()
	{
		return SettingHelper("AdIconListTap", "TapAdIcon", "TapAdIcon", 0);
	}

	public static GoogleAnalyticsEvent CreatePopupTapEvent()
	{
		return SettingHelper("SuggestedGame", "TapSuggestedGame", "TapSuggestedGame", 0);
	}

	public static GoogleAnalyticsEvent CreatePopupDismissEvent()
	{
		return SettingHelper("SuggestedGame", "DismissSuggestedGame", "DismissSuggestedGame", 0);
	}

	public static GoogleAnalyticsEvent CreateBattleResultEvent(bool isWin, int areaId, int round, int weight)
	{
		// A win in area 5, round 2, weight 3400 gives action Win, label Round2::5 and value 3400.
		return SettingHelper("BattleResult", isWin ? "Win" : "Lose", "Round" + round.ToString() + "::" + areaId, weight);
	}

	public static GoogleAnalyticsEvent CreateMapCompleteWeightEvent(int round, int weight)
	{
		return SettingHelper("MapComplete", "CompleteRound" + round.ToString(), "Weight", weight);
	}

	public static GoogleAnalyticsEvent CreateMapCompleteKarikariEvent(int round, int eatenAmount)
	{
		return SettingHelper("MapComplete", "CompleteRound" + round.ToString(), "EatenKarikari", eatenAmount);
	}

	public static GoogleAnalyticsEvent CreateMapCompleteWinsEvent(int round, int wins)
	{
		// Wins and losses share the CompleteRoundRecord action, so only the label prefix tells
		// them apart.
		return SettingHelper("MapComplete", "CompleteRoundRecord" + round.ToString(), "Wins::" + wins.ToString(), wins);
	}

	public static GoogleAnalyticsEvent CreateMapCompleteLossesEvent(int round, int losses)
	{
		return SettingHelper("MapComplete", "CompleteRoundRecord" + round.ToString(), "Losses::" + losses.ToString(), losses);
	}

	public static GoogleAnalyticsEvent CreateMapCompleteTimeEvent(int round, int hours, int minutes)
	{
		// The value is total minutes: 2 hours 5 minutes gives label Time::2:5, with minutes not
		// zero-padded, and value 125.
		return SettingHelper("MapComplete", "CompleteRoundTime" + round.ToString(), "Time::" + hours.ToString() + ":" + minutes.ToString(), hours*60+minutes);
	}

	private static GoogleAnalyticsEvent SettingHelper(string category, string action, string label, int value)
	{
		if (GoogleAnalytics.instance)
		{
			GoogleAnalyticsEvent hitEvent = GoogleAnalytics.instance.MakeNewEvent();
			hitEvent.eventCategory = category;
			hitEvent.eventAction = action;
			hitEvent.eventLabel = label;
			hitEvent.eventValue = value;
			return hitEvent;
		}
		return null;
	}
}
