/*
 * Every frame, gets all pressed screen positions from the input proxy and asks the spawner for one
 * particle burst at each, passing MaxParticleNum as its particle limit.
 */
using UnityEngine;

public class TouchParticle : MonoBehaviour
{
	[SerializeField]
	private int MaxParticleNum;

	[SerializeField]
	private ParticleSpawnar particleSpawnar;

	[SerializeField]
	private InputProxy inputProxy;

	void Start ()
	{
	}

	void Update ()
	{
		if (inputProxy == null) {
			return;
		}

		Vector2[] touchPositions = inputProxy.AllPressPositions;

		// With no presses this is null, and nothing spawns that frame.
		if (touchPositions == null)
			return;
		// 押されているポジションが存在する場合は、パーティクル発生
		foreach (Vector2 pos in touchPositions) {
			ParticleSpawnar.CreateParam param = new ParticleSpawnar.CreateParam ();
			param.screenPosition = new Vector3 (pos.x, pos.y, 0);
			param.maxParticles = MaxParticleNum;
			particleSpawnar.CreateParticle (param);
		}
	}
}
