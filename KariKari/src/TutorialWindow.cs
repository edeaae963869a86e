/*
 * Shows each numbered tutorial once, with an image and text looked up by its id, and plays open
 * and close animations alongside a fade. Initialize must run first: it wires the close button and
 * hides the window at once.
 */
using UnityEngine;

public class TutorialWindow : MonoBehaviour
{
	[SerializeField]
	private UILabel text;
	[SerializeField]
	private UI2DSprite image;
	[SerializeField]
	private UIButton button;
	[SerializeField]
	private UILabel buttonText;
	[SerializeField]
	private Animator animator;
	[SerializeField]
	private Fade fade;

	public void  Initialize ()
	{
		button.onClick.Add (new EventDelegate (() => {
			CloseIfIdle ();
		}));
		buttonText.text = GameModel.Instance.GetText ("tutoriWindowButton");
		Close (true);
	}

	public bool Open (int id)
	{
		// Ids already seen return false without touching the window.
		if (GameModel.Instance.User.IsTutorialEnded (id)) {
			return false;
		}
		fade.Open (false);
		image.sprite2D = Resources.Load<Sprite> ("Tutorial/tutorial_" + id);
		text.text = GameModel.Instance.GetText ("tutorial" + id);
		Resources.UnloadUnusedAssets ();

		animator.Play("open", 0, 0.0f);
		// The tutorial is marked as seen as soon as it opens, so it will not appear again whether
		// or not it is closed later.
		GameModel.Instance.User.SetTutorialEnded(id);
		AudioManager.Instance.PlayPopupOpen();
		return true;
	}

	private void CloseIfIdle ()
	{
		// Close時にアニメーションをしているのにClose処理をするとおかしくなるから
		if (animator.GetCurrentAnimatorStateInfo (0).IsName ("idle")) {
			GameModel.Instance.CloseTutorial ();
			AudioManager.Instance.PlayDecideNormal();
		}
	}

	public void Close (bool isFast = false)
	{
		// isFast plays the hide state for an instant close, as Initialize uses; otherwise the
		// close animation plays.
		if (isFast) {
			animator.Play("hide", 0, 0.0f);
		} else {
			animator.Play("close", 0, 0.0f);
		}
		fade.Close (isFast);
	}
}
