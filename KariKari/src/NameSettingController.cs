/*
 * Runs the first-play naming scene: it sets up food visuals, localized labels, a fixed-size cat
 * preview, music and the intro story, and wires up the start button and the text box. A name that
 * is empty after trimming brings up a warning dialog. Any other name, or the default name picked
 * from the error dialog, goes through OnSubmitSuccess, which creates user data, stores the name
 * and moves to the main scene.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NameSettingController : MonoBehaviour {
	[SerializeField]
	UILabel LimitStringLabel;
	
	[SerializeField]
	UILabel NameSettingLabel;

	[SerializeField]
	StoryPlayer Story;
	
	[SerializeField]
	UIButton StartButton;

	[SerializeField]
	UILabel StartButtonLabel;
	
	[SerializeField]
	UIInput NameSettingTextBox;
	
	[SerializeField]
	UILabel TitleText;
	
	[SerializeField]
	FoodFactory foodFactory;
	
	[SerializeField]
	MyNeko myneko;

	[SerializeField]
	int myNekoFixSizeWidth = 200;

	[SerializeField]
	int myNekoFixSizeHeight = 200;

	[SerializeField]
	int nameCharactorLimit;
	
	[SerializeField]
	TextAsset iOSEmojiData;
	
	void Start () {
			
		// フードファクトリーを初期化
		foodFactory.Initialize();
		
		// ニックネーム決定
		TitleText.text = LocalizationManager.Get("nameSettingTitle");
		LimitStringLabel.text = LocalizationManager.GetText("limitStringText");
		NameSettingLabel.text = LocalizationManager.GetText("nameSettingText");
		StartButtonLabel.text = LocalizationManager.GetText("start");
		// The trimmed value is written back to the box, so the saved name has no leading or
		// trailing spaces.
		StartButton.onClick.Add(new EventDelegate(delegate() {
					
			AudioManager.Instance.PlayDecideStrong ();
				
			// ハンドルネームの検証（入れてない、空白だけ）
			NameSettingTextBox.value = NameSettingTextBox.value.Trim ();
			if (String.IsNullOrEmpty(NameSettingTextBox.value)) {
						
				GameModel.Instance.ShowDialog(
					LocalizationManager.Get ("nameSettingWarningTitle"),
					LocalizationManager.Get ("nameSettingWarning"),
					new CommonDialog.ButtonInfo(LocalizationManager.Get ("close"), null), null);
			} else {
						
				OnSubmitSuccess ();
			}
		}));

		// ネコの描画エリアを初期化
		myneko.Initialize (myNekoFixSizeWidth, myNekoFixSizeHeight, false);
		
		AudioManager.Instance.PlayMainBGM();
		
		Story.PlayStory ();

		NameSettingTextBox.onValidate = OnValidateNameTextBox;
	}


	#region 送信後の処理
	
	// お待ちください
	private void OnSubmitWait()
	{
		GameModel.Instance.ShowDialog(LocalizationManager.Get("pleaseWaitTitle"), LocalizationManager.Get("pleaseWaitMessage"), null, null);
	}
	
	// 不正な名前
	void OnSubmitInvalid()
	{
		GameModel.Instance.ShowDialog(LocalizationManager.Get("invalidNameTitle"), LocalizationManager.Get("invalidNameMessage"),
			new CommonDialog.ButtonInfo(LocalizationManager.Get("close"), null), null);
	}
	
	// その他のエラー
	private void OnSubmitOtherError(MobageError err)
	{
		// Proceed stores the localized default name and continues; retry passes no callback.
		GameModel.Instance.ShowDialog(LocalizationManager.Get("otherErrorTitle"), LocalizationManager.Get("otherErrorMessage"),
			new CommonDialog.ButtonInfo(LocalizationManager.Get ("nameProceedTama"), SubmitTama),
			new CommonDialog.ButtonInfo(LocalizationManager.Get ("retry"), null));
	}

	void SubmitTama ()
	{
		NameSettingTextBox.value = LocalizationManager.Get ("myNekoDefaultName");
		
		OnSubmitSuccess ();
	}

	// 成功
	private void OnSubmitSuccess()
	{
		GameModel.Instance.CreateUserData();
		GameModel.Instance.User.NekoName = NameSettingTextBox.value;
		GameModel.Instance.AutoInCurten(true, "KariKariScene");
	}
	#endregion

	
	/// <summary>
	/// The return value follows UIInput's validator contract: '\0' drops the typed character. A
	/// newline is not inserted but triggers a submit on a later frame. Other characters are refused
	/// once the text already holds nameCharactorLimit characters, so with a limit of 8 the ninth is
	/// dropped and a limit of 0 blocks all input.
	/// </summary>
	private char OnValidateNameTextBox (string text, int charIndex, char addedChar)
	{
        if (addedChar == '\n')
        {
            StartCoroutine(SubmitNameTextBox());
            return '\0';
        }

		// 文字数の上限を超えた場合
		if (text.Length >= nameCharactorLimit) {

			return '\0' ;
		}
		
		return addedChar ;
	}

    private IEnumerator SubmitNameTextBox()
    {
        // Waits until the end of the frame so that submit and deselect run outside the validation
        // callback.
        yield return new WaitForEndOfFrame();
        NameSettingTextBox.Submit();
        NameSettingTextBox.isSelected = false;
        NameSettingTextBox.OnDeselectEvent();
    }

	void Update ()
	{
		// 出現率2/10
		if (UnityEngine.Random.value > 0.8) {
			foodFactory.CreateFoodVisual ();
		}
	}
}
