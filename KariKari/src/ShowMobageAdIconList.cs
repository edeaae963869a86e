/*
 * Shows the Mobage ad icon list as an overlay, logs icon-list analytics from the SDK callback, and
 * hides the list on request.
 */
using System;
using UnityEngine;
using Mobage.Ad;

public class ShowMobageAdIconList : MonoBehaviour
{
	public void Show()
	{
		MobageSDKFacade.ShowAdIconListView( IconListView.BannerPosition.Overlay, ( object sender, EventArgs e ) =>
				{
					GameModel.Instance.LogIconListAnalytics();
				} );
	}

	public void Hide()
	{
		MobageSDKFacade.HideAdIconListView();
	}
}
