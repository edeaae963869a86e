/*
 * The scene's background picture, shown by its UI2DSprite. Shake jolts the picture for a moment
 * (a call while shaking only lengthens it) and puts it back where it rested.
 */
using UnityEngine;
using System.Collections;

public class BackgroundImage : MonoBehaviour
{
	private const float ShakeTime = 0.2f;
	private const float ShakeWidth = 8f;

	[SerializeField]
	private UI2DSprite sprite;

	private Vector3 basePosition;
	private float shakeTimeLeft;

	public void Initiliaze()
	{
		// Ends a shake still running and puts the picture back at rest.
		StopCoroutine("ShakeSub");
		if (shakeTimeLeft > 0f)
		{
			transform.localPosition = basePosition;
		}
		shakeTimeLeft = 0f;
	}

	public void SetSpriteImage(Sprite image)
	{
		sprite.sprite2D = image;
	}

	public void Shake()
	{
		if (shakeTimeLeft <= 0f)
		{
			basePosition = transform.localPosition;
			StartCoroutine("ShakeSub");
		}
		shakeTimeLeft = ShakeTime;
	}

	private IEnumerator ShakeSub()
	{
		while (shakeTimeLeft > 0f)
		{
			transform.localPosition = basePosition + new Vector3(Random.Range(-ShakeWidth, ShakeWidth), Random.Range(-ShakeWidth, ShakeWidth), 0f);
			yield return null;
			shakeTimeLeft -= Time.deltaTime;
		}
		transform.localPosition = basePosition;
	}
}
