/*
 * Shows and hides a full-screen fade with a collider that blocks input while it is open.
 */
using UnityEngine;

public class Fade : MonoBehaviour {
	[SerializeField]
	private Collider modalCollision;
	[SerializeField]
	private UISprite fadeSprite;
	[SerializeField]
	private TweenAlpha fadeTweener;

	public void Open(bool isFast){

		fadeSprite.transform.localPosition = new Vector3(0,0,0);
		// isFast jumps the tween to its end, so the fade appears at once.
		if(isFast){
			fadeTweener.tweenFactor = 1.0f;
		}
		fadeTweener.Play(true);

		modalCollision.enabled = true;
		modalCollision.transform.localPosition = new Vector3(0,0,0);
	}

	public void Close(bool isFast){
		modalCollision.enabled = false;
		if(isFast){
			fadeTweener.tweenFactor = 0.0f;
		}
		fadeTweener.Play(false);
	}

}
