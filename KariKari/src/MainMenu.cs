/*
 * On start, sets up every child MainMenuButton and enlarges and disables the one whose nextScene
 * matches the loaded scene.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	MainMenuButton[] buttons;
	[SerializeField]float selectedScale;

	void Start() {
		Initialize(Application.loadedLevelName);
	}

	void Initialize(string thisSceneName) {
		buttons = GetComponentsInChildren<MainMenuButton>();
		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].Initialize();
			if (buttons[i].nextScene == thisSceneName) {
				// Only x and y are scaled; z stays 1.
				buttons[i].gameObject.transform.localScale = new Vector3(selectedScale, selectedScale, 1);
				buttons[i].DisableButton();
			}
			else buttons[i].EnableButton();
		}
	}
}
