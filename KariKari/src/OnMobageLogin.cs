/*
 * Writes a debug log line when OnMobageLoginComplete is invoked here.
 */
using UnityEngine;

public class OnMobageLogin : MonoBehaviour {
	
	void OnMobageLoginComplete () {
		Debug.Log ("KariKari:OnMobageLoginComplete");
	}
}
