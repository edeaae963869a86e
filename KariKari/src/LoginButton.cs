/*
 * Asks MobageSDKFacade to check login status and, when its callback runs, shows a login dialog and
 * hides this button along with the agreement object.
 */
using UnityEngine;

public class LoginButton : MonoBehaviour {

	[SerializeField]
	private Agreement agreement;

	public void LaunchLogin(){
		MobageSDKFacade.CheckLoginStatus (delegate() {
			ShowSuccessDialog();
		});
	}

	public void ShowSuccessDialog(){
		GameModel.Instance.ShowDialog(
			GameModel.Instance.GetText("LoginTitle"),
			GameModel.Instance.GetText("LoginMessage"),
			new CommonDialog.ButtonInfo(GameModel.Instance.GetText("ok"), null)
		);

		//selfと同亮 設定画面だった時の対応
		this.gameObject.SetActive(false);
		agreement.gameObject.SetActive (false);
	}
}
