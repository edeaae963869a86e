/*
 * The shared message dialog. Show fills the title and text and shows a button for each given
 * ButtonInfo with its text; a press closes the dialog and then runs that button's action. With no
 * buttons it is a wait dialog that stays until Close.
 */
using System;
using UnityEngine;

public class CommonDialog : MonoBehaviour
{
	public class ButtonInfo
	{
		public string text;
		public Action action;

		public ButtonInfo(string text, Action action = null)
		{
			this.text = text;
			this.action = action;
		}
	}

	[SerializeField]
	private UILabel titleLabel;
	[SerializeField]
	private UILabel textLabel;
	[SerializeField]
	private UIButton rightButton;
	[SerializeField]
	private UILabel rightButtonLabel;
	[SerializeField]
	private UIButton leftButton;
	[SerializeField]
	private UILabel leftButtonLabel;

	private ButtonInfo rightInfo;
	private ButtonInfo leftInfo;

	void Awake()
	{
		rightButton.onClick.Add(new EventDelegate(() => OnButton(rightInfo)));
		leftButton.onClick.Add(new EventDelegate(() => OnButton(leftInfo)));
	}

	public void Show(string title, string text, ButtonInfo right, ButtonInfo left)
	{
		gameObject.SetActive(true);
		titleLabel.text = title;
		textLabel.text = text;
		rightInfo = right;
		leftInfo = left;
		SetButton(rightButton, rightButtonLabel, right);
		SetButton(leftButton, leftButtonLabel, left);
	}

	private void SetButton(UIButton button, UILabel label, ButtonInfo info)
	{
		button.gameObject.SetActive(info != null);
		if (info != null)
		{
			label.text = info.text;
		}
	}

	private void OnButton(ButtonInfo info)
	{
		Close();
		if (info.action != null)
		{
			info.action();
		}
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}
}
