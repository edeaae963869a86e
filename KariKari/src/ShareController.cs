/*
 * Grants the next share reward when the player shares a screenshot, and shows what that reward
 * will change. ShowShare records the user's present id, wires the share button and fills the
 * before/after labels from the next present's data. A click hides the UI and the Effect layer,
 * captures the screen in a coroutine, then restores the UI. It grants the reward through OnSuccess
 * at most once and hands the image to the share chooser. A reward is either plate levels (type 1)
 * or more food per tap (type 2).
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ShareController : MonoBehaviour
{
	/// <summary>
	/// Only Chooser is passed anywhere here; its name "Chooser" becomes the analytics share type
	/// through ToString in OnSuccess.
	/// </summary>
	private enum ShareType
	{
		Facebook = 1,
		Twitter = 2,
		LINE = 3,
		Chooser = 4
	};

	[SerializeField]
	private UIButton ShareButton;
	[SerializeField]
	private UILabel ShareButtonLabel;
	[SerializeField]
	private UILabel guidanceMessage;

	[SerializeField]
	private GameObject rightArrow;
	[SerializeField]
	private UILabel beforeValue;
	[SerializeField]
	private UILabel beforeUnit;
	[SerializeField]
	private UILabel afterValue;
	[SerializeField]
	private UILabel afterUnit;
	[SerializeField]
	private GameObject cover;
	[SerializeField]
	private GameObject uiComponents;
	[SerializeField]
	private GameObject nextButton;

	/// <summary>
	/// The user's present id as ShowShare saw it; OnSuccess grants nothing once the saved id has
	/// moved past this value.
	/// </summary>
	private int currentPresentId;
	/// <summary>
	/// Set by OnSuccess, so later clicks on this screen post the image again without calling it.
	/// </summary>
	private bool isReceivePresent;
	/// <summary>
	/// Relative name handed to the capture call; the coroutine deletes and polls for the file of
	/// this name under persistentDataPath.
	/// </summary>
	private string imageFilename = "image.png";

	//-------------------------------------------------------------
	// パブリック
	//-------------------------------------------------------------
	public void ShowShare (
	    string shareTitle,
	    string shareText)
	{

		string url = Constants.LandingURL;

		ShareButtonLabel.text = GameModel.Instance.GetText ("share");

		currentPresentId = GameModel.Instance.User.CurrentPresentId;

		// The click hides the UI first. The coroutine then invokes the action with the image path
		// once capture ends, so the reward is granted before the chooser opens.
		ShareButton.onClick.Add (new EventDelegate (() =>
		{
			    System.Action<string> action = texturePath =>
					{
						FinishScreenShot ();
						if (!isReceivePresent) {
							OnSuccess (ShareType.Chooser);
						}
						PostMessageSNS.PostMessage2Chooser (shareTitle, shareText, url, texturePath);
					};

					PrepareForScreenShot ();
					StartCoroutine ("CaptureScreenshot", action);
		}));

		// A null result means every present has been received, so the labels are hidden and only
		// the all-received message shows.
		PresentMasterData data = GameModel.Instance.PresentMaster.GetNextData (GameModel.Instance.User.CurrentPresentId);
		if (data == null) {
			guidanceMessage.text = LocalizationManager.Get ("PresentGuidanceAllItemGet");
			SetActivePresentLabel (false);
			return;
		}
		// Type 1 is a plate upgrade and type 2 is more food per tap, matching the cases in
		// OnSuccess; other types leave the labels as they are.
		switch (data.Type) {
		case 1:
			// False means the plate cannot grow by data.Value levels, so the guidance text is
			// cleared along with the labels.
			if (!ShowPlateSizeMessage (data)) {
				guidanceMessage.text = string.Empty;
				SetActivePresentLabel (false);
			}
			break;
		case 2:
			ShowTapKariKariMessage (data);
			break;
		default:
			break;
		}
	}

	public void DisableButton()
	{
		ShareButton.isEnabled = false;
	}

	//-------------------------------------------------------------
	// プライベート
	//-------------------------------------------------------------

	private bool ShowPlateSizeMessage (PresentMasterData data)
	{
		guidanceMessage.text = LocalizationManager.Get ("PresentGuidancePlate");

		// 現在のレベル + Value が存在するか確認する
		// 存在しない場合は、全部入手完了の文言を表示
		PlateMasterData nowSizeMaster = GameModel.Instance.PlateMaster.GetData (GameModel.Instance.Plate.GetNowLevel () + data.Value);
		// Example: plate level 3 and data.Value 2 look up level 5. The labels then show the
		// current food limit before the arrow and level 5's KariKariLimit after it, both in
		// data.Unit.
		if (nowSizeMaster != null) {
			beforeValue.text = GameModel.Instance.Plate.GetNowEatFoodMax ().ToString ();
			afterValue.text = nowSizeMaster.KariKariLimit.ToString ();
			beforeUnit.text = data.Unit;
			afterUnit.text = data.Unit;

			return true;
		}
		else {
			// そもそも全て解放済み。LocalizationManagerでPresentGuidanceAllItemGetの文言をSetして、
			// 正しくは、Labelは全て表示しないし、カリカリLimit、プレートといった文言も消す
			return false;
		}
	}

	private void ShowTapKariKariMessage (PresentMasterData data)
	{
		guidanceMessage.text = LocalizationManager.Get ("PresentGuidanceOneTapKariKari");
		beforeValue.text = GameModel.Instance.Food.OneClickFood.ToString ();
		// Example: 3 food per tap with data.Value 2 shows 3 before and 5 after, the same sum that
		// OnSuccess adds.
		afterValue.text = (GameModel.Instance.Food.OneClickFood + data.Value).ToString ();
		beforeUnit.text = data.Unit;
		afterUnit.text = data.Unit;
	}

	private void SetActivePresentLabel (bool isActive)
	{
		// The arrow and both value/unit pairs switch together, so no half of the before/after
		// comparison is left showing.
		rightArrow.SetActive (isActive);
		beforeValue.gameObject.SetActive (isActive);
		beforeUnit.gameObject.SetActive (isActive);
		afterValue.gameObject.SetActive (isActive);
		afterUnit.gameObject.SetActive (isActive);
	}

	private void OnSuccess (ShareType sharedType)
	{
		// Once the saved present id has moved past the snapshot taken in ShowShare, this screen's
		// reward was already granted, so a repeat call returns before granting or logging.
		if (currentPresentId != GameModel.Instance.User.CurrentPresentId) {
			Debug.Log ("OnSuccess called multiple times");
			return;
		}

		PresentMasterData data = GameModel.Instance.PresentMaster.GetNextData (GameModel.Instance.User.CurrentPresentId);

		if (data != null) {
			switch (data.Type) {
			case 1://Plate

				// Each LevelUp raises the plate by one level, so data.Value 2 calls it twice.
				for (int i = 0; i < data.Value; i++) {
					GameModel.Instance.Plate.LevelUp ();
				}

				GameModel.Instance.ShowDialog (
					LocalizationManager.Get ("Information"),
					LocalizationManager.Get ("InformationUpdatePlate"),
					new CommonDialog.ButtonInfo (LocalizationManager.Get ("close")),
					null);


				break;
			case 2://OneClick

				GameModel.Instance.Food.OneClickFood += data.Value;

				GameModel.Instance.ShowDialog (
					LocalizationManager.Get ("Information"),
					LocalizationManager.Get ("InformationTapUpdate"),
					new CommonDialog.ButtonInfo (LocalizationManager.Get ("close")),
					null);

				break;
			default:
				break;
			}
			// Advancing the id and saving keeps the reward, and makes the check at the top reject
			// repeat calls.
			GameModel.Instance.User.CurrentPresentId += 1;
			GameModel.Instance.Save ();
		}

		// Set even when no present is left, so the click action stops calling this method after
		// the first share.
		isReceivePresent = true;
		// Logs the id captured in ShowShare, not the advanced one.
		GameModel.Instance.LogShareAnalytics (sharedType.ToString (), currentPresentId);
	}

	#region PrepareScreenShot

	/// <summary>
	/// Hides the Effect layer, the UI root and the next button, and shows the cover, so they stay
	/// out of the capture; FinishScreenShot reverses each step.
	/// </summary>
	private void PrepareForScreenShot ()
	{
		// コルーチン使用のため、処理順序はこのコードのまま保障できない
		// この中の処理が終わるまで、それ以外の処理はできないことを想定
		ToggleTouchCamera (false);
		if (cover != null) {
			cover.SetActive (true);
		}
		if (nextButton != null) {
			nextButton.SetActive (false);
		}
		uiComponents.SetActive (false);
	}

	private void FinishScreenShot ()
	{
		ToggleTouchCamera (true);
		if (cover != null) {
			cover.SetActive (false);
		}
		if (nextButton != null) {
			nextButton.SetActive (true);
		}
		uiComponents.SetActive (true);
	}

	private void ToggleTouchCamera (bool isEnabled)
	{
		// ピクミンやタッチ演出の表示をOn/Offする
		if (Camera.main) {
			if (isEnabled) {
				Camera.main.cullingMask |= 1 << LayerMask.NameToLayer ("Effect");
			} else {
				Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer ("Effect"));
			}
		}
	}
	#endregion

	#region CaptureScreenshot
	private IEnumerator CaptureScreenshot (System.Action<string> onRendered)
	{
		// Deleting the earlier image first means the existence check below waits for the new
		// capture and does not pass on a stale file.
		File.Delete (Application.persistentDataPath + "/" + imageFilename);

		// 内部的な処理理由で、数フレームの待ちが存在する
		yield return new WaitForSeconds (0.1f);
		float timeout = 5.0f;
		Application.CaptureScreenshot (imageFilename);
		float time = 0;
		// Polls every 0.1 s until the file exists or 5 s have passed. The callback then runs with
		// the path whether or not the file appeared.
		while (!File.Exists (Application.persistentDataPath + "/" + imageFilename) && time < timeout) {
			time += 0.1f;
			yield return new WaitForSeconds (0.1f);
		}

		onRendered (Application.persistentDataPath + "/" + imageFilename);
	}
	#endregion
}
