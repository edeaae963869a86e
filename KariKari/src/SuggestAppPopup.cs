/*
 * Opens the Mobage ad popup once the user's wins since the last popup reach NUM_WINS_FOR_POPUP. It
 * resets that count first and logs analytics when the player taps or dismisses the popup.
 */
using System;
using Mobage.Ad;
using UnityEngine;

public class SuggestAppPopup : MonoBehaviour
{

	[SerializeField]
	private const int NUM_WINS_FOR_POPUP = 1;
	[SerializeField]
	private const int POPUP_PROBABILITY = 80;

	public void CheckAndLaunchPopup()
	{
		if (IsShouldPopup()) {
			Debug.Log( "Launching AdPopup" );
			// The count is reset before the dialog opens, so it restarts whether the player taps
			// or dismisses.
			GameModel.Instance.User.NumWinsSincePopup = 0;
			MobageSDKFacade.ShowAdPopupDialog( FrameId.MainView, ( object sender, EventArgs e ) =>
					{
						// Popupに対してユーザが反応した時のコールバック
						GameModel.Instance.LogSuggestedGameTapAnalytics();
					}, ( object sender, EventArgs e ) =>
					{
						GameModel.Instance.LogSuggestedGameDismissAnalytics();
					} );
		}
	}

	private bool IsShouldPopup()
	{
		// With the threshold of 1, zero wins gives false and any win gives true.
		return GameModel.Instance.User.NumWinsSincePopup >= NUM_WINS_FOR_POPUP;
	}
}
