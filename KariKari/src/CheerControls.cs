/*
 * Plays the drum or horn button animation with its sound after a 0.1-second delay. Each press
 * starts its own coroutine, so rapid presses produce separate plays.
 */
using UnityEngine;
using System.Collections;

public class CheerControls : MonoBehaviour {

	[SerializeField]
	private GameObject Drum;
	[SerializeField]
	private GameObject Horn;

	public void PlayDrum()
	{
		StartCoroutine(PlayDrumDelay());
	}

	public void PlayHorn()
	{
		StartCoroutine(PlayHornDelay());
	}

	IEnumerator PlayDrumDelay()
	{
		yield return new WaitForSeconds(0.1f);

		// Needs an animation clip named "Button" on the Drum object.
		Drum.GetComponent<Animation>().Play("Button");
		AudioManager.Instance.PlayDon();
	}

	IEnumerator PlayHornDelay()
	{
		yield return new WaitForSeconds(0.1f);
		
		Horn.GetComponent<Animation>().Play("Button");
		AudioManager.Instance.PlayPafu();
	}
}
