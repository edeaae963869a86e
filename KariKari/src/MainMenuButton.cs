/*
 * A main-menu entry that shows buttonName as its label and loads nextScene through SceneManager
 * when clicked; MainMenu turns its click and scale effects on or off.
 */
using UnityEngine;

public class MainMenuButton : MonoBehaviour {
	[SerializeField] public string nextScene;
	[SerializeField] public float selectedScale;
	[SerializeField] public string buttonName;

	/// <summary>
	/// 이 메서드는 오직 MainMenu 에서만 실행됩니다.
	/// </summary>
	public void Initialize() {
		UIButton button = GetComponentInChildren<UIButton>();
		// Delegates add up, so each extra Initialize call adds one more scene load per click.
		button.onClick.Add(new EventDelegate(OnButtonClicked));
		UILabel label = GetComponentInChildren<UILabel>();
		label.text = buttonName;
	}

	public void DisableButton() {
		GetComponentInChildren<UIButton>().enabled = false;
		GetComponentInChildren<UIButtonScale>().enabled = false;
	}

	public void EnableButton() {
		GetComponentInChildren<UIButton>().enabled = true;
		GetComponentInChildren<UIButtonScale>().enabled = true;
	}

	void OnButtonClicked() {
		SceneManager.GoToScene(nextScene);
	}
}
