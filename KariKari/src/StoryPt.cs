/*
 * One intro part: its optional label gets localized text on Start, and PlayPart plays its alpha
 * tween forward.
 */
using UnityEngine;

public class StoryPt : MonoBehaviour {
	
	[SerializeField]
	TweenAlpha tween;
	
	[SerializeField]
	string textKey;
	
	[SerializeField]
	UILabel label;
	
	void Start () {
		if(label != null)
			label.text = LocalizationManager.GetText (textKey);
	}
	
	public void PlayPart()
	{
		tween.Play (true);
	}
}
