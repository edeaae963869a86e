/*
 * A one-shot sprite effect: on Start it plays its SpriteTweener forward once from the beginning,
 * and it destroys its own GameObject when the tweener reports finished.
 */
using UnityEngine;

public class SpriteParticle : MonoBehaviour
{
	// アニメーションによる動作
	// アニメーションによって、高さを変更したり、ただ移動させたり、出現・消失させる。
	[SerializeField]
	private SpriteTweener spriteTweener;
	[SerializeField]
	public UISprite uiSprite;

	//-------------------------------------------------------------
	// パブリックな関数群
	//-------------------------------------------------------------

	//--------------
	// 変数を決定する
	//--------------

	// 親座標を再設定できるように
	public void SetParent (GameObject parent)
	{
		// Resets scale to 1 and position to the origin, so the particle sits on the new parent's
		// pivot whatever its old transform was; a null parent changes nothing.
		if (parent != null) {
			this.transform.parent = parent.transform;
			this.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			this.transform.localPosition = new Vector3 (0, 0, 0);
		}
	}

	//-------------------------------------------------------------
	// プライベートな関数群
	//-------------------------------------------------------------
	void Start ()
	{
		// The handler is registered before playback starts, so the finish event reaches it.
		spriteTweener.onFinished.Add (new EventDelegate (OnFinished));
		spriteTweener.PlayFoward (true, 1);
	}

	private void OnFinished ()
	{
		GameObject.Destroy (gameObject);
	}
}
