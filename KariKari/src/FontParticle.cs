/*
 * Plays a sprite tween on a text effect, then runs an optional callback and can destroy itself.
 */
using UnityEngine;
using System;

public class FontParticle : MonoBehaviour{

		[SerializeField]
		private SpriteTweener spriteTweener;
		[SerializeField]
		public BrimmedFont brimmedFont;

		public Action onFinishCallBack;

		private bool isAutoDestroy;

		public void SetParent(GameObject parent){

				// A null parent is ignored; otherwise the effect is reparented at unit scale on
				// the parent's origin.
				if (parent != null) {
						transform.parent = parent.transform;
						transform.localScale = new Vector3 (1, 1, 1);
						transform.localPosition = new Vector3 (0, 0, 0);
				}
		}

		public void Initialize ( bool _isAutoDestroy = false ) {

				isAutoDestroy = _isAutoDestroy;
				// Each call adds another listener, so OnFinished runs once per Initialize call.
				spriteTweener.onFinished.Add (new EventDelegate (OnFinished));
				spriteTweener.PlayFoward (true, 1);
		}

		public void ResetBaseColor( Color color ){
				brimmedFont.color = color;
		}

		private void OnFinished(){

				if (onFinishCallBack != null) {
						onFinishCallBack();
					}

			
				if (isAutoDestroy) {
					GameObject.Destroy (this.gameObject);
					}
		}

}
