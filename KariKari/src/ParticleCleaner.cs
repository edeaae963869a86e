/*
 * Destroys its GameObject on the first LateUpdate after the attached particle system, children
 * included, has no live particles left.
 */
using UnityEngine;

/// <summary>
/// パーティクル用のクリーナ 
/// </summary>
public class ParticleCleaner : ExtMonoBehaviour {
	
	/// <summary>
	/// 更新済みのフレーム処理の後に毎フレーム呼ばれる
	/// </summary>
	void LateUpdate() {
		if(particleSystem.IsAlive() == false)
		{
			Destroy(gameObject);
		}
	}
}
