/*
 * Animates a tappable flying sprite. Once Initialize has parented it and picked a start point, a
 * coroutine moves it along a wavy path each frame and tilts it toward its direction of travel. A
 * press swaps it to the open sprite, which stops its motion; it also hides the light sprite, plays
 * a sound, spawns particles and raises onTapped. onReachEndPos is raised on every frame while x is
 * below xEndPos.
 */
using UnityEngine;
using System.Collections;

public class FortuneKariKari : MonoBehaviour
{
	enum SpriteType
	{
		Normal,
		Open,
		
		Num,
	}

	const float xSpeedCycleRate = 4.0f;
	const float xSpeedScale = 1.5f;

	const float angleAlongRate = 0.3f;

	[SerializeField] private UISprite sprite;
	[SerializeField] private ParticleSpawnar particleSpawnar;
	private SpriteType nowType;

	private Camera camera;

	[SerializeField] private float yPosMin;
	[SerializeField] private float yPosMax;

	[SerializeField] private float xStartPosMin;
	[SerializeField] private float xStartPosMax;

	[SerializeField] private float xEndPos;
	
	[SerializeField] private float xSpeed;
	[SerializeField] private float ySpeedMin;
	[SerializeField] private float ySpeedMax;
	
	[SerializeField] private string[] Names = new string[2];

	[SerializeField] private UI2DSprite lightSprite;

	[SerializeField] private float angleOffset = -30.0f;

	public System.Action onTapped;
	public System.Action onReachEndPos;
	
	float nowTime;

	Vector3 velocity = new Vector3(0.0f, 0.0f, 0.0f);

	float yRange;
	float ySpeed;

	public void Initialize(GameObject parent)
	{
		UICamera uiCamera = transform.root.GetComponentInChildren<UICamera> ();
		if(uiCamera)
		{
			camera = uiCamera.GetComponent<Camera>();
		}

		SetParent(parent);

		// Start Sprite Setting
		sprite.spriteName = Names[(int)SpriteType.Normal];
		nowType = SpriteType.Normal;

		// Runs after SetParent, which zeroes localPosition, so the chosen start point is not
		// overwritten.
		InitPosAndSpeed();

		StartCoroutine(UpdateFortuneKariKari());
	}

	void InitPosAndSpeed()
	{
		ySpeed = Random.Range(ySpeedMin, ySpeedMax);
		yRange = yPosMax - yPosMin;

		float yPos = (yPosMax + yPosMin) * 0.5f;
		if( ySpeed > 0.0f )
		{
			nowTime = Random.Range(0.0f, 1.0f / ySpeed);
		    // Sets y to the integral of moveY at the random phase nowTime, so the path continues
		    // without a jump. The height swings yRange/π around the midpoint, e.g. about 0.32 for
		    // a range of 1.
		    yPos += -(Mathf.Cos(Mathf.PI * nowTime * ySpeed)) / (Mathf.PI * ySpeed) * yRange * ySpeed;
		}
		else
		{
			nowTime = 0;
		}

		float xPos = Random.Range(xStartPosMin, xStartPosMax);

		transform.position = new Vector3(xPos, yPos, 0.0f);
	}

	void SetParent(GameObject parent)
	{
		if (parent != null)
		{
			transform.parent = parent.transform;
		}
		
		transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}

	void UpdateVelocity()
	{
		nowTime += Time.deltaTime;
		
		// Horizontal speed pulses between 0 and xSpeed × 1.5 rather than changing sign.
		float moveX = ((Mathf.Sin(Mathf.PI * nowTime * xSpeed * xSpeedCycleRate) + 1.0f)/ 2.0f) * xSpeed * xSpeedScale;
		float moveY = Mathf.Sin(Mathf.PI * nowTime * ySpeed) * yRange * ySpeed;
		
		velocity = new Vector3(moveX, moveY, 0.0f);
	}

	void UpdatePosition()
	{
		Vector3 nowPosition = transform.position;
		Vector3 nextPosition = nowPosition + velocity * Time.deltaTime;
		
		transform.position = nextPosition;
		
		// 進行角度に合わせて回転
		float angle = Vector3.Angle(new Vector3(-1, 0, 0), velocity);
		
		if( velocity.y > 0 )
		{
			angle *= -1;
		}
		
		angle *= angleAlongRate;
		angle += angleOffset;
		
		transform.localRotation = Quaternion.Euler(0.0f, 0.0f, angle);
	}

	IEnumerator UpdateFortuneKariKari()
	{
		while (true)
		{
			if (nowType == SpriteType.Normal)
			{
				UpdateVelocity();
				UpdatePosition();
			}

			if ( transform.position.x < xEndPos && onReachEndPos != null )
			{
				onReachEndPos.Invoke();

			}

			yield return null;
		}
	}

	void OnPress(bool isDown)
	{
		if (isDown == true && nowType != SpriteType.Open)
		{
			sprite.spriteName = Names[(int)SpriteType.Open];
			nowType = SpriteType.Open;
			
			lightSprite.enabled = false;

			AudioManager.Instance.PlayFortuneTap();

			// パーティクル生成
			if(particleSpawnar != null)
			{
				ParticleSpawnar.CreateParam param = new ParticleSpawnar.CreateParam();
				param.worldPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
				param.isWorldPos = true;
				particleSpawnar.CreateParticle(param);
			}

			// Event
			if( onTapped != null )
			{
				onTapped.Invoke();
			}
		}
	}
}
