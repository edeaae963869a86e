/*
 * Shows the name-entry prompt: Start fills the limit and prompt labels with localized text, and
 * FadeIn plays the alpha tweens of both labels and the text box forward.
 */
using UnityEngine;

public class EnterNameArea : MonoBehaviour {

	[SerializeField]
	UILabel limitStringLabel;
	
	[SerializeField]
	UILabel nameSettingLabel;
	
	[SerializeField]
	GameObject uiTextBox;

	[SerializeField]
	TweenAlpha limitStringLabelTween;

	[SerializeField]
	TweenAlpha nameSettingLabelTween;
	
	[SerializeField]
	TweenAlpha uiTextBoxTween;

	void Start ()
	{
		limitStringLabel.text = LocalizationManager.GetText("limitStringText");
		nameSettingLabel.text = LocalizationManager.GetText("nameSettingText");
	}

	public void FadeIn()
	{
		limitStringLabelTween.Play (true);
		nameSettingLabelTween.Play (true);
		uiTextBoxTween.Play (true);
	}
}
