/*
 * Moves one scene-change curtain with iTween and tells its CurtenManager once it has closed over
 * the screen.
 */
using System.Collections;
using UnityEngine;

public class CurtenBehaviour : MonoBehaviour {
	[SerializeField]
	private float leftLimit;
	[SerializeField]
	private float rightLimit;
	[SerializeField]
	private Collider curtenCollider;

	private CurtenManager Parent;
	private bool isLeft;

	public void Initialize (CurtenManager parent, bool left, bool isStartCurten) {
		Parent = parent;
		isLeft = left;

		// The start curtain snaps to local zero, covering the view, then slides out to its own
		// side's limit in 0.3 s; the other curtain stays put.
		if( isStartCurten ){
			transform.localPosition = Vector3.zero;
			StartOut();
		}
	}

	private void StartOut(){
		iTween.Stop(gameObject);

		Hashtable param = new Hashtable();
		param.Add("x", isLeft?leftLimit:rightLimit);
		param.Add("time", 0.3f);
		param.Add("islocal", true);
		param.Add("easetype", iTween.EaseType.easeOutSine);
		
		iTween.MoveTo(gameObject, param);
	}

	public void AutoIn(){
		iTween.Stop(gameObject);

		Hashtable param = new Hashtable();
		param.Add("x", isLeft?rightLimit:leftLimit);
		param.Add("time", 0.3f);
		param.Add("islocal", true);
		param.Add("easetype", iTween.EaseType.easeOutSine);
		param.Add ("oncompletetarget", gameObject);
		// iTween sends this name as a message to the target, so renaming AutoInComplete stops the
		// scene change without a compile error.
		param.Add("oncomplete","AutoInComplete");
		
		iTween.MoveTo(gameObject, param);
	}

	private void AutoInComplete(){
		Parent.SceneChangeByCurtenClose(isLeft);
	}

	void PositionAdjust(){

		float posX = transform.localPosition.x;

		// Clamps x into [leftLimit, rightLimit]; the left curtain reaching the right limit, or the
		// right one reaching the left, counts as closed.
		if(posX >= rightLimit)
		{	
			posX = rightLimit;
			if(isLeft){
				Parent.SceneChangeByCurtenClose(true);
			}
		}
		if(posX <= leftLimit)
		{
			posX = leftLimit;
			if(!isLeft){
				Parent.SceneChangeByCurtenClose(false);
			}
		}

		transform.localPosition = new Vector3(posX, transform.localPosition.y, transform.localPosition.z);
	}
}
