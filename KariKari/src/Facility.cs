/*
 * Connects the facility icon list, the detail window, a fade overlay and an animator. A tapped
 * icon calls OpenWindow through icons.openDetailWindow, and the window's close button and purchase
 * callback lead back into CloseWindow and OnBuiedAction. Purchased facility ids are queued in
 * appearFacilityCharaList and passed to AppearChara only when the window closes with animation, so
 * visitors appear after everything has closed. Initialize must run first, since it wires these
 * delegates and forces the closed state.
 */
using UnityEngine;
using System.Collections.Generic;

public class Facility : MonoBehaviour
{
    // インスペクタより設定
	[SerializeField] private Fade fade;
	[SerializeField] private FacilityIconList icons;
	[SerializeField] private FacilityWindow window;
	[SerializeField] private Animator animator;

	public void Initialize()
	{
        transform.position = new Vector3(0, 0, 0);
		icons.Initialize();
		window.Initialize();

		// Puts the window, fade and animator straight into their closed, hidden state and empties
		// the visitor queue without calling AppearChara.
		CloseWindow(true);

		icons.openDetailWindow = OpenWindow;
		window.buttonClose.onClick.Add(new EventDelegate(OnCloseButton));
		window.SetOnBuiedAction(OnBuiedAction);
	}

	public void UpdateFacility()
	{
		icons.UpdateIcons();
	}

	private void OpenWindow(OneFacility targetFacility)
	{
		fade.Open(false);
		// Holds the icon list active while the window is open, so its timer cannot deactivate
		// icons underneath it.
		icons.KeepActive = true;

		if( !animator.GetCurrentAnimatorStateInfo(0).IsName("idle") ){
			animator.Play("open");
		}
		
		if (window.IsActive())
        {
            window.ChangeTarget(targetFacility);
			AudioManager.Instance.PlayDecideNormal();
        }
        else
        {
            window.Open(targetFacility);
			AudioManager.Instance.PlayPopupOpen();
        }
	}

    private void CloseWindow(bool isFast)
    {
        window.Close(isFast);
        if( ! isFast ){
            // 画面外にドラッグすると、アイコンを閉じられない事があるのでこれを適用したくない
            icons.KeepActive = false;
        }
        fade.Close(isFast);

        if (isFast)
        {
            animator.Play("hide");
        }
        else
        {
            // Skips the close animation when already hidden, so closing a closed window does not
            // replay it.
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("hide"))
            {
                animator.Play("close");
            }
        }

        if( ! isFast ){
            // isFast時は先に閉じた時に開く
            // isFast時は①チュートリアル終了時、②一度遊んだユーザ初回起動時にあたり、適切な挙動でない可能性が高い
            AppearNewCharactor();
        }
        else {
            appearFacilityCharaList.Clear();
        }
    }

	private void OnCloseButton()
	{
		CloseWindow(false);
		AudioManager.Instance.PlayPopupClose();
	}

    // 購入時に、初めて次のレベルのキャラクタが出現するかと、閉じるかを制御する
    private void OnBuiedAction(int facilityId)
    {
		appearFacilityCharaList.Add(facilityId);

        // はじめに設置した施設は「開いた瞬間だけ」見える、初めてじゃない場合はリストに入れたら訪問者が複数出現してしまう
        FacilityItem facility = GameModel.Instance.Facility.GetFacilityData(facilityId);
        // Level 1 after a purchase means a first build, so the window closes at once and the
        // queued visitor appears. For later levels the id stays queued until the player closes the
        // window, and buying the same facility twice queues it twice.
        if (facility != null && facility.level == 1)
        {
            CloseWindow(false);
        }

		AudioManager.Instance.PlayDecideStrong();
    }

    // 施設訪問者キャラクター

    private List<int> appearFacilityCharaList = new List<int>();

    // キャラクターアクション コールバック
    public System.Action<int, bool> AppearChara;

    private void AppearNewCharactor()
	{
        // 全てが閉じられてから、施設訪問者が出てくる
        if (AppearChara != null)
        {
            foreach (int id in appearFacilityCharaList)
            {
                AppearChara(id, false);
            }
        }
        // Cleared even when no callback is set, so queued ids never carry over to the next close.
        appearFacilityCharaList.Clear();	
	}
}
