// Stand-in for NGUI's UIInput: the text box's value, onValidate applied to each typed character, Submit running
// onSubmit, selection. Type is the host's keyboard.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate char OnValidate(string text, int charIndex, char addedChar);

	public string value = "";
	public OnValidate onValidate;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public bool isSelected;

	public void Submit() { EventDelegate.Execute(onSubmit); }

	public void OnDeselectEvent() { isSelected = false; }

	// Host API: the player selects the box and types text; a character the validator turns into '\0' is dropped.
	public void Type(string text)
	{
		isSelected = true;
		foreach (char c in text)
		{
			char added = onValidate != null ? onValidate(value, value.Length, c) : c;
			if (added != '\0') value += added;
		}
	}
}
