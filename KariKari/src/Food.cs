/*
 * Drives one falling food sprite. Initialize parents and places it, rolls its own random weights
 * for fall speed, spin speed and uniform x/y scale, and picks a random sprite name. The owner then
 * calls UpdatePosition once per frame, which moves it down and spins it by those weighted speeds
 * and raises m_isReadyToDestroy once it is below y = -1.25.
 */
using UnityEngine;

public class Food : MonoBehaviour
{
	/// <summary>
	/// Set only by UpdatePosition and cleared by Initialize; nothing here destroys the object, so
	/// the same instance can be initialized again.
	/// </summary>
	public bool m_isReadyToDestroy { get; private set; }

	[SerializeField] private float m_downSpeed;
	[SerializeField] private float m_rotSpeed;

	[SerializeField] private float	randomSpeedScaleMin;
	[SerializeField] private float 	randomSpeedScaleMax;
	[SerializeField] private float 	randomSizeScaleMin;
	[SerializeField] private float 	randomSizeScaleMax;

	[SerializeField] private float 	randomSpeedRotMin;
	[SerializeField] private float	randomSpeedRotMax;

	[SerializeField] private UISprite foodImage;
	[SerializeField] private string[] foodImageNames;

	float downSpeedRandomWeight;
	float rotSpeedRandomWeight;
	float scaleSizeRandomWeight;

	/// <summary>
	/// Running z Euler angle; Initialize resets it to 0 so a reused instance starts unrotated.
	/// </summary>
	float nowRotRadian;

	/// <summary>
	/// 食材を出す場所の初期化
	/// </summary>
	/// <param name="parent"></param>
	/// <param name="startPosition"></param>
	public void Initialize(GameObject parent, Vector3 startPosition)
	{
		m_isReadyToDestroy = false;

		downSpeedRandomWeight = Random.Range(randomSpeedScaleMin, randomSpeedScaleMax);
		rotSpeedRandomWeight = Random.Range(randomSpeedRotMin, randomSpeedRotMax);

		scaleSizeRandomWeight = Random.Range(randomSizeScaleMin, randomSizeScaleMax);

		nowRotRadian = 0.0f;

		transform.parent = parent.transform;
		transform.localScale = new Vector3(scaleSizeRandomWeight, scaleSizeRandomWeight, 1); // 画像を回転させるため、zは考慮しない

		transform.position = new Vector3(startPosition.x, startPosition.y, startPosition.z);

		SetFoodImage();
	}

	void SetFoodImage()
	{
		int imageIndex = Random.Range(0, foodImageNames.Length);

		if (imageIndex >= 0)
		{
			foodImage.spriteName = foodImageNames[imageIndex];
		}
	}

	public void UpdatePosition()
	{
		// The drop scales with frame time, e.g. 0.016 s × m_downSpeed 2 × weight 1.5 = 0.048 units
		// this frame.
		float downSpeed = Time.deltaTime * m_downSpeed * downSpeedRandomWeight;
		
		Vector3 nowPosition = new Vector3( transform.position.x, transform.position.y - downSpeed, transform.position.z);
		transform.position = nowPosition;

		float rotRadian = Time.deltaTime * m_rotSpeed * rotSpeedRandomWeight;

		nowRotRadian += rotRadian;

		Quaternion q = Quaternion.Euler(0.0f, 0.0f, nowRotRadian);
		transform.rotation = q;
		
		if (transform.position.y < -1.25f) // 落ちきった場合
		{
			m_isReadyToDestroy = true;
		}
	}
}
