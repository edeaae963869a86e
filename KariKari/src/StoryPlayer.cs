/*
 * Steps through a three-part intro. PlayStory starts part 1, PlayPt2 and PlayPt3 each hide the
 * previous part before activating and playing the next, and ShowEnterNameArea activates the name
 * area and fades it in.
 */
using UnityEngine;

public class StoryPlayer : MonoBehaviour {
	
	[SerializeField]
	StoryPt StoryPt1;
	
	[SerializeField]
	StoryPt StoryPt2;
	
	[SerializeField]
	StoryPt StoryPt3;
	
	[SerializeField]
	EnterNameArea nameArea;
	
	void Start () {
	}
	
	public void PlayStory()
	{
		StoryPt1.gameObject.SetActive(true);
		StoryPt1.PlayPart ();
	}
	
	public void PlayPt2()
	{
		StoryPt1.gameObject.SetActive(false);
		StoryPt2.gameObject.SetActive(true);
		StoryPt2.PlayPart ();
	}
	
	public void PlayPt3()
	{
		StoryPt2.gameObject.SetActive(false);
		StoryPt3.gameObject.SetActive(true);
		StoryPt3.PlayPart ();
	}
	
	public void ShowEnterNameArea()
	{
		nameArea.gameObject.SetActive (true);
		nameArea.FadeIn ();
	}
}
