/*
 * Puts the particle system on the Effect sorting layer and, if set, destroys it after the system's
 * duration in seconds.
 */
using UnityEngine;

public class FxLayer : MonoBehaviour {
		[SerializeField]
		private bool isAutoDestroy;

	// Use this for initialization
	void Start () {
		ParticleSystem particle = GetComponent<ParticleSystem>();
		particle.renderer.sortingLayerName = "Effect";

		if (isAutoDestroy) {
			GameObject.Destroy (this.gameObject, particle.duration);
				}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
